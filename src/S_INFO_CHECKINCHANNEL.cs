/// <summary>
/// Asks to move to another channel (INFO_CHECKINCHANNEL); the answer names its server.
/// </summary>
public class S_INFO_CHECKINCHANNEL
{
    public string szID;
    public string szSID;
    public int nLANG;
    public string szGAMECODE;
    public int nCHNO;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_String(stream, szGAMECODE);
        PKMAKER.make_Long(stream, nCHNO);
        GameSocket.WritePacket((int)IK.INFO_CHECKINCHANNEL, stream.array(), stream._nAddPos);
    }
}
