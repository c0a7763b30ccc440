/// <summary>
/// INFO_BLOCKFRIEND: whether the block (nBLOCKTYPE 0) or unblock (1) was made, the text to show and
/// the user concerned.
/// </summary>
public class R_INFO_BLOCKFRIEND
{
    public int nISSUCCESS;
    public int nBLOCKTYPE;
    public string szRESULTMSG;
    public stINFO_BLOCKFRIEND stBLOCKFRIEND;

    public R_INFO_BLOCKFRIEND(ByteBuffer[] bBuffer)
    {
        nISSUCCESS = PKMAKER.get_Long(bBuffer);
        nBLOCKTYPE = PKMAKER.get_Long(bBuffer);
        szRESULTMSG = PKMAKER.get_String(bBuffer);
        stBLOCKFRIEND = new stINFO_BLOCKFRIEND();
        stBLOCKFRIEND.set(bBuffer);
    }
}
