/// <summary>
/// The player's coins and game money (the cash), each as high and low 32-bit halves.
/// </summary>
public class stINFO_MINIUSERINFO
{
    public int nCOIN_H;
    public int nCOIN_L;
    public int nGAMEMONEY_H;
    public int nGAMEMONEY_L;

    public void set(ByteBuffer[] bBuffer)
    {
        nCOIN_H         = PKMAKER.get_Long(bBuffer);
        nCOIN_L         = PKMAKER.get_Long(bBuffer);
        nGAMEMONEY_H    = PKMAKER.get_Long(bBuffer);
        nGAMEMONEY_L    = PKMAKER.get_Long(bBuffer);
    }
}
