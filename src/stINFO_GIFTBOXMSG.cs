/// <summary>
/// One message of the gift box (R_INFO_GOLDBOXREC.lGIFTBOXMSG): its text and the hearts it gives
/// when received (0: a message only).
/// </summary>
public class stINFO_GIFTBOXMSG
{
    public string szMSG;
    public int nRECVALUE;

    public void set(ByteBuffer[] bBuffer)
    {
        szMSG       = PKMAKER.get_String(bBuffer);
        nRECVALUE   = PKMAKER.get_Long(bBuffer);
    }
}
