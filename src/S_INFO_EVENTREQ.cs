/// <summary>
/// EVENTREQ (4031): asks for the events in the player's language.
/// </summary>
public class S_INFO_EVENTREQ
{
    public string szID;
    public string szSID;        // the login password
    public int nLANG;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        GameSocket.WritePacket((int)IK.EVENTREQ, stream.array(), stream._nAddPos);
    }
}
