/// <summary>
/// Notice info of the login answer: the client's IP as the server sees it.
/// </summary>
public class stINFO_NOTICE
{
    public string szUSERIP;

    public void set(ByteBuffer[] bBuffer)
    {
        szUSERIP = PKMAKER.get_String(bBuffer);
    }
}
