/// <summary>
/// INFO_FRIENDLISTADD: a friend that joined the player's list.
/// </summary>
public class R_INFO_FRIENDLISTADD
{
    public stINFO_FRIENDINFO stFRIEND;

    public R_INFO_FRIENDLISTADD(ByteBuffer[] bBuffer)
    {
        stFRIEND = new stINFO_FRIENDINFO();
        stFRIEND.set(bBuffer);
    }
}
