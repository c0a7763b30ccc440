/// <summary>
/// Buys a shop row with the player's cash or coins, sent under INFO_PURCHASINGREQ: ID, password
/// (szSID), language, game code and the row's item code.
/// </summary>
public class S_INFO_PURCHASINGREQ
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szGAMECODE;
    public string szITEMCODE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_String(stream, szITEMCODE);
        GameSocket.WritePacket((int)IK.INFO_PURCHASINGREQ, stream.array(), stream._nAddPos);
    }
}
