using UnityEngine;

/// <summary>
/// The saved settings, one PlayerPrefs entry for each CONFIGIDX, named after it.
/// </summary>
public static class Config
{
    public static int getInt(CONFIGIDX idx)
    {
        return PlayerPrefs.GetInt(idx.ToString(), DefaultValue(idx));
    }

    public static void setInt(CONFIGIDX idx, int value)
    {
        PlayerPrefs.SetInt(idx.ToString(), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A first start has English text, sound, music, vibration and push on, and full volume.
    /// </summary>
    static int DefaultValue(CONFIGIDX idx)
    {
        switch ( idx )
        {
            case CONFIGIDX.LANGUAGE:        return (int)LANGUAGE.ENGLISH;
            case CONFIGIDX.SOUND:
            case CONFIGIDX.VOICE:
            case CONFIGIDX.OPTION_VIB:
            case CONFIGIDX.OPTION_PUSH:
            case CONFIGIDX.SOUND_BGM:
            case CONFIGIDX.SOUND_EFFECT:    return 1;
            case CONFIGIDX.OPTION_VOLUME:   return 1000;
        }
        return 0;
    }
}
