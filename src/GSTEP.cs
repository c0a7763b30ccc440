/// <summary>
/// The card room's game step (Main_Support's stGAMESTATE.nStep).
/// </summary>
public enum GSTEP
{
    IS_STOP = 0,
}
