/// <summary>
/// INFO_USERINFOREQ: a user's profile.
/// </summary>
public class R_INFO_USERINFOREQ
{
    public stINFO_USERINFO stUSERINFO;

    public R_INFO_USERINFOREQ(ByteBuffer[] bBuffer)
    {
        stUSERINFO = new stINFO_USERINFO();
        stUSERINFO.set(bBuffer);
    }
}
