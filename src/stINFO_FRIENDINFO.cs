/// <summary>
/// One row of the friend list: the friend and its connection.
/// </summary>
public class stINFO_FRIENDINFO
{
    public stINFO_LISTPROFILE stFRIENDPROFILE;
    public stINFO_CONNECTINFO stCONNECTINFO;

    public void set(ByteBuffer[] bBuffer)
    {
        stFRIENDPROFILE = new stINFO_LISTPROFILE();
        stFRIENDPROFILE.set(bBuffer);
        stCONNECTINFO = new stINFO_CONNECTINFO();
        stCONNECTINFO.set(bBuffer);
    }
}
