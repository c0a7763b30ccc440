/// <summary>
/// Asks for one page (from 1) of the player's received messages (INFO_MSGLISTREQ).
/// </summary>
public class S_INFO_MSGLISTREQ
{
    public string szID;
    public string szSID;
    public int nLANG;
    public int nREQPAGE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, nREQPAGE);
        GameSocket.WritePacket((int)IK.INFO_MSGLISTREQ, stream.array(), stream._nAddPos);
    }
}
