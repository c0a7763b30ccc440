/// <summary>
/// The dialogs' backdrop fade: B60 is its length in frames, BLOCK_CLICK the active-mode flag it runs with
/// (AniTickMgr.aniAutoDel).
/// </summary>
public enum ANITICK_BLEND : uint
{
    B60         = 30,
    BLOCK_CLICK = AniTickMgr.aniAutoDel,
}
