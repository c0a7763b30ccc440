/*
 * Drives the login scene through typed commands and reads back what the show command prints,
 * covering its labels, the language toggle that is saved across starts, and the quit dialog opened
 * by Escape.
 */
using Xunit;
using UnityEngine;

public class LoginScreenTests : GameTest
{
    [Fact]
    public void LoginScreenOpensWithItsLabelsAndLanguageMark()
    {
        Boot();
        string screen = Run("show");
        Assert.Contains(": Login", screen);
        Assert.Contains(": Create Account", screen);
        Assert.Contains(": Play Now", screen);
        Assert.Contains(": Language", screen);
        Assert.Contains("[img_LanguageV]", screen);
    }

    [Fact]
    public void ToggleLanguageSwitchesTheScreenAndIsKeptForTheNextStart()
    {
        Boot();
        Run("click LoginInterface OnToggleLang");
        string screen = Run("show");
        Assert.Contains(": Đăng nhập", screen);
        Assert.Contains(": Tạo tài khoản", screen);
        Assert.Contains("[img_LanguageE]", screen);
        // The start button's full path and English text must be gone, so the toggle replaced the
        // label in place rather than adding a second one.
        Assert.DoesNotContain("LoginInterface/ulBStart (0,0): Play Now", screen);

        // A second boot resets the player, but this test's settings file stays set, so the
        // language chosen before has to come back from it.
        Boot();
        Assert.Contains(": Chơi ngay", Run("show"));
    }

    [Fact]
    public void EscapeAsksToQuitAndOkEndsTheProgram()
    {
        Boot();
        Run("key Escape");
        Assert.Contains(": Do you want to quit the game?", Run("show"));

        Run("click PANExit OnClose");
        Assert.DoesNotContain("quit the game", Run("show"));
        // Closing the dialog must leave Quitting false; only OnOk below sets it.
        Assert.False(Player.Quitting);

        Run("key Escape");
        Run("click PANExit OnOk");
        Assert.True(Player.Quitting);
    }
}
