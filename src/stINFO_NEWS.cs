/// <summary>
/// One news or event item (R_INFO_NEWSREQ / R_INFO_EVENTREQ). The dates are "date time"; the board
/// shows the part before the space.
/// </summary>
public class stINFO_NEWS
{
    public string szNEWSTITLE;
    public string szSTARTDATE;
    public string szENDDATE;
    public string szNEWSCONTENT;
    public string szNEWSLINKURL;

    public void set(ByteBuffer[] bBuffer)
    {
        szNEWSTITLE = PKMAKER.get_String(bBuffer);
        szSTARTDATE = PKMAKER.get_String(bBuffer);
        szENDDATE = PKMAKER.get_String(bBuffer);
        szNEWSCONTENT = PKMAKER.get_String(bBuffer);
        szNEWSLINKURL = PKMAKER.get_String(bBuffer);
    }
}
