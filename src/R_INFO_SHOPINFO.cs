/*
 * Reads the shop answer in wire order: a counted list of shop rows, a counted list of SMS offers,
 * the SMS-open flag, then the player's coins and cash. Each read consumes the next bytes of the
 * buffer, so moving any step shifts every field read after it.
 */
using System.Collections.Generic;

/// <summary>
/// INFO_SHOPINFOREQ: the shop rows, the SMS offers, whether SMS charging is open, and the
/// player's coins and cash.
/// </summary>
public class R_INFO_SHOPINFO
{
    public List<stINFO_GAMEITEM> lGAMEITEM;
    public List<stINFO_SMSONCASH> lSMSONCASH;
    public int nSMSCHARGEOPEN;
    public stINFO_MINIUSERINFO stUSERINFO;

    public R_INFO_SHOPINFO(ByteBuffer[] bBuffer)
    {
        lGAMEITEM = new List<stINFO_GAMEITEM>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_GAMEITEM unit = new stINFO_GAMEITEM();
            unit.set(bBuffer);
            lGAMEITEM.Add(unit);
        }

        lSMSONCASH = new List<stINFO_SMSONCASH>();
        // The second count reuses num; a count of zero or below skips the loop and leaves the list
        // empty.
        num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_SMSONCASH unit = new stINFO_SMSONCASH();
            unit.set(bBuffer);
            lSMSONCASH.Add(unit);
        }

        nSMSCHARGEOPEN = PKMAKER.get_Long(bBuffer);
        stUSERINFO = new stINFO_MINIUSERINFO();
        stUSERINFO.set(bBuffer);
    }
}
