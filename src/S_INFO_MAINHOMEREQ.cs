/// <summary>
/// Asks for what the main home shows: the hearts, the gift box count and the weekly ranking
/// (answer R_INFO_MAINHOMEREQ).
/// </summary>
public class S_INFO_MAINHOMEREQ
{
    public string szID;
    public string szSID;
    public int nLANG;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        GameSocket.WritePacket((int)IK.INFO_MAINHOMEREQ, stream.array(), stream._nAddPos);
    }
}
