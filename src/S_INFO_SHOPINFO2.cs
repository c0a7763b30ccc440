/// <summary>
/// Asks for the shop list (rows and SMS offers), sent under INFO_SHOPINFOREQ: ID, password (szSID),
/// language, game code and device type (1 iOS, 2 Android).
/// </summary>
public class S_INFO_SHOPINFO2
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szGAMECODE;
    public int nDEVICEID;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_Long(stream, nDEVICEID);
        GameSocket.WritePacket((int)IK.INFO_SHOPINFOREQ, stream.array(), stream._nAddPos);
    }
}
