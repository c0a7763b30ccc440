/// <summary>
/// The player's level as a round's result left it (R_INFO_GAMERESULT.stMYLEVEL).
/// </summary>
public class stINFO_MYLEVEL
{
    public int nISLEVELUP;      // 1: the round raised the level

    public void set(ByteBuffer[] bBuffer)
    {
        nISLEVELUP = PKMAKER.get_Long(bBuffer);
    }
}
