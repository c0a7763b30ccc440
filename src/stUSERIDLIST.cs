/// <summary>
/// One nickname (FSTR_ID szSZID) of the kick-out item packet (KICKOUT 1547).
/// </summary>
public class stUSERIDLIST
{
    public string szSZID;

    public void get(ByteBuffer stream)
    {
        PKMAKER.make_String(stream, szSZID);
    }

    public void clear()
    {
        szSZID = string.Empty;
    }
}
