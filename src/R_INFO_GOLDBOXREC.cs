using System.Collections.Generic;

/// <summary>
/// GOLDBOXREC: the hearts after the receipt (count, maximum, seconds to the next one) and the gift
/// messages left in the box.
/// </summary>
public class R_INFO_GOLDBOXREC
{
    public int nCURGAMECNT;
    public int nMAXGAMECNT;
    public int nCHARGETIME;
    public List<stINFO_GIFTBOXMSG> lGIFTBOXMSG;

    public R_INFO_GOLDBOXREC(ByteBuffer[] bBuffer)
    {
        nCURGAMECNT = PKMAKER.get_Long(bBuffer);
        nMAXGAMECNT = PKMAKER.get_Long(bBuffer);
        nCHARGETIME = PKMAKER.get_Long(bBuffer);

        lGIFTBOXMSG = new List<stINFO_GIFTBOXMSG>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_GIFTBOXMSG unit = new stINFO_GIFTBOXMSG();
            unit.set(bBuffer);
            lGIFTBOXMSG.Add(unit);
        }
    }
}
