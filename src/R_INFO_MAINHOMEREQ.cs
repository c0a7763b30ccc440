using System.Collections.Generic;

/// <summary>
/// MAINHOMEREQ: the hearts (count, maximum, seconds to the next one, seconds between two), the
/// number of gift messages and the weekly ranking, best first.
/// </summary>
public class R_INFO_MAINHOMEREQ
{
    public int nCURGAMECNT;
    public int nMAXGAMECNT;
    public int nCHARGETIME;
    public int nCHARGERESETTIME;
    public int nGIFTBOXCNT;
    public List<stINFO_RANKINFO> lRANKLIST;

    public R_INFO_MAINHOMEREQ(ByteBuffer[] bBuffer)
    {
        nCURGAMECNT         = PKMAKER.get_Long(bBuffer);
        nMAXGAMECNT         = PKMAKER.get_Long(bBuffer);
        nCHARGETIME         = PKMAKER.get_Long(bBuffer);
        nCHARGERESETTIME    = PKMAKER.get_Long(bBuffer);
        nGIFTBOXCNT         = PKMAKER.get_Long(bBuffer);

        lRANKLIST = new List<stINFO_RANKINFO>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_RANKINFO unit = new stINFO_RANKINFO();
            unit.set(bBuffer);
            lRANKLIST.Add(unit);
        }
    }
}
