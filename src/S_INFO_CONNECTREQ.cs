/// <summary>
/// The login request, sent under CONNECTREQ (4003): ID, password (szSID), device type, game code,
/// version, provider and language.
/// </summary>
public class S_INFO_CONNECTREQ
{
    public string szID;
    public string szSID;
    public int nDEVICETYPE;
    public string szGAMECODE;
    public string szVERSION;
    public string szPROVIDEID;
    public int nLANG;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nDEVICETYPE);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_String(stream, szVERSION);
        PKMAKER.make_String(stream, szPROVIDEID);
        PKMAKER.make_Long(stream, nLANG);
        GameSocket.WritePacket((int)IK.CONNECTREQ, stream.array(), stream._nAddPos);
    }
}
