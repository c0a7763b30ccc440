/// <summary>
/// The settings that Config keeps.
/// </summary>
public enum CONFIGIDX
{
    LANGUAGE,
    FULLSCREEN,
    DIS_INVITE,
    DIS_ALLMSG,
    DIS_GAMEMSG,
    SOUND,
    VOICE,
    CHARACTERNUM,
    AUTOSHOW,
    OPTION_VIB,
    OPTION_PUSH,
    OPTION_VOLUME,      // thousandths: 1000 is full volume
    SOUND_BGM,          // 1 = on
    SOUND_EFFECT,       // 1 = on
    OTHER_GAMES,        // the number of other games seen last time
}
