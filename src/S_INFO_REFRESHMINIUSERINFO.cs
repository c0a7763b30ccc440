/// <summary>
/// Asks for the player's cash, coins and hearts, sent under INFO_REFRESHMINIUSERINFO: ID, password
/// (szSID), language and game code.
/// </summary>
public class S_INFO_REFRESHMINIUSERINFO
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szGAMECODE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        GameSocket.WritePacket((int)IK.INFO_REFRESHMINIUSERINFO, stream.array(), stream._nAddPos);
    }
}
