/// <summary>
/// One received message: its index as two 32-bit halves, its type (0: text), the sender, the text
/// and the date.
/// </summary>
public class stINFO_MESSAGE
{
    public int nHMSGIDX;
    public int nLMSGIDX;
    public int nMSGTYPE;
    public stINFO_LISTPROFILE stPROFILE;
    public string szMSG;
    public string szDATE;

    public void set(ByteBuffer[] bBuffer)
    {
        nHMSGIDX = PKMAKER.get_Long(bBuffer);
        nLMSGIDX = PKMAKER.get_Long(bBuffer);
        nMSGTYPE = PKMAKER.get_Long(bBuffer);
        stPROFILE = new stINFO_LISTPROFILE();
        stPROFILE.set(bBuffer);
        szMSG   = PKMAKER.get_String(bBuffer);
        szDATE  = PKMAKER.get_String(bBuffer);
    }
}
