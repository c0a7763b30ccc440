/*
 * Holds static state that the screens read and write between scene loads: login fields, the game
 * server address, money, the player's packets and the language. Being static, the values survive
 * Application.LoadLevel, and nothing in this class resets them, so each keeps its last written
 * value until the process ends. The helpers beside them check the platform through
 * Application.platform, format money, join two 32-bit halves into one 64-bit value and load each
 * scene by name.
 */
using UnityEngine;

/// <summary>
/// gPTBuffer.cs: the state that the screens share across scenes, the platform checks and the scene changes.
/// </summary>
public static class gPTBuffer
{
    //  Login and server
    public static string    szLoginID       = string.Empty;
    public static string    szLoginPW       = string.Empty;
    public static bool      bInfoLogin      = false;
    public static string    serverIP        = string.Empty;
    public static int       serverPort      = 0;
    public static string    partnerID       = "0";
    public static string    thisVer         = "1.0.0";
    public static string    szPushDeviceId  = string.Empty;
    public static string    countryCode     = string.Empty;
    public static bool      freeAllinFlag   = false;
    public static bool      bSmsChargeOpen  = false;
    public static long      myCashMoney     = 0;
    public static long      myCoinMoney     = 0;
    public static string    FacebookAppId   = string.Empty;

    public const int        GAMECODE        = 101;
    public const string     NATIONAL_CODE   = "VN";

    //  Player
    public static stMYINFO  stMyInfo;
    /// <summary>
    /// GameHeartInfo starts as a real object, while the three packet fields below stay null until
    /// another part of the program assigns them.
    /// </summary>
    public static HEART_INFO GameHeartInfo  = new HEART_INFO();
    public static R_INFO_CONNECTREQ INFO_CONNECT;
    public static R_INFO_GAMESTART GameStartInfo;
    public static R_INFO_GAMERESULT GameResultInfo;

    //  Language
    public static LANGUAGE  curLanguage     = (LANGUAGE)Config.getInt(CONFIGIDX.LANGUAGE);

    /// <summary>
    /// The name of the language a change would switch to.
    /// </summary>
    public static string GetNextLanguage()
    {
        // The toggle is two-way: VIETNAM gives "ENGLISH", and any other current language gives
        // "VIETNAM", as the enum's name.
        return (curLanguage == LANGUAGE.VIETNAM ? LANGUAGE.ENGLISH : LANGUAGE.VIETNAM).ToString();
    }

    //  Helpers
    public static string GetGameCode()
    {
        return GAMECODE.ToString();
    }

    /// <summary>
    /// 1 for iOS, 2 for Android, 0 elsewhere.
    /// </summary>
    public static int GET_DEVICETYPE_CODE()
    {
        if ( isPlatformIOS() )      return 1;
        if ( isPlatformAndroid() )  return 2;
        return 0;
    }

    /// <summary>
    /// Digits with a comma every three places, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public static string GetMoneyString(long money)
    {
        // The invariant culture keeps commas as the separator whatever the device locale is; 0
        // gives "0" and -1500 gives "-1,500".
        return money.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static long __INT64(int hi, int lo)
    {
        // The uint cast stops a negative lo from being sign-extended: hi=1, lo=-1 gives
        // 0x1FFFFFFFF = 8589934591, whereas OR-ing (long)-1 would set every bit and give -1.
        return ((long)hi << 32) | (uint)lo;
    }

    public static bool isPlatformAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool isPlatformIOS()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool isPlatformMobile()
    {
        return isPlatformAndroid() || isPlatformIOS();
    }

    public static bool isPlatformWeb()
    {
        // Only the two web player platforms count; a standalone or editor build matches none of
        // these checks.
        return Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer;
    }

    //  Scenes
    public static void SceneLogin()         { Application.LoadLevel("Login"); }
    /// <summary>
    /// Like SceneLogin, each of these loads a scene by its name string, so the names must match the
    /// scenes in the build; the static fields above carry over the load.
    /// </summary>
    public static void SceneMainHome()      { Application.LoadLevel("MainHome"); }
    public static void SceneGame()          { Application.LoadLevel("Game"); }
    public static void SceneNews()          { Application.LoadLevel("News"); }
    public static void SceneOption()        { Application.LoadLevel("Option"); }
    public static void SceneMyInfo()        { Application.LoadLevel("MyInfo"); }
    public static void SceneFriends()       { Application.LoadLevel("Friends"); }
    public static void SceneStore()         { Application.LoadLevel("Store"); }
    public static void SceneOtherGames()    { Application.LoadLevel("OtherGames"); }

    public static void GameExit()
    {
        // Unity ignores Application.Quit in the editor and in the web player.
        Application.Quit();
    }
}
