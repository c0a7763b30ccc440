/// <summary>
/// AniTickMgr sub-function flags: FADE_OUT disables the sprite when its animation ends.
/// </summary>
public enum BlendFuncFlagEX : uint
{
    FADE_OUT = AniTickMgr.SubFuncFlag_SpriteOff,
}
