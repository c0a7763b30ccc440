/// <summary>
/// INFO_MYPAGEREQ (4017): asks for the player's own page.
/// </summary>
public class S_INFO_MYPAGEREQ
{
    public string szID;
    public string szSID;        // the login password
    public int nLANG;
    public string szGAMECODE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        GameSocket.WritePacket((int)IK.INFO_MYPAGEREQ, stream.array(), stream._nAddPos);
    }
}
