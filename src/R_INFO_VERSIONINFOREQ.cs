/// <summary>
/// VERSIONINFOREQ (4039): nINDEX 1 = a newer version is in the store, 0 = this one is the latest.
/// </summary>
public class R_INFO_VERSIONINFOREQ
{
    public int nINDEX;

    public R_INFO_VERSIONINFOREQ(ByteBuffer[] bBuffer)
    {
        nINDEX = PKMAKER.get_Long(bBuffer);
    }
}
