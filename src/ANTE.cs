/// <summary>
/// The ante settings of a room being made (Main_Support's stMAKEROOM.csANTE). No field of it is read
/// in src; clear() resets it for the next room.
/// </summary>
public class ANTE
{
    public ANTE()
    {
    }

    public void clear()
    {
    }
}
