/// <summary>
/// Looks a user up by nickname (INFO_FINDFRIEND).
/// </summary>
public class S_INFO_FINDFRIEND
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szSEARCHNICK;

    public void send()
    {
        // The sender's ID, szSID and language go first and the nickname last; each call appends
        // after the previous one, so reordering these calls changes the packet's layout.
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szSEARCHNICK);
        GameSocket.WritePacket((int)IK.INFO_FINDFRIEND, stream.array(), stream._nAddPos);
    }
}
