using UnityEngine;

/// <summary>
/// The level-up popup at the end of a round. Its OK leaves the round.
/// </summary>
public class PANEL_GameLevelUp : MonoBehaviour
{
    public static PANEL_GameLevelUp Instance;

    public UISprite usTitle;
    public UIButton ubOK;           // UIButtonMessage -> "OnOk"
    public UILabel ulBtnOk;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulBtnOk.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK);
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        if (onOff)
        {
            SOUND.Instance.play(SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_LEVELUP, 0f, false);
        }
        gameObject.SetActive(onOff);
    }

    void OnOk()
    {
        SceneMain.Instance.OnBack();
    }
}
