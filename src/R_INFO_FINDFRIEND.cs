/*
 * Reads a 4-byte count, then that many stINFO_LISTPROFILE entries in server order; a count of zero
 * or less still gives an empty, non-null list.
 */
using System.Collections.Generic;

/// <summary>
/// INFO_FINDFRIEND: the users whose nickname matched.
/// </summary>
public class R_INFO_FINDFRIEND
{
    public List<stINFO_LISTPROFILE> lRESULTPROFILE;

    public R_INFO_FINDFRIEND(ByteBuffer[] bBuffer)
    {
        lRESULTPROFILE = new List<stINFO_LISTPROFILE>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_LISTPROFILE unit = new stINFO_LISTPROFILE();
            unit.set(bBuffer);
            lRESULTPROFILE.Add(unit);
        }
    }
}
