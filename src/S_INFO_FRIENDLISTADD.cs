/// <summary>
/// Adds a user to the player's friend list (INFO_FRIENDLISTADD).
/// </summary>
public class S_INFO_FRIENDLISTADD
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szREQID;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szREQID);
        GameSocket.WritePacket((int)IK.INFO_FRIENDLISTADD, stream.array(), stream._nAddPos);
    }
}
