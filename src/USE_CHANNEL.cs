/// <summary>
/// SOUND's channel for the popups' effects.
/// </summary>
public enum USE_CHANNEL
{
    EFFECT = SOUNDCH.EFFECT_VOICE,
}
