/// <summary>
/// A user's profile (R_INFO_USERINFOREQ): whether the user is the player's friend, who, how linked,
/// and the likes received.
/// </summary>
public class stINFO_USERINFO
{
    public int nISFRIEND;
    public stINFO_LISTPROFILE stPROFILE;
    public stINFO_FRIENDTYPE stFRIENDTYPE;
    public int nLIKECNT;

    public void set(ByteBuffer[] bBuffer)
    {
        nISFRIEND = PKMAKER.get_Long(bBuffer);
        stPROFILE = new stINFO_LISTPROFILE();
        stPROFILE.set(bBuffer);
        stFRIENDTYPE = new stINFO_FRIENDTYPE();
        stFRIENDTYPE.set(bBuffer);
        nLIKECNT = PKMAKER.get_Long(bBuffer);
    }
}
