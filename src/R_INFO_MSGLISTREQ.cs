using System.Collections.Generic;

/// <summary>
/// INFO_MSGLISTREQ: one page of the player's received messages, the number of pages and of messages.
/// </summary>
public class R_INFO_MSGLISTREQ
{
    public int nPAGECNT;
    public int nMSGCNT;
    public List<stINFO_MESSAGE> lMESSAGELIST;

    public R_INFO_MSGLISTREQ(ByteBuffer[] bBuffer)
    {
        nPAGECNT = PKMAKER.get_Long(bBuffer);
        nMSGCNT = PKMAKER.get_Long(bBuffer);
        lMESSAGELIST = new List<stINFO_MESSAGE>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_MESSAGE unit = new stINFO_MESSAGE();
            unit.set(bBuffer);
            lMESSAGELIST.Add(unit);
        }
    }
}
