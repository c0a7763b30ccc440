/// <summary>
/// NEWSREQ (4029): asks for the news in the player's language.
/// </summary>
public class S_INFO_NEWSREQ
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
        GameSocket.WritePacket((int)IK.NEWSREQ, stream.array(), stream._nAddPos);
    }
}
