/// <summary>
/// INFO_CHECKINCHANNEL: on success the channel's game server (address, port) and number; otherwise
/// the text to show.
/// </summary>
public class R_INFO_CHECKINCHANNEL
{
    public int nISSUCCESS;
    public string szIP;
    public int nPORT;
    public int nCHNO;
    public string szERRMSG;

    public R_INFO_CHECKINCHANNEL(ByteBuffer[] bBuffer)
    {
        nISSUCCESS = PKMAKER.get_Long(bBuffer);
        szIP = PKMAKER.get_String(bBuffer);
        nPORT = PKMAKER.get_Long(bBuffer);
        nCHNO = PKMAKER.get_Long(bBuffer);
        szERRMSG = PKMAKER.get_String(bBuffer);
    }
}
