/// <summary>
/// A user as the friend packets name one: ID and nickname.
/// </summary>
public class stINFO_LISTPROFILE
{
    public string szID;
    public string szNICK;

    public void set(ByteBuffer[] bBuffer)
    {
        szID    = PKMAKER.get_String(bBuffer);
        szNICK  = PKMAKER.get_String(bBuffer);
    }

    public void get(ByteBuffer stream)
    {
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szNICK);
    }
}
