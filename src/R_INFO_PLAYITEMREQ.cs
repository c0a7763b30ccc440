using System.Collections.Generic;

/// <summary>
/// PLAYITEMREQ: the play items of the item picker (MainHomeSelectItem.INFO).
/// </summary>
public class R_INFO_PLAYITEMREQ
{
    public List<stINFO_PLAYITEM> lPLAYITEMLIST;

    public R_INFO_PLAYITEMREQ(ByteBuffer[] bBuffer)
    {
        lPLAYITEMLIST = new List<stINFO_PLAYITEM>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_PLAYITEM unit = new stINFO_PLAYITEM();
            unit.set(bBuffer);
            lPLAYITEMLIST.Add(unit);
        }
    }
}
