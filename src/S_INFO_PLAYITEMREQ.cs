/// <summary>
/// Asks for the play items a mission round can be started with (answer R_INFO_PLAYITEMREQ).
/// </summary>
public class S_INFO_PLAYITEMREQ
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
        GameSocket.WritePacket((int)IK.INFO_PLAYITEMREQ, stream.array(), stream._nAddPos);
    }
}
