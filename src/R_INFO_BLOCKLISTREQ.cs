/*
 * Reads a 4-byte count, then that many stINFO_BLOCKFRIEND entries in order from the packet body;
 * zero or a negative count gives an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// INFO_BLOCKLISTREQ: the users the player blocked.
/// </summary>
public class R_INFO_BLOCKLISTREQ
{
    public List<stINFO_BLOCKFRIEND> lBLOCKLIST;

    public R_INFO_BLOCKLISTREQ(ByteBuffer[] bBuffer)
    {
        lBLOCKLIST = new List<stINFO_BLOCKFRIEND>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_BLOCKFRIEND unit = new stINFO_BLOCKFRIEND();
            unit.set(bBuffer);
            lBLOCKLIST.Add(unit);
        }
    }
}
