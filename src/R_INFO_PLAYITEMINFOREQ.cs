/// <summary>
/// INFO_PLAYITEMINFOREQ: the hearts: current, max and seconds to the next one.
/// </summary>
public class R_INFO_PLAYITEMINFOREQ
{
    public int nCURGAMECNT;
    public int nMAXGAMECNT;
    public int nCHARGETIME;

    public R_INFO_PLAYITEMINFOREQ(ByteBuffer[] bBuffer)
    {
        nCURGAMECNT = PKMAKER.get_Long(bBuffer);
        nMAXGAMECNT = PKMAKER.get_Long(bBuffer);
        nCHARGETIME = PKMAKER.get_Long(bBuffer);
    }
}
