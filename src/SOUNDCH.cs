/// <summary>
/// SOUND's channels by use. The block sounds play on channel 0, which has no name, and play stops a
/// channel first, so the music has a channel of its own.
/// </summary>
public class SOUNDCH
{
    public const int SYSTEM_VOICE       = 1;
    public const int EFFECT_VOICE       = 2;
    public const int EFFECT2_VOICE      = 3;
    public const int BACKGROUND_MUSIC   = 4;
}
