/// <summary>
/// AniTickMgr active-mode flags: SA_AM_MASK_AUTODEL removes the entry once its animations end.
/// </summary>
public enum AniObject_Active_Mode : uint
{
    SA_AM_MASK_AUTODEL = AniTickMgr.aniAutoDel,
}
