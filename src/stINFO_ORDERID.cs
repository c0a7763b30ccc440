/// <summary>
/// One app-store order id.
/// </summary>
public class stINFO_ORDERID
{
    public string szVALUE;

    public void set(ByteBuffer[] bBuffer)
    {
        szVALUE = PKMAKER.get_String(bBuffer);
    }
}
