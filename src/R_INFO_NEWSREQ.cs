using System.Collections.Generic;

/// <summary>
/// NEWSREQ (4029): the news, a count then the items.
/// </summary>
public class R_INFO_NEWSREQ
{
    public List<stINFO_NEWS> lNEWS;

    public R_INFO_NEWSREQ(ByteBuffer[] bBuffer)
    {
        lNEWS = new List<stINFO_NEWS>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_NEWS unit = new stINFO_NEWS();
            unit.set(bBuffer);
            lNEWS.Add(unit);
        }
    }
}
