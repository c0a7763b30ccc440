/// <summary>
/// Asks for the player's friend list (INFO_FRIENDLISTREQ).
/// </summary>
public class S_INFO_FRIENDLISTREQ
{
    public string szID;
    public string szSID;
    public int nLANG;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        // Passes the array with _nAddPos as its length; the three fields go out in the order
        // written above: ID, password (szSID), then language.
        GameSocket.WritePacket((int)IK.INFO_FRIENDLISTREQ, stream.array(), stream._nAddPos);
    }
}
