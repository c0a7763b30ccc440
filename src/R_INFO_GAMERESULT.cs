/// <summary>
/// The server's answer to a mission round's result (gPTBuffer.GameResultInfo). The fields are read
/// in the order the server writes them.
/// </summary>
public class R_INFO_GAMERESULT
{
    public int nGAMESCORE;
    public stINFO_MYLEVEL stMYLEVEL;

    public R_INFO_GAMERESULT(ByteBuffer[] bBuffer)
    {
        nGAMESCORE = PKMAKER.get_Long(bBuffer);
        stMYLEVEL = new stINFO_MYLEVEL();
        stMYLEVEL.set(bBuffer);
    }
}
