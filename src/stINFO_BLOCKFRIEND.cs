/// <summary>
/// A blocked user: who, how linked, and the block's index as two 32-bit halves (0, 0 for a new block).
/// </summary>
public class stINFO_BLOCKFRIEND
{
    public stINFO_LISTPROFILE stPROFILE;
    public stINFO_FRIENDTYPE stFRIENDTYPE;
    public int nHIDX;
    public int nLIDX;

    public void set(ByteBuffer[] bBuffer)
    {
        stPROFILE = new stINFO_LISTPROFILE();
        stPROFILE.set(bBuffer);
        stFRIENDTYPE = new stINFO_FRIENDTYPE();
        stFRIENDTYPE.set(bBuffer);
        nHIDX = PKMAKER.get_Long(bBuffer);
        nLIDX = PKMAKER.get_Long(bBuffer);
    }

    public void get(ByteBuffer stream)
    {
        stPROFILE.get(stream);
        stFRIENDTYPE.get(stream);
        PKMAKER.make_Long(stream, nHIDX);
        PKMAKER.make_Long(stream, nLIDX);
    }
}
