/// <summary>
/// One row of the weekly ranking: the player, the score as two 32-bit halves, the rank, whether the
/// phone is confirmed, and the heart-send state (hearts sent, seconds until the next send).
/// </summary>
public class stINFO_RANKINFO
{
    public string szID;
    public string szNICK;
    public string szPHOTO;
    public int nSEX;
    public int nPOINT_H;
    public int nPOINT_L;
    public int nRANK;
    public int nISPHONEAUTH;
    public int nISSENDGAMECNT;
    public int nREMAININGTIME;

    public stINFO_RANKINFO()
    {
        szID = string.Empty;
        szNICK = string.Empty;
        szPHOTO = string.Empty;
    }

    public void set(ByteBuffer[] bBuffer)
    {
        szID            = PKMAKER.get_String(bBuffer);
        szNICK          = PKMAKER.get_String(bBuffer);
        szPHOTO         = PKMAKER.get_String(bBuffer);
        nSEX            = PKMAKER.get_Long(bBuffer);
        nPOINT_H        = PKMAKER.get_Long(bBuffer);
        nPOINT_L        = PKMAKER.get_Long(bBuffer);
        nRANK           = PKMAKER.get_Long(bBuffer);
        nISPHONEAUTH    = PKMAKER.get_Long(bBuffer);
        nISSENDGAMECNT  = PKMAKER.get_Long(bBuffer);
        nREMAININGTIME  = PKMAKER.get_Long(bBuffer);
    }
}
