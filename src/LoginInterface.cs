/*
 * Runs the login screen: it fixes the window size, fills the button labels from the localized UI
 * text table, and sends each button to login, registration, guest play, language switching or the
 * quit dialog. Login and Join open their panels only once ServerSetProcess.bChecked is set.
 * Otherwise they show a message and the connecting loading panel, and ask webServerSet for the
 * server state again. The language toggle saves the new choice, resets both text tables and then
 * re-labels the screen.
 */
using UnityEngine;

/// <summary>
//  LoginInterface.cs
/// </summary>
 
public class LoginInterface : MonoBehaviour 
{
//  ************************************************************************************************
//  Binding
//  -------------------------
//  Prefab	

//  UI Name	Key name
//  ------------------------------------------------------------------------------------------------
//  1. BTN_LOGIN	Login
//  2. BTN_NEW	Create Account
//  3. TEXT_GUEST	Play Now

//  ************************************************************************************************

    public static LoginInterface Instance;

    public UILabel ulBLogin;
    public UILabel ulBJoin;
    public UILabel ulBStart;

    public UISprite usLangMark;
    public UILabel ulLangTitle;

    //-------------------------
    void Awake()
    {
        
        // Publishes this component as the static Instance; if another LoginInterface awakes later,
        // it replaces this one.
        Instance = this;

        // Forces a 480x720 window; the third argument false asks for windowed rather than
        // fullscreen.
        Screen.SetResolution(480, 720, false); 
    }

    // Use this for initialization
	void Start () 
    {
        // Both auto-click flags on MainHomeInterface are cleared every time the login screen
        // starts.
        MainHomeInterface.bAutoGameStartClick = false; 
        MainHomeInterface.bAutoGiftBoxClick   = false; 
        SetUIText();
        SoundBGM.Instance.PlayBGM();
	}
	
    void SetUIText()
    {
        // 텍스트 넣기
        ulBLogin.text = LTEXTUI.get(LTEXTUIIDX.LOGIN_B_LOGIN    );
        ulBJoin .text = LTEXTUI.get(LTEXTUIIDX.LOGIN_B_JOIN     );
        ulBStart.text = LTEXTUI.get(LTEXTUIIDX.LOGIN_B_GUEST_START   );

        // The mark sprite depends only on the current language, so OnToggleLang must call this
        // method again after changing it.
        if ( gPTBuffer.curLanguage == LANGUAGE.VIETNAM )
        {
            usLangMark.spriteName = "img_LanguageE";
        }
        else
        {
            usLangMark.spriteName = "img_LanguageV";
        }
        
        // Resizes the sprite to its new image, because the two sprite names may differ in size.
        usLangMark.MakePixelPerfect(); 
        ulLangTitle.text = LTEXTUI.get(LTEXTUIIDX.LOGIN_CHG_LANG);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyUp fires once per release, so holding Escape opens the quit dialog only once.
        if ( Input.GetKeyUp(KeyCode.Escape) )
        {
            OnQUIT(); 
            return;
        }
    }

    void OnQUIT()
    {
        PANExit.Instance.EnableWindow(true, OUT_TYPE.QUIT); 
    }

    void OnLogin()
    {
        // bChecked gates both Login and Join; until the server check has finished, neither panel
        // opens.
        if ( ServerSetProcess.bChecked ) // 체크가 완료된 경우 바로 이동 
        {
            PANLogin.Instance.EnableWindow(true); 
        }
        else // 서버 셋팅이 안된 경우 
        {
            PANEL_ScrollMessage.Instance.ShowMessage( LTEXTMSG.get(LTEXTMSGIDX.LOGIN_RELOAD_SERVERSET) ) ;
            PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true); 

            // Starts the server-state request again with QA_ACK.NO; the login panel is not opened
            // here.
            webServerSet.Instance.Get_ServerState(QA_ACK.NO); 
        }
    }
    
    void OnJoin()
    {
        if ( ServerSetProcess.bChecked ) // 체크가 완료된 경우 바로 이동 
        {
            PANRegister.Instance.EnableWindow(true);
        }
        else // 서버 셋팅이 안된 경우 
        {
            PANEL_ScrollMessage.Instance.ShowMessage( LTEXTMSG.get(LTEXTMSGIDX.LOGIN_RELOAD_SERVERSET) ) ;
            PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true); 

            webServerSet.Instance.Get_ServerState(QA_ACK.NO); 
        }
    }
    /// <summary>
    /// Public entry point so code outside this class can start guest play the same way the button
    /// does.
    /// </summary>
    public void OnGuestStartFromQA()
    {
        OnGuestStart();
    }
    void OnGuestStart()
    {
        // Clears any previous start info before the game scene is entered as a guest.
        gPTBuffer.GameStartInfo = null; 
        SoundBGM.Instance.StopBGM();
        gPTBuffer.SceneGame(); 
    }

    void OnToggleLang()
    {
        // Any language other than Vietnam switches to Vietnam, so only the two languages
        // alternate.
        if ( gPTBuffer.curLanguage == LANGUAGE.VIETNAM )
        {
            gPTBuffer.curLanguage = LANGUAGE.ENGLISH; 
        }
        else
        {
            gPTBuffer.curLanguage = LANGUAGE.VIETNAM; 
        }

        // The language is stored as its integer enum value.
        Config.setInt(CONFIGIDX.LANGUAGE, (int)gPTBuffer.curLanguage); 

        // Both tables are reset before SetUIText runs, because SetUIText reads its labels from
        // them.
        LTEXTUI.Reset();
        LTEXTMSG.Reset(); 

        SetUIText(); 
    }
}
