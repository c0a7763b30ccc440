using System.Collections.Generic;

/// <summary>
/// EVENTREQ (4031): the events, a count then the items.
/// </summary>
public class R_INFO_EVENTREQ
{
    public List<stINFO_NEWS> lNEWS;

    public R_INFO_EVENTREQ(ByteBuffer[] bBuffer)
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
