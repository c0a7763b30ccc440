/// <summary>
/// REQERR (4012): the server refused a request: the request's packet number, a message to show
/// and an error code (2 = log in again).
/// </summary>
public class R_INFO_REQERR
{
    public int nPACKETNUM;
    public string szERRMSG;
    public int nERRCODE;

    public R_INFO_REQERR(ByteBuffer[] bBuffer)
    {
        nPACKETNUM  = PKMAKER.get_Long(bBuffer);
        szERRMSG    = PKMAKER.get_String(bBuffer);
        nERRCODE    = PKMAKER.get_Long(bBuffer);
    }
}
