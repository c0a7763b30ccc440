using UnityEngine;

/// <summary>
/// The other-games scene's process. The scene asks the game server nothing (its list is the web
/// server's), so it only changes scenes.
/// </summary>
public class OtherGamesSocketProcess : MonoBehaviour
{
    public static OtherGamesSocketProcess Instance;

    void Awake()
    {
        Instance = this;
    }

    public void GotoSceneMainHome()
    {
        gPTBuffer.SceneMainHome();
    }
}
