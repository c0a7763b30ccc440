/*
 * Reads a 4-byte count, then that many stINFO_FRIENDINFO entries from the packet body, each one
 * read in turn; zero or a negative count leaves an empty list.
 */
using System.Collections.Generic;

/// <summary>
/// INFO_FRIENDLISTREQ: the player's friends.
/// </summary>
public class R_INFO_FRIENDLISTREQ
{
    public List<stINFO_FRIENDINFO> lFRIENDLIST;

    public R_INFO_FRIENDLISTREQ(ByteBuffer[] bBuffer)
    {
        lFRIENDLIST = new List<stINFO_FRIENDINFO>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_FRIENDINFO unit = new stINFO_FRIENDINFO();
            unit.set(bBuffer);
            lFRIENDLIST.Add(unit);
        }
    }
}
