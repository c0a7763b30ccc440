/// <summary>
/// The gift box: nCREATE 1 only lists it; otherwise nALL 1 receives every message, else the one at
/// nCINDEX. The server answers R_INFO_GOLDBOXREC.
/// </summary>
public class S_INFO_GOLDBOXREC
{
    public string szID;
    public string szSID;
    public int nLANG;
    public int nCREATE;
    public int nCINDEX;
    public int nALL;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, nCREATE);
        PKMAKER.make_Long(stream, nCINDEX);
        PKMAKER.make_Long(stream, nALL);
        GameSocket.WritePacket((int)IK.INFO_GOLDBOXREC, stream.array(), stream._nAddPos);
    }
}
