/// <summary>
/// Gives a user a like (INFO_SENDUSERLIKE).
/// </summary>
public class S_INFO_SENDUSERLIKE
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szREQID;

    public void send()
    {
        // This is the same layout as the nickname search, with szREQID where the nickname goes.
        // Writes are sequential, so the order of these calls fixes the byte layout.
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szREQID);
        GameSocket.WritePacket((int)IK.INFO_SENDUSERLIKE, stream.array(), stream._nAddPos);
    }
}
