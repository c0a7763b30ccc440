using UnityEngine;

/// <summary>
/// The result window of a round: its score, the pieces hit and the matches made in a combo. OK
/// goes on to the rank-up popup, or, when that does not show, to the level-up popup or out of the
/// round as PANEL_GameRankUp's own OK would.
/// </summary>
public class PANEL_GameResultScore : MonoBehaviour
{
    public static PANEL_GameResultScore Instance;

    public UILabel ulScore;
    public UILabel ulHitCount;
    public UILabel ulComboCount;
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
            // The hit list holds the pieces of each match; the combo list the combo level each match
            // found running, 0 for a match that started none.
            int nHit = 0;
            int nCombo = 0;
            foreach (int n in SceneMain.Instance.GetHitList())
            {
                nHit += n;
            }
            foreach (int n in SceneMain.Instance.GetComboList())
            {
                if (n > 0)
                    nCombo++;
            }
            ulScore.text = gPTBuffer.GetMoneyString(SceneMain.Instance.GetGameScore());
            ulHitCount.text = nHit.ToString();
            ulComboCount.text = nCombo.ToString();
            SOUND.Instance.play(SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_R_SCORE, 0f, false);
        }
        gameObject.SetActive(onOff);
    }

    void OnOk()
    {
        EnableWindow(false);
        if (PANEL_GameRankUp.Instance.EnableWindow(true))
            return;
        if (gPTBuffer.GameResultInfo == null || gPTBuffer.GameResultInfo.stMYLEVEL.nISLEVELUP == 1)
        {
            PANEL_GameLevelUp.Instance.EnableWindow(true);
        }
        else
        {
            SceneMain.Instance.OnBack();
        }
    }
}
