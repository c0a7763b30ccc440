/// <summary>
/// INFO_SENDMESSAGE: the text to show after a message was sent.
/// </summary>
public class R_INFO_SENDMESSAGE
{
    public string szRESULTMSG;

    public R_INFO_SENDMESSAGE(ByteBuffer[] bBuffer)
    {
        szRESULTMSG = PKMAKER.get_String(bBuffer);
    }
}
