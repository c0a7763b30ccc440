/// <summary>
/// INFO_PURCHASINGREQ: the server's message about the purchase.
/// </summary>
public class R_INFO_PURCHASINGREQ
{
    public string szRESULTMSG;

    public R_INFO_PURCHASINGREQ(ByteBuffer[] bBuffer)
    {
        szRESULTMSG = PKMAKER.get_String(bBuffer);
    }
}
