/// <summary>
/// One shop row: its item code, what is bought and how much, what is paid and how much (kinds as
/// SHOP_ITEM; paid with eNONE = real money through the app store).
/// </summary>
public class stINFO_GAMEITEM
{
    public string szITEMCODE;
    public int nBUYITEM;
    public int nBUYVALUE;
    public int nPAYITEM;
    public int nPAYVALUE;

    public void set(ByteBuffer[] bBuffer)
    {
        szITEMCODE  = PKMAKER.get_String(bBuffer);
        nBUYITEM    = PKMAKER.get_Long(bBuffer);
        nBUYVALUE   = PKMAKER.get_Long(bBuffer);
        nPAYITEM    = PKMAKER.get_Long(bBuffer);
        nPAYVALUE   = PKMAKER.get_Long(bBuffer);
    }
}
