/*
 * Shows a confirmation dialog for quitting the game or logging out. EnableWindow(true, type)
 * places the window at z -120, fades in the backdrop, sets the labels and stores the type, which
 * decides both the message and what OnOk does. On OK, QUIT covers the screen and exits the game.
 * LOGOUT covers the screen, ends the socket, clears two GameSocket flags and loads the login
 * scene. OnClose only hides the window.
 */
using UnityEngine;

/// <summary>
//  PANExit.cs
/// </summary>
 
public class PANExit: MonoBehaviour 
{
    public static PANExit Instance;

    public UILabel lMsg; 

    public UILabel ulOk;
    public UILabel ulCancel;

    public UISprite sprWScreen;

    /// <summary>
    /// Set only when the window is opened, and read by OnOk.
    /// </summary>
    OUT_TYPE oType; 

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
	void Start () 
    {
        // Starts hidden; the hidden branch ignores the type argument.
        EnableWindow(false, OUT_TYPE.LOGOUT); // 비활성 상태로 세팅해준다.
	}

    void SetUIText()
    {
        lMsg.text = LTEXTUI.get(LTEXTUIIDX.EXIT_T_EXITCONFIRM); 
        ulOk.text = LTEXTUI .get(LTEXTUIIDX.COMMON_B_OK);
        ulCancel.text = LTEXTUI .get(LTEXTUIIDX.COMMON_B_CANCEL);
    }

    void SetBlendWallScreen(float blend)
    {
        sprWScreen.color = new Color(1f, 1f, 1f, blend); 
    }

    void ScreenOff()
    {
        // Makes the backdrop fully opaque, moves it 100 units further along -z and gives it depth
        // 100, so it covers the screen while the exit or scene change runs.
        SetBlendWallScreen(1f); 
        sprWScreen.transform.localPosition = new Vector3(sprWScreen.transform.localPosition.x, sprWScreen.transform.localPosition.y, sprWScreen.transform.localPosition.z - (100.0f)); 
        sprWScreen.depth = 100; // Message Event 가 제일 상위이므로 depth는 100 
    }

    public void EnableWindow(bool onOff, OUT_TYPE ot)
    {
        if ( onOff )
        {
            // z = -(100 + 20) = -120.
            this.transform.localPosition = new Vector3(0, 0, (0 - (100.0f + 20.0f)));  // 내부 객체보다 20 픽셀정도 떨어져 있어야 한다. 
            
            SetBlendWallScreen(0f); 

            AniTickMgr.Instance.AddAniObject( sprWScreen.gameObject);
            AniTickMgr.Instance.SetAniBlend(  sprWScreen.gameObject, sprWScreen, (int)ANITICK_BLEND.B60, 0f, 0.7f); 
            // Enables active mode on the backdrop with the BLOCK_CLICK flag.
            AniTickMgr.Instance.EnableActiveMode(sprWScreen.gameObject, true, (ulong)ANITICK_BLEND.BLOCK_CLICK ); 

            SetUIText(); 
            oType = ot; 
            // SetUIText already set the exit text; this overrides it with the logout text for
            // every type other than QUIT.
            if ( ot == OUT_TYPE.QUIT )  lMsg.text = LTEXTUI.get(LTEXTUIIDX.EXIT_T_EXITCONFIRM); // 게임을 종료하시겠습니까?
            else                        lMsg.text = LTEXTUI.get(LTEXTUIIDX.EXIT_T_LOGOUTCONFIRM); // 로그아웃 하시겠습니까?
        }
        else
        {
            this.transform.localPosition = new Vector3(0, 0, 10); 
        }

		this.gameObject.SetActive(onOff); 
		
    }

    void OnClose()
    {
        EnableWindow(false , OUT_TYPE.LOGOUT); 
    }

    void OnOk()
    {
        // Types other than QUIT and LOGOUT do nothing here, and the window stays open.
        if ( oType == OUT_TYPE.QUIT )
        {
            ScreenOff();
            gPTBuffer.GameExit(); 
        }
        else if ( oType == OUT_TYPE.LOGOUT )
        {
            ScreenOff();
            GameSocket.End();
            // Both GameSocket flags are cleared before the login scene is loaded.
            GameSocket.m_bdisMessage = false;
            GameSocket.m_bfailMsg = false;
            gPTBuffer.SceneLogin(); 
        }
    }
}
