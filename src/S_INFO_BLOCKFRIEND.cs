/// <summary>
/// Blocks (nBLOCKTYPE 0) or unblocks (1) a user (INFO_BLOCKFRIEND); nISFRIEND 1 when the user is a friend.
/// </summary>
public class S_INFO_BLOCKFRIEND
{
    public string szID;
    public string szSID;
    public int nLANG;
    public int nISFRIEND;
    public stINFO_BLOCKFRIEND stBLOCKFRIEND;
    public int nBLOCKTYPE;

    public void send()
    {
        ByteBuffer stream = new ByteBuffer();
        PKMAKER.make_String(stream, szID);
        PKMAKER.make_String(stream, szSID);
        PKMAKER.make_Long(stream, nLANG);
        PKMAKER.make_Long(stream, nISFRIEND);
        stBLOCKFRIEND.get(stream);
        PKMAKER.make_Long(stream, nBLOCKTYPE);
        GameSocket.WritePacket((int)IK.INFO_BLOCKFRIEND, stream.array(), stream._nAddPos);
    }
}
