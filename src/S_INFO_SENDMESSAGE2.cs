/// <summary>
/// Sends a message to a user (INFO_SENDMESSAGE): its type (0: text), the text, and the index of the
/// message it answers (0, 0 for none).
/// </summary>
public class S_INFO_SENDMESSAGE2
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szTOID;
    public string szTONICK;
    public int nMSGTYPE;
    public string szMSG;
    public int nHMSGIDX;
    public int nLMSGIDX;
    public string szGAMECODE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szTOID);
        PKMAKER.make_String(stream, szTONICK);
        PKMAKER.make_Long(stream, nMSGTYPE);
        PKMAKER.make_String(stream, szMSG);
        PKMAKER.make_Long(stream, nHMSGIDX);
        PKMAKER.make_Long(stream, nLMSGIDX);
        PKMAKER.make_String(stream, szGAMECODE);
        GameSocket.WritePacket((int)IK.INFO_SENDMESSAGE, stream.array(), stream._nAddPos);
    }
}
