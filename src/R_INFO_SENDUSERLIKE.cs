/// <summary>
/// INFO_SENDUSERLIKE: whether the like was given, and the text to show.
/// </summary>
public class R_INFO_SENDUSERLIKE
{
    public int nISSUCCESS;
    public string szRESULTMSG;

    public R_INFO_SENDUSERLIKE(ByteBuffer[] bBuffer)
    {
        nISSUCCESS = PKMAKER.get_Long(bBuffer);
        szRESULTMSG = PKMAKER.get_String(bBuffer);
    }
}
