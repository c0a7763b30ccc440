/// <summary>
/// One play item bought for a round (an entry of R_INFO_GAMESTART.lEQUIPITEM).
/// </summary>
public class stINFO_EQUIPPLAYITEM
{
    public string szCODE;       // item code, e.g. "CID0005"

    public void set(ByteBuffer[] bBuffer)
    {
        szCODE = PKMAKER.get_String(bBuffer);
    }
}
