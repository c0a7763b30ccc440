/// <summary>
/// INFO_MYPAGEREQ (4017): the player's own page (MyInfoInterface.MYINFO): nickname, level, coins and
/// weekly points as two 32-bit halves each, cash, and the account options.
/// </summary>
public class R_INFO_MYPAGEREQ
{
    public string szNICK;
    public int nLEVEL;
    public int nCOIN_H;
    public int nCOIN_L;
    public int nCASH;
    public int nPOINT_H;
    public int nPOINT_L;
    public stINFO_MYOPTION stMYOPTION;

    public R_INFO_MYPAGEREQ(ByteBuffer[] bBuffer)
    {
        szNICK = PKMAKER.get_String(bBuffer);
        nLEVEL = PKMAKER.get_Long(bBuffer);
        nCOIN_H = PKMAKER.get_Long(bBuffer);
        nCOIN_L = PKMAKER.get_Long(bBuffer);
        nCASH = PKMAKER.get_Long(bBuffer);
        nPOINT_H = PKMAKER.get_Long(bBuffer);
        nPOINT_L = PKMAKER.get_Long(bBuffer);
        stMYOPTION = new stINFO_MYOPTION();
        stMYOPTION.set(bBuffer);
    }
}
