using UnityEngine;
using System;

/// <summary>
/// GameMain.cs: the start. It registers a builder for each scene, which places the scene's components as a
/// scene file would, creates the objects that live across scenes, loads the first scene and hands the typed
/// commands to the player.
/// </summary>
public static class GameMain
{
    static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "Login");
        Player.Run(Console.In);
    }

    /// <summary>
    /// Starts the game on the named scene.
    /// </summary>
    public static void Boot(string scene)
    {
        gPTBuffer.curLanguage = (LANGUAGE)Config.getInt(CONFIGIDX.LANGUAGE);
        LTEXTUI.Reset();
        LTEXTMSG.Reset();

        Player.RegisterScene("Login", BuildLogin);

        Keep<AniTickMgr>("AniTickMgr");
        Keep<SOUND>("SOUND");
        Keep<SoundBGM>("SoundBGM");

        Application.LoadLevel(scene);
        Player.Frame();
    }

    /// <summary>
    /// An object that lives across scenes.
    /// </summary>
    static T Keep<T>(string name) where T : Component
    {
        T component = Player.Place<T>(name);
        UnityEngine.Object.DontDestroyOnLoad(component.gameObject);
        return component;
    }

    static void BuildLogin()
    {
    }
}
