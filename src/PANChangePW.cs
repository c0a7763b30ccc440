/*
 * Runs a password-change popup. Start records the panel's position, fills the labels and hides the
 * panel; EnableWindow(true) brings it forward, fades in the backdrop and clears the three inputs.
 * OnOK checks the new password's length and that it matches the confirmation, then sends a web
 * request and disables OK. Update polls that request, shows its message, and on a nonzero result
 * code copies the new password into gPTBuffer and closes. A failed length check shows a hint that
 * Update hides after 2 seconds.
 */
using UnityEngine;

public class PANChangePW : MonoBehaviour {
	
	// ------------------------------
	// Attribute
	// ------------------------------
	public static	PANChangePW	Instance = null;
	
	public	UILabel		ulTitle;
	public	UILabel		ulCur;
	public	UILabel		ulNew;
	public	UILabel		ulNewConfirm;
	
	public	UISprite	usPWInfo;
	public	UILabel		ulPWInfo;
	
	public	UIInput		uiCur;
	public	UIInput		uiNew;
	public	UIInput		uiNewConfirm;
	
	public	UILabel		ulOK;
	public	UILabel		ulCancel;
	
	public	UIButton	ubOK;
	
	public	UISprite	sprWScreen;
	
	/// <summary>
	/// Local position recorded in Start; EnableWindow reads it, so it must not run before Start.
	/// </summary>
	private		float[]	orgPos = null;
	
	/// <summary>
	/// Together with fShowErrorTick, times the password-rule hint: OnOK shows it for 2 seconds and
	/// Update hides it.
	/// </summary>
	private	bool 	bShowError = false;
	private	float	fShowErrorTick;
	
	/// <summary>
	/// Holds the new password until the web reply arrives, so it can then be copied into gPTBuffer.
	/// </summary>
	private string saveNewPassword = string.Empty;
	
	// ------------------------------
	// MonoBehaviour Override
	// ------------------------------
	void Awake() {
		Instance = this;
	}
	
	void Start() {
		orgPos			= LogicHelper.ConvertToFloatArray(transform.localPosition);
		
		ulTitle.text 		= LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_TITLE);
		ulCur.text 			= LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_CUR);
		ulNew.text 			= LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_NEW);
		ulNewConfirm.text 	= LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_NEWC);
		
		ulPWInfo.text		= LTEXTUI.get(LTEXTUIIDX.AVATAR_T_CHGPW_INFO);
		
		ulOK.text 			= LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK);
		ulCancel.text 		= LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL);
		
		ubOK.isEnabled = true;
		
		EnableWindow(false);
	}
	
	void Update () {

		if(webChangePassword.Instance.isDone()) {
			webChangePassword.Instance.Reset();
			// OK is re-enabled and the reply message shown whatever the result.
			ubOK.isEnabled = true;
			
			PANMsgBox.Instance.MessageBox(string.Empty, webChangePassword.Instance.sReturnMsg);
			
			// A nonzero result code stores the saved password as the login password and closes the
			// window; zero leaves the window open.
			if(webChangePassword.Instance.iResultCode != 0) {
				gPTBuffer.szLoginPW = saveNewPassword;
				EnableWindow(false);
			}
		}
		
		if(bShowError) {
			fShowErrorTick -= Time.deltaTime;
			// When the 2-second tick runs out, OnCheckPWInfo(0) hides the hint.
			if(fShowErrorTick < 0f) {
				bShowError = false;
				OnCheckPWInfo(0);
			}
		}
	}
	
	// ------------------------------
	// Private
	// ------------------------------
	private void		SetBlendWallScreen(float blend) {
		sprWScreen.color = new Color(1f, 1f, 1f, blend);
	}
	
	// ------------------------------
	// Public
	// ------------------------------
	public	void	EnableWindow(bool onOff) {
		
		if(onOff) {
			// Opens at z -20; closing restores the recorded z.
			transform.localPosition	= new Vector3(orgPos[0], orgPos[1], (-20f));
			
			SetBlendWallScreen(0f);
			AniTickMgr.Instance.AddAniObject(sprWScreen.gameObject);
			AniTickMgr.Instance.SetAniBlend(sprWScreen.gameObject, sprWScreen, (int)ANITICK_BLEND.B60, 0.0f, 0.7f);
			AniTickMgr.Instance.EnableActiveMode(sprWScreen.gameObject, true, AniTickMgr.aniAutoDel);
			
			// Both the input value and its label are cleared, so no earlier entry reappears.
			uiCur.text = string.Empty;
			uiCur.label.text = string.Empty;
			
			uiNew.text = string.Empty;
			uiNew.label.text = string.Empty;
			
			uiNewConfirm.text = string.Empty;
			uiNewConfirm.label.text = string.Empty;
			
			OnCheckPWInfo(0);
		}
		else {
			transform.localPosition	= new Vector3(orgPos[0], orgPos[1], orgPos[2]);
		}
		
		gameObject.SetActive(onOff);
	}
	
	private void		OnCheckPWInfo(int ID) {

		// Only ID 0 has any effect: it hides the hint sprite and label.
		if(ID == 0) {
			usPWInfo.enabled = false;
			ulPWInfo.enabled = false;
		}
	}
	
	private	void		OnOK() {

		// Only the new password's length is checked here; a failure shows the timed hint rather
		// than a dialog.
		if(!CheckPWString(uiNew.text)) {
			usPWInfo.enabled = true;
			ulPWInfo.enabled = true;
			bShowError = true;
			fShowErrorTick = 2f;
			return;
		}
		
		// A mismatch is reported in a message box, and nothing is sent.
		if (!uiNew.text.Equals(uiNewConfirm.text)) {
			PANMsgBox.Instance.MessageBox(LTEXTMSG.get(LTEXTMSGIDX.ALL_WORD_NOTICE), LTEXTMSG.get(LTEXTMSGIDX.REGISTER_ERR_INPUT_PWD));
			return;
		}
		
		webChangePassword.Instance.Reset();
		webChangePassword.Instance.ReqChangePassword(gPTBuffer.szLoginID, uiCur.text, uiNew.text);
		
		// save the new password
		saveNewPassword = uiNew.text;
		
		// OK stays disabled until Update sees the web request finish.
		ubOK.isEnabled = false;
		PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true);
	}
	
	private void		OnCANCEL() {
		
		EnableWindow(false);
	}
	
	// ------------------------------
	// Check PW string
	// ------------------------------
	private	bool	CheckPWString(string pw) {
		
		// Null fails; otherwise only the length is tested, 6 to 12 characters inclusive, so 5
		// fails and 12 passes.
		if(pw == null) {
			return false;
		}
		
		// ------------------------------
		// Check length
		// min 6, max 12 characters
		// ------------------------------
		if(pw.Length < 6 || pw.Length > 12) {
			return false;
		}
		
		return true;
	}
}
