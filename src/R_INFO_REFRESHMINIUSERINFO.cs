/// <summary>
/// INFO_REFRESHMINIUSERINFO: the player's coins and cash, then the hearts (current, max, seconds to
/// the next one).
/// </summary>
public class R_INFO_REFRESHMINIUSERINFO
{
    public stINFO_MINIUSERINFO stUSERINFO;
    public int nCURGAMECNT;
    public int nMAXGAMECNT;
    public int nCHARGETIME;

    public R_INFO_REFRESHMINIUSERINFO(ByteBuffer[] bBuffer)
    {
        stUSERINFO = new stINFO_MINIUSERINFO();
        stUSERINFO.set(bBuffer);
        nCURGAMECNT = PKMAKER.get_Long(bBuffer);
        nMAXGAMECNT = PKMAKER.get_Long(bBuffer);
        nCHARGETIME = PKMAKER.get_Long(bBuffer);
    }
}
