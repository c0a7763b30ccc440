/// <summary>
/// A friend's connection: online (1) or not (0), and the code of the game being played.
/// </summary>
public class stINFO_CONNECTINFO
{
    public int nISCONNECTED;
    public string szCURGAMECODE;

    public void set(ByteBuffer[] bBuffer)
    {
        nISCONNECTED    = PKMAKER.get_Long(bBuffer);
        szCURGAMECODE   = PKMAKER.get_String(bBuffer);
    }
}
