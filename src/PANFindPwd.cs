/*
 * Runs a password-recovery dialog that sends a find-password request for the typed ID and handles
 * the result. OnOk rejects IDs shorter than six characters, shows the loading panel, resets and
 * starts webFindPassword, and disables OK. Update checks webFindPassword every frame. Once it
 * reports done, Update hides the loading panel, resets the request and re-enables OK. A nonzero
 * result code then runs OnSuccess, which passes the ID to the login panel, closes this dialog and
 * shows a notice.
 */
using UnityEngine;

/// <summary>	
//  PANFindPwd.cs
/// </summary>
 
public class PANFindPwd: MonoBehaviour 
{
    public static PANFindPwd Instance;

    public UIInput _scEditID; 

    public UISprite sprWScreen;

    public UILabel ulTitle ; 
    public UILabel ulMsg   ; 

    public UILabel ulOk;
    public UILabel ulCancel;
    public UILabel ulID;

    public UIButton ubOK; 
    
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
	void Start () 
    {
	    EnableWindow(false);
	}

    void Update()
    {
        // Checked every frame while the panel is active; Reset is called as soon as the done state
        // is seen.
        if ( webFindPassword.Instance.isDone() )
        {
            PANLoading.Instance.EnableWindow(false);
            webFindPassword.Instance.Reset();

            ubOK.isEnabled = true; 
            // A result code of 0 ends the handling with the dialog left open; any other value
            // counts as success.
            if ( webFindPassword.Instance.iResultCode == 0 )
            {
                return; 
            }

            OnSuccess(); 
        }
    }

    public void SetUIText()
    {
        ulTitle             .text = LTEXTUI.get(LTEXTUIIDX.FINDPWD_T_TITLE          ); // 비밀번호 찾기
        ulMsg               .text = LTEXTUI.get(LTEXTUIIDX.FINDPWD_T_MSG            ); // 아이디를 입력하세요
        ulOk                .text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK              );
        ulCancel            .text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL          ); 
        ulID                .text = LTEXTUI.get(LTEXTUIIDX.COMMON_T_ID              ) + " :"; 
        // Reopening the window re-enables OK even if a request had disabled it.
        ubOK.isEnabled = true; 
    }

    public void SetID(string id)
    {
        _scEditID.text = id; 
        // Sets both the input's value and its visible label.
        _scEditID.label.text = id; 
    }

    public void EnableWindow(bool onOff)
    {
        if ( onOff )
        {
            // z -(10 + 5) = -15.
            this.transform.localPosition = new Vector3(0, 0, (0 - (10.0f + 5.0f)));  // 내부 객체보다 20 픽셀정도 떨어져 있어야 한다. 

            SetBlendWallScreen(0f); // 시작 grid 배경화면 (투명) 

            AniTickMgr.Instance.AddAniObject( sprWScreen.gameObject);
            AniTickMgr.Instance.SetAniBlend(  sprWScreen.gameObject, sprWScreen, (int)ANITICK_BLEND.B60, 0f, 0.7f); 
            AniTickMgr.Instance.EnableActiveMode(sprWScreen.gameObject, true, (ulong)ANITICK_BLEND.BLOCK_CLICK ); 
            
            SetUIText(); 
        }
        else
        {
            this.transform.localPosition = new Vector3(0, 0, 10); 
        }

		this.gameObject.SetActive(onOff); 
    }
 
    void SetBlendWallScreen(float blend)
    {
        sprWScreen.color = new Color(1f, 1f, 1f, blend); 
    }

    void OnClose()
    {
        EnableWindow(false); 
    }

    void OnOk()
    {
        // Only the length is checked; "abcde" (5 characters) is rejected and "abcdef" (6) is
        // accepted.
        if ( _scEditID.text.Length < 6 )
        {
            PANMsgBox.Instance.MessageBox( LTEXTMSG.get(LTEXTMSGIDX.ALL_WORD_NOTICE), 
                LTEXTMSG.get(LTEXTMSGIDX.REGISTER_ERR_INPUT_ID)); 
            return;
        }
    
        PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true); 

        webFindPassword.Instance.Reset();
        webFindPassword.Instance.ReqFindPassword(_scEditID.text);
        // OK stays disabled until Update sees the request finish.
        ubOK.isEnabled = false; 
    }

    public void OnSuccess()
    {
        PANLogin.Instance.SetID(_scEditID.text); 
        EnableWindow(false);

         PANMsgBox.Instance.MessageBox( LTEXTMSG.get(LTEXTMSGIDX.ALL_WORD_NOTICE), 
             LTEXTMSG.get(LTEXTMSGIDX.SEND_PW_TO_EMAIL) ); 
    }

//  ************************************************************************************************
    bool emailCheck(string szValue)
    {
        char[] c = szValue.ToCharArray();

        // Empty input returns false.
        if(c.Length == 0) return false;

        int a_count = 0;
        int d_count = 0;
        for(int i=0; i<c.Length; i++)
        {
            // Each character's GetHashCode value is compared against the ranges 97–122, 48–57 and
            // 65–90 and the single values 64 and 46; any other value returns false at once.
            int nchar = c[i].GetHashCode();

            if((nchar >= 97  && nchar <= 122 ) || // a-z 
               (nchar >= 48  && nchar <= 57  ) || // 0-9 
               (nchar == 64)                   || // @
               (nchar == 46)                   || // .
               (nchar >= 65  && nchar <= 90  )) // A-Z 
            {
                if(nchar == 64) a_count++;
                if(nchar == 46) d_count++;
            }
            else
            {
                return false;
            }
        }

        // Passes only when exactly one value 64 and exactly one value 46 were counted; two dots or
        // no dot both fail.
        if(a_count != 1 || d_count != 1) return false;

        return true; 
    }
//  ************************************************************************************************ 

}
