/// <summary>
/// INFO_DELMESSAGE: the index (two 32-bit halves) of a message taken out of the player's list.
/// </summary>
public class R_INFO_DELMESSAGE
{
    public int nHMSGIDX;
    public int nLMSGIDX;

    public R_INFO_DELMESSAGE(ByteBuffer[] bBuffer)
    {
        nHMSGIDX = PKMAKER.get_Long(bBuffer);
        nLMSGIDX = PKMAKER.get_Long(bBuffer);
    }
}
