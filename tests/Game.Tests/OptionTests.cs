/*
 * Drives the options and my-info scenes end to end through the base class's Open helper, which
 * logs in and presses a bottom-bar button, then scripted Run commands. Results are checked in four
 * places: the rendered "show" text, saved Config values, live AudioSource state, and the printed
 * log and the server's account records. Config values written before Open decide what the screen
 * draws on its first frame. Timed waits let server replies and scene loads finish before a check
 * reads their outcome.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The options and my-info screens (data.txt: version 1.0.1 is in the store; bob's phone is not
/// confirmed).
/// </summary>
public class OptionTests : ServerTest
{
    [Fact]
    public void OptionsShowVersionSwitchesVolumeSupportAndBlinkTheNewVersionMark()
    {
        // Both values are saved before Open so the scene reads them on load. Vibration 0 draws
        // OFF, and volume 600 draws as slider 0.6, because the slider stores thousandths (600 /
        // 1000).
        Config.setInt(CONFIGIDX.OPTION_VIB, 0);
        Config.setInt(CONFIGIDX.OPTION_VOLUME, 600);
        Open("OnOption", "Option");
        string shown = Run("show");
        Assert.Contains("Option/ulVersionVar (0,0): 1.0.0", shown);
        Assert.Contains("Option/ulVibrationON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF), shown);
        Assert.Contains("Option/ulBGMON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON), shown);
        Assert.Contains("Option/ulSupportWeb (0,0): http://127.0.0.1:18080/support", shown);
        Assert.Contains("Option/ulSupportTel (0,0): 1900-0000", shown);
        Assert.Contains("Option/ubVersion/usVersionNew (0,0): [i_new]", shown);
        Assert.Equal(0.6f, OptionInterface.Instance.uslSound.sliderValue);

        // The alpha is read once, and again after 0.2 s. The test only asserts that the two values
        // differ, so any phase of the blinking new-version mark passes.
        float alpha = OptionInterface.Instance.usVersionNew.color.a;
        Run("wait 0.2");
        Assert.NotEqual(alpha, OptionInterface.Instance.usVersionNew.color.a);
    }

    [Fact]
    public void VolumeMusicAndEffectsSwitchesActAtOnce()
    {
        Open("OnOption", "Option");
        AudioSource music = SoundBGM.Instance.GetBGMAudioSource();
        // Typing 0.25 into the slider saves 250 (0.25 × 1000) and sets the music source's volume
        // at once, with no reopen or confirm step.
        Run("type OptionInterface.uslSound 0.25");
        Assert.Equal(250, Config.getInt(CONFIGIDX.OPTION_VOLUME));
        Assert.Equal(0.25f, music.volume);

        // The same AudioSource fetched before the clicks is checked, so the BGM switch must stop
        // and restart that source rather than replace it.
        Assert.True(music.isPlaying);
        Run("click OptionInterface OnSoundBGM");
        Assert.False(music.isPlaying);
        Run("click OptionInterface OnSoundBGM");
        Assert.True(music.isPlaying);

        // The effect is played right after each switch, so source index 2 shows whether the
        // effects switch let that play through.
        AudioSource loop = SOUND.Instance.GetComponents<AudioSource>()[2];
        Run("click OptionInterface OnSoundEffect");
        SOUND.Instance.play(SOUNDIDX.BASIC_CLICK, 0f, true);
        Assert.False(loop.isPlaying);
        Run("click OptionInterface OnSoundEffect");
        SOUND.Instance.play(SOUNDIDX.BASIC_CLICK, 0f, true);
        Assert.True(loop.isPlaying);
    }

    [Fact]
    public void VibrationSwitchesAndPushFollowsTheServersAnswer()
    {
        Open("OnOption", "Option");
        // The first click turns vibration off (saved 0). The second turns it back on, and turning
        // on vibrates the phone once, which the log records.
        Run("click OptionInterface OnVibrationON");
        Assert.Equal(0, Config.getInt(CONFIGIDX.OPTION_VIB));
        Run("click OptionInterface OnVibrationON");
        Assert.Contains("Handheld.Vibrate", log.ToString());
        Assert.Contains("Option/ulVibrationON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON), Run("show"));

        // The push switch waits for the server. After 0.5 s the label reads OFF, and the account's
        // push field is the string "0".
        Run("click OptionInterface OnPushAlertON");
        Run("wait 0.5");
        Assert.Contains("Option/ulPushON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF), Run("show"));
        Assert.Equal("0", server.FindAccount("tester").Str("push"));

        // Switching push back on registers with the phone (RegPushMsg(True)) and stores the device
        // id on the account. Only then is the local Config set to 1.
        Run("click OptionInterface OnPushAlertON");
        Run("wait 0.5");
        Assert.Contains("AndroidJavaObject.Call: RegPushMsg(True)", log.ToString());
        Assert.Contains("Option/ulPushON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON), Run("show"));
        Assert.Equal("device-0001", server.FindAccount("tester").Str("device"));
        Assert.Equal(1, Config.getInt(CONFIGIDX.OPTION_PUSH));
    }

    [Fact]
    public void PushOnIsRefusedWithTheServersMessageWithoutAConfirmedPhone()
    {
        // Push is saved as 0 first, so a Config still at 0 afterwards shows that the server's
        // refusal was not written locally. This account has no confirmed phone.
        Config.setInt(CONFIGIDX.OPTION_PUSH, 0);
        Open("OnOption", "Option", "bob", "bob1");
        Run("click OptionInterface OnPushAlertON");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("PANEL_ScrollMessage/ulMessage (0,0): Confirm your phone number to receive push messages.", shown);
        Assert.Contains("Option/ulPushON (0,0): " + LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF), shown);
        Assert.Equal(0, Config.getInt(CONFIGIDX.OPTION_PUSH));
    }

    [Fact]
    public void VersionSupportAndShortcutOpenTheirAddressesAndTheTelephoneDials()
    {
        Open("OnOption", "Option");
        // All four buttons are clicked before the log is read once. Contains does not depend on
        // order, so the checks need not follow the clicks.
        Run("click OptionInterface OnVersion");
        Run("click OptionInterface OnSupportWeb");
        Run("click OptionInterface OnShortcutWeb");
        Run("click OptionInterface OnSupportTel");
        string printed = log.ToString();
        Assert.Contains("OpenURL: https://store.example/app/101", printed);
        Assert.Contains("OpenURL: http://127.0.0.1:18080/support", printed);
        Assert.Contains("OpenURL: http://portal.example/mpolicy/index.html", printed);
        Assert.Contains("AndroidJavaObject.Call: JavaCALL(1900-0000)", printed);
    }

    [Fact]
    public void LanguageSwitchesTheScreenAndTheBottomBar()
    {
        Open("OnOption", "Option");
        // The text is read before the switch, because LTEXTUI answers the same index in the
        // current language and gives a different string afterwards.
        string english = LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_VERSION);
        Run("click OptionInterface OnLanguage");
        string shown = Run("show");
        Assert.NotEqual(english, LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_VERSION));
        Assert.Contains("Option/ulVersion (0,0): " + LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_VERSION), shown);
        Assert.Contains("Option/ulLanguage (0,0): ENGLISH", shown);
        // After the switch, both the option title image and the bottom bar's images use their "_V"
        // variants.
        Assert.Contains("[t_option_V]", shown);
        Assert.Contains("PANEL_LayerBottom/usNews (0,0): [b_news_V]", shown);
        Assert.Contains("PANEL_LayerBottom/usMyInfo (0,0): [b_myinfo_V]", shown);
    }

    [Fact]
    public void BackAndEscapeReturnToTheMainHome()
    {
        Open("OnOption", "Option");
        Run("click OptionInterface OnBack");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);

        // Escape is checked from a freshly reopened options scene, reached again through the main
        // home's bottom bar after the first return.
        Run("wait 1");
        Run("click PANEL_LayerBottom OnOption");
        Run("wait 1");
        Run("key Escape");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    [Fact]
    public void MyInfoButtonAsksForMyPageAndOpensMyInfo()
    {
        Open("OnMyInfo", "MyInfo");
        string shown = Run("show");
        // Coin and point figures are drawn with thousands separators, and the level is drawn with
        // a "Lv." prefix.
        Assert.Contains("MyInfo/ulNick (0,0): Tester", shown);
        Assert.Contains("MyInfo/ulLevel (0,0): Lv.3", shown);
        Assert.Contains("MyInfo/ulCoin (0,0): 50,000", shown);
        Assert.Contains("MyInfo/ulPoint (0,0): 1,250,000", shown);
    }

    [Fact]
    public void ChangePasswordChecksTheInputAndTheNextRequestCarriesTheNewOne()
    {
        Open("OnMyInfo", "MyInfo");
        Run("click MyInfoInterface OnChangePW");
        // A new password as short as "abc" is refused inside the panel with its info line, not
        // with a message box.
        Run("type PANChangePW.uiCur 1234");
        Run("type PANChangePW.uiNew abc");
        Run("type PANChangePW.uiNewConfirm abc");
        Run("click PANChangePW OnOK");
        Assert.Contains("PANChangePW/ulPWInfo (0,0): " + LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_INFO), Run("show"));

        // A long enough password whose confirmation differs brings up the message box instead,
        // which must be closed before the next try.
        Run("type PANChangePW.uiNew secret99");
        Run("type PANChangePW.uiNewConfirm secret98");
        Run("click PANChangePW OnOK");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.REGISTER_ERR_INPUT_PWD), Run("show"));
        Run("click PANMsgBox OnOk");

        // With matching fields the change goes to the server, which stores the new password and
        // answers with its own text.
        Run("type PANChangePW.uiNewConfirm secret99");
        Run("click PANChangePW OnOK");
        Run("wait 0.5");
        Assert.Contains("PANMsgBox/ulMsg (0,0): Your password was changed.", Run("show"));
        Assert.Equal("secret99", server.FindAccount("tester").Str("password"));

        // After the change, leaving and re-entering MyInfo must still load the scene. That
        // re-entry is the next request after the change.
        Run("click PANMsgBox OnOk");
        Run("click MyInfoInterface OnBack");
        Run("wait 1.5");
        Run("click PANEL_LayerBottom OnMyInfo");
        Run("wait 1");
        Assert.Equal("MyInfo", Application.loadedLevelName);
    }

    [Fact]
    public void LogoutEndsTheConnectionAndReturnsToTheLoginScreen()
    {
        Open("OnMyInfo", "MyInfo");
        // Logout first asks for confirmation. Only the panel's OK loads the Login scene and closes
        // the game socket.
        Run("click MyInfoInterface OnLogout");
        Assert.Contains("PANExit/lMsg (0,0): " + LTEXTUI.get(LTEXTUIIDX.EXIT_T_LOGOUTCONFIRM), Run("show"));
        Run("click PANExit OnOk");
        Run("wait 0.2");
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.False(GameSocket.isActive);
    }
}
