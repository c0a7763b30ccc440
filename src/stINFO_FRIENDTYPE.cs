/// <summary>
/// How a user is linked to the player (0: a game friend or none).
/// </summary>
public class stINFO_FRIENDTYPE
{
    public int nFRIENDTYPE;

    public void set(ByteBuffer[] bBuffer)
    {
        nFRIENDTYPE = PKMAKER.get_Long(bBuffer);
    }

    public void get(ByteBuffer stream)
    {
        PKMAKER.make_Long(stream, nFRIENDTYPE);
    }
}
