/// <summary>
/// One play item a mission round can be started with (R_INFO_PLAYITEMREQ.lPLAYITEMLIST): its code
/// (what the round reads back from R_INFO_GAMESTART.lEQUIPITEM), its name (the picker's sprite is
/// "item_" + name), what it does, and its price in coins.
/// </summary>
public class stINFO_PLAYITEM
{
    public string szITEMCODE;
    public string szITEMNAME;
    public string szITEMFUNC;
    public int nCONSUMEVALUE;

    public void set(ByteBuffer[] bBuffer)
    {
        szITEMCODE      = PKMAKER.get_String(bBuffer);
        szITEMNAME      = PKMAKER.get_String(bBuffer);
        szITEMFUNC      = PKMAKER.get_String(bBuffer);
        nCONSUMEVALUE   = PKMAKER.get_Long(bBuffer);
    }
}
