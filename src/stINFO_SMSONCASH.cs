/// <summary>
/// One SMS offer: the number to text, the message templates (cash, hearts, coins; each 'U' stands
/// for the login ID), the price and the hearts or coins it gives.
/// </summary>
public class stINFO_SMSONCASH
{
    public string szSMSNUM;
    public string szSMSTEXT;
    public string szHEARTMSG;
    public string szCOINMSG;
    public int nSALEVALUE;
    public int nHEARTVALUE;
    public int nCOINVALUE;

    public void set(ByteBuffer[] bBuffer)
    {
        szSMSNUM    = PKMAKER.get_String(bBuffer);
        szSMSTEXT   = PKMAKER.get_String(bBuffer);
        szHEARTMSG  = PKMAKER.get_String(bBuffer);
        szCOINMSG   = PKMAKER.get_String(bBuffer);
        nSALEVALUE  = PKMAKER.get_Long(bBuffer);
        nHEARTVALUE = PKMAKER.get_Long(bBuffer);
        nCOINVALUE  = PKMAKER.get_Long(bBuffer);
    }
}
