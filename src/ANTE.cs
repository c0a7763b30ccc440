/// <summary>
/// The ante settings of a room being made (Main_Support's stMAKEROOM.csANTE). Nothing reads
/// them, so it holds none; stMAKEROOM.clear calls clear().
/// </summary>
public class ANTE
{
    public void clear()
    {
    }
}
