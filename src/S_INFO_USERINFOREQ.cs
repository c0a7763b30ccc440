/// <summary>
/// Asks for a user's profile (INFO_USERINFOREQ).
/// </summary>
public class S_INFO_USERINFOREQ
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szREQID;
    public string szGAMECODE;

    public void send()
    {
        // Strings are written with make_String and the language with make_Long, in field order:
        // the three common fields, then szREQID, then szGAMECODE. Swapping the two trailing
        // strings would change the packet's layout.
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szREQID);
        PKMAKER.make_String(stream, szGAMECODE);
        GameSocket.WritePacket((int)IK.INFO_USERINFOREQ, stream.array(), stream._nAddPos);
    }
}
