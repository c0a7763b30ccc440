/// <summary>
/// CONNECTED (4000): the server's greeting on every new connection. It has no body.
/// </summary>
public class R_INFO_CONNECTED
{
    public R_INFO_CONNECTED(ByteBuffer[] bBuffer)
    {
    }
}
