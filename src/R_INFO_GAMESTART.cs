using System.Collections.Generic;

/// <summary>
/// Start of a mission round (gPTBuffer.GameStartInfo; null means a guest round). The fields are
/// read in the order the server writes them.
/// </summary>
public class R_INFO_GAMESTART
{
    public int nCOIN_H;
    public int nCOIN_L;
    public int nCURGAMECNT;
    public int nGAMEIDX_H;
    public int nGAMEIDX_L;
    public int nSETVALUE1;      // score per piece x10
    public int nSETVALUE2;      // combo bonus per cent x10
    public int nSETVALUE6;      // combo limit
    public List<stINFO_EQUIPPLAYITEM> lEQUIPITEM;
    public int nCHARGETIME;     // seconds until the next heart

    public R_INFO_GAMESTART(ByteBuffer[] bBuffer)
    {
        nCOIN_H = PKMAKER.get_Long(bBuffer);
        nCOIN_L = PKMAKER.get_Long(bBuffer);
        nCURGAMECNT = PKMAKER.get_Long(bBuffer);
        nGAMEIDX_H = PKMAKER.get_Long(bBuffer);
        nGAMEIDX_L = PKMAKER.get_Long(bBuffer);
        nSETVALUE1 = PKMAKER.get_Long(bBuffer);
        nSETVALUE2 = PKMAKER.get_Long(bBuffer);
        nSETVALUE6 = PKMAKER.get_Long(bBuffer);

        lEQUIPITEM = new List<stINFO_EQUIPPLAYITEM>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_EQUIPPLAYITEM unit = new stINFO_EQUIPPLAYITEM();
            unit.set(bBuffer);
            lEQUIPITEM.Add(unit);
        }
        nCHARGETIME = PKMAKER.get_Long(bBuffer);
    }
}
