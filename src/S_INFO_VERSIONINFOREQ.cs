/// <summary>
/// VERSIONINFOREQ (4039): asks whether a newer version than szVERSION ("S" + game code + "." + version) exists.
/// </summary>
public class S_INFO_VERSIONINFOREQ
{
    public string szID;
    public string szSID;        // the login password
    public int nLANG;
    public string szVERSION;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szVERSION);
        GameSocket.WritePacket((int)IK.VERSIONINFOREQ, stream.array(), stream._nAddPos);
    }
}
