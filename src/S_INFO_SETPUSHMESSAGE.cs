/// <summary>
/// SETPUSHMESSAGE (4080): turns the push messages to this phone on (nSETRECEIVE 1) or off (0).
/// nDEVICETYPE: 1 iOS, 2 Android.
/// </summary>
public class S_INFO_SETPUSHMESSAGE
{
    public string szID;
    public string szSID;        // the login password
    public int nLANG;
    public string szGAMECODE;
    public int nDEVICETYPE;
    public int nSETRECEIVE;
    public string szDEVICEID;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_Long(stream, nDEVICETYPE);
        PKMAKER.make_Long(stream, nSETRECEIVE);
        PKMAKER.make_String(stream, szDEVICEID);
        GameSocket.WritePacket((int)IK.SETPUSHMESSAGE, stream.array(), stream._nAddPos);
    }
}
