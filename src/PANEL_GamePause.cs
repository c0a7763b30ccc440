using UnityEngine;

/// <summary>
/// The pause window of a round. SceneMain.OnPause stops the board and opens it; its continue
/// button turns the board back on and adds the paused time to SceneMain's pause total.
/// </summary>
public class PANEL_GamePause : MonoBehaviour
{
    public static PANEL_GamePause Instance;

    public UIButton ubContinue;     // UIButtonMessage -> "OnContinue"
    public UILabel ulBtnContinue;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulBtnContinue.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK);
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        // The fever music keeps looping on its own source, so it is muted while the window is up.
        SceneMain.Instance.FeverSoundMute(onOff);
        gameObject.SetActive(onOff);
    }

    void OnContinue()
    {
        // ToggleGamePause turns PAUSE back into PLAYING; SceneMain takes the same status.
        SceneMain.Instance.GameStatus = BlockScrollManager.Instance.ToggleGamePause();
        SceneMain.Instance.OnGameContinue();
        EnableWindow(false);
    }
}
