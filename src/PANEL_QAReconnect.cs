/*
 * Shows a modal dialog after a server failure that offers guest play or another try, and reports
 * the choice through a callback. EnableWindow(true, callback) brings the panel forward, fades the
 * backdrop in and stores the callback; EnableWindow(false, …) pushes it back and clears the
 * callback. Each button copies the callback, closes the window and then calls the copy with YES or
 * NO. SetMode switches the labels between the default guest-play text and a caller-supplied error
 * message.
 */
using UnityEngine;

/// <summary>
//  PANEL_QAReconnect.cs
/// </summary>

public class PANEL_QAReconnect : MonoBehaviour 
{
    public static PANEL_QAReconnect Instance;

    public UILabel ulMessage ; 
    public UILabel ulBtnGuestPlay; 
    public UILabel ulBtnTry; 

    public UISprite   sprWScreen         ; 
    public object argValue; 

    /// <summary>
    /// Mirrors the GameObject's active state for isEnable.
    /// </summary>
    private bool isVisible;

    public delegate void OnQA_Ack(QA_ACK ack);
    public OnQA_Ack     OnAck;

    void Awake()
    {
        Instance = this;
    }
	
    void Start()
    {
        SetUIText(); 
        // The panel starts hidden and with no callback.
        EnableWindow(false, null);
    }

    void SetUIText()
    {
        ulMessage.      text = LTEXTMSG.get(LTEXTMSGIDX.LOGIN_SVRFAIL_GUESTPLAY); 
        ulBtnGuestPlay. text = LTEXTUI .get(LTEXTUIIDX.LOGIN_B_GUEST_START); 
        ulBtnTry.       text = LTEXTUI .get(LTEXTUIIDX.LOGIN_B_TRY); 
    }
 
    void SetBlendWallScreen(float blend)
    {
        // Only the alpha changes; the colour stays white.
        sprWScreen.color = new Color(1f, 1f, 1f, blend); 
    }

    /// <summary>
    /// With bGuestPlay false, the buttons get retry and main-menu text but still report YES and NO
    /// as before.
    /// </summary>
    public void SetMode(bool bGuestPlay, string msg)
    {
        if(bGuestPlay)
        {
            SetUIText();
            return;
        }

        ulMessage.text = msg;
        ulBtnGuestPlay.text = LTEXTUI.get(LTEXTUIIDX.GAME_SVR_ERROR_TRY);
        ulBtnTry.text = LTEXTUI.get(LTEXTUIIDX.GAME_SVR_ERROR_MAIN);
    }

    public void EnableWindow(bool onOff, OnQA_Ack eventAck)
    {
        if(onOff)
        {
            // z -60 places the panel in front when shown; z 10 places it behind when hidden.
            LogicHelper.SetZtoLocalPosition(this.transform, -60); 

            SetBlendWallScreen(0f); 

            AniTickMgr.Instance.AddAniObject( sprWScreen.gameObject);
            // Fades the backdrop alpha from 0 to 0.7 using the B60 blend setting.
            AniTickMgr.Instance.SetAniBlend(  sprWScreen.gameObject, sprWScreen, (int)ANITICK_BLEND.B60, 0f, 0.7f); 
            AniTickMgr.Instance.EnableActiveMode(sprWScreen.gameObject, true, (ulong)ANITICK_BLEND.BLOCK_CLICK ); 

            OnAck = eventAck;
        }
        else 
        {
            LogicHelper.SetZtoLocalPosition(this.transform, 10); 
            OnAck = null;
        }
        
        this.gameObject.SetActive(onOff); 
        isVisible = onOff;
    }

    public bool isEnable()
    {
        return isVisible;
    }

    void OnGuestPlay()
    {
        Debug.Log("OnGuestPlay");

        // The callback is copied first because EnableWindow(false) sets OnAck to null; without the
        // copy, the choice would never be reported.
        OnQA_Ack pEvent = OnAck;
        EnableWindow (false, null);

        if (pEvent != null)
            pEvent(QA_ACK.YES);
    }

    void OnTry()
    {
        Debug.Log("OnTry");
        OnQA_Ack pEvent = OnAck;
        EnableWindow(false, null);

        if (pEvent != null)
            pEvent(QA_ACK.NO);
    }
}
