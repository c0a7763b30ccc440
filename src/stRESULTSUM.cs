/// <summary>
/// One PlayerSum of the overall settlement packet (RESULTSUM 1531); the 64-bit accumulated platinum
/// travels as two 32-bit halves.
/// </summary>
public class stRESULTSUM
{
    public string szID;
    public int nPOS;
    public int nTOTALMONEY;
    public int nADDPOINT;
    public int nPLATINUM;
    public int nPLATINUMP;
    public int nPLATINUMAP;
    public int nPLATINUMRESULT;
    /// <summary>
    /// These two hold the 64-bit platinum; gPTBuffer.__INT64(n64PLATINUM_H, n64PLATINUM_L) joins
    /// them into one long.
    /// </summary>
    public int n64PLATINUM_H;
    public int n64PLATINUM_L;

    /// <summary>
    /// The reads must keep the packet's order: a string, one byte for the seat, then eight 32-bit
    /// values. Moving any read shifts every later field.
    /// </summary>
    public void set(ByteBuffer[] bBuffer)
    {
        szID            = PKMAKER.get_String(bBuffer);
        nPOS            = PKMAKER.get_Byte(bBuffer);
        nTOTALMONEY     = PKMAKER.get_Long(bBuffer);
        nADDPOINT       = PKMAKER.get_Long(bBuffer);
        nPLATINUM       = PKMAKER.get_Long(bBuffer);
        nPLATINUMP      = PKMAKER.get_Long(bBuffer);
        nPLATINUMAP     = PKMAKER.get_Long(bBuffer);
        nPLATINUMRESULT = PKMAKER.get_Long(bBuffer);
        n64PLATINUM_H   = PKMAKER.get_Long(bBuffer);
        n64PLATINUM_L   = PKMAKER.get_Long(bBuffer);
    }

    public void clear()
    {
        // clear sets the ID to an empty string, not null, so it can still be shown or compared
        // after a reset.
        szID = string.Empty;
        nPOS = 0;
        nTOTALMONEY = 0;
        nADDPOINT = 0;
        nPLATINUM = 0;
        nPLATINUMP = 0;
        nPLATINUMAP = 0;
        nPLATINUMRESULT = 0;
        n64PLATINUM_H = 0;
        n64PLATINUM_L = 0;
    }
}
