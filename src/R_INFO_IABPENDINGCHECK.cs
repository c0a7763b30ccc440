using System.Collections.Generic;

/// <summary>
/// INFO_IABPENDINGCHECK: the order ids that the server has checked and credited, to be consumed
/// in the app store.
/// </summary>
public class R_INFO_IABPENDINGCHECK
{
    public List<stINFO_ORDERID> lPENDINGORDERID;

    public R_INFO_IABPENDINGCHECK(ByteBuffer[] bBuffer)
    {
        lPENDINGORDERID = new List<stINFO_ORDERID>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_ORDERID unit = new stINFO_ORDERID();
            unit.set(bBuffer);
            lPENDINGORDERID.Add(unit);
        }
    }
}
