/*
 * Drives the options screen. Start fills the labels from the localized text tables and support
 * settings, mirrors the stored Config switches for vibration, push, music and effects, and asks
 * the server, through OptionSocketProcess, whether a newer build exists. The toggle handlers each
 * flip one Config value and redraw the matching switch. Push changes also go to the server, and
 * OptionSocketProcess stores the final value from the reply and calls SetSwitchPush back. A server
 * answer that a newer build exists starts a blinking mark drawn in Update; while it blinks,
 * tapping the version row opens this game's store page.
 */
using UnityEngine;

public class OptionInterface : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. OptionSocketProcess reaches this screen through it to call EnableVersionMark
	/// and SetSwitchPush, so it refers to whichever instance woke last.
	/// </summary>
	public static OptionInterface Instance = null;
	public UILabel ulVersion;
	public UILabel ulTLanguage;
	public UILabel ulSound;
	public UILabel ulSoundBGM;
	public UILabel ulSoundEffect;
	public UILabel ulVibration;
	public UILabel ulPush;
	public UILabel ulSupport;
	public UILabel ulCallCenter;
	public UILabel ulShortcut;
	public UISprite usVersionNew;
	public UILabel ulVersionVar;
	public UISlider uslSound;
	public UISlicedSprite ussBGMON;
	public UILabel ulBGMON;
	public UISlicedSprite ussEffectON;
	public UILabel ulEffectON;
	public UISlicedSprite ussVibrationON;
	public UILabel ulVibrationON;
	public UISlicedSprite ussPushON;
	public UILabel ulPushON;
	public UILabel ulSupportWeb;
	public UILabel ulSupportTel;
	public UILabel ulShortcutWeb;
	public UILabel ulLanguage;
	public UISprite usSceneTitle;
	public UILabel m_lbAge;
	/// <summary>
	/// True while the new-version mark blinks. It also gates OnVersion, so the version row does
	/// nothing until the server has reported a newer build.
	/// </summary>
	private bool	aniVersion = false;
	/// <summary>
	/// Seconds gathered since the last blink step. Update resets it to zero at each step, so steps
	/// come no faster than one per 0.02 s.
	/// </summary>
	private float	aniVersionTick = 0.0f;
	/// <summary>
	/// Blink phase, counting down from 2 to 0. Above 1 the mark fades out (alpha = blend - 1); at
	/// or below 1 it fades back in (alpha = 1 - blend).
	/// </summary>
	private float	aniVersionBlend = 1.0f;
	/// <summary>
	/// Set at the end of Start. OnSliderChange ignores calls before then, so the slider value that
	/// Show assigns is not written back into Config.
	/// </summary>
	private bool	bStarted = false;
	void Awake()
	{
		Instance = this;
	}
	void Start()
	{
		// On non-mobile platforms the button carrying the version mark is disabled. OnVersion also
		// refuses there with a message.
		if(!gPTBuffer.isPlatformMobile()) {
			usVersionNew.transform.parent.gameObject.GetComponent<UIButton>().isEnabled	= false;
		}
		// SetUIText and Show run before bStarted is set, so any slider change that Show causes is
		// ignored.
		SetUIText();
		Show();
		bStarted	= true;
	}
	void SetUIText()
	{
		// The title sprite is picked by language: Vietnamese gets the _V sprite and any other
		// language the _E one. MakePixelPerfect then resizes it to the new sprite.
		if(gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
			usSceneTitle.spriteName	= "t_option_V";
		} else {
			usSceneTitle.spriteName	= "t_option_E";
		}

		usSceneTitle.MakePixelPerfect();
		ulVersion.text			= LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_VERSION);
		ulVersionVar.text		= gPTBuffer.thisVer;
		ulTLanguage.text		= LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_LANGUAGE);
		ulSound.text			= LTEXTUI.get(LTEXTUIIDX.OPTION_T_VOLUME);
		ulSoundBGM.text			= LTEXTUI.get(LTEXTUIIDX.OPTION_B_SOUND_BGM);
		ulSoundEffect.text		= LTEXTUI.get(LTEXTUIIDX.OPTION_B_SOUND_EFFECT);
		ulVibration.text		= LTEXTUI.get(LTEXTUIIDX.OPTION_T_VIBE);
		ulPush.text				= LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_PUSH);
		ulSupport.text			= LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_SUPPORT);
		ulCallCenter.text		= LTEXTUI.get(LTEXTUIIDX.OPTION_T_BAR_CALLCENTER);
		ulSupportWeb.text		= webServerSet.Instance.Get_Url(WEBURL.REQ_SUPPORT_URL);
		ulSupportTel.text		= webServerSet.Instance.Get_Url(WEBURL.REQ_SUPPORT_PHONENUMBER);
		ulShortcut.text			= LTEXTUI.get(LTEXTUIIDX.OPTION_T_SUPPORT_PRIVACY);
		ulShortcutWeb.text		= LTEXTUI.get(LTEXTUIIDX.OPTION_T_SUPPORT_SHORTCUT);
		m_lbAge.text			= LTEXTUI.get(LTEXTUIIDX.AGE);

		// Here vibration and push count any nonzero value as on, while music and effects count
		// only 1 as on. Each call repaints its switch, and the music call also starts or stops the
		// BGM.
		if(Config.getInt(CONFIGIDX.OPTION_VIB) == 0) {
			SetSwitchVibration(false);
		} else {
			SetSwitchVibration(true);
		}
		if(Config.getInt(CONFIGIDX.OPTION_PUSH) == 0) {
			SetSwitchPush(false);
		} else {
			SetSwitchPush(true);
		}
		if(Config.getInt(CONFIGIDX.SOUND_BGM) == 1) {
			SetSwitchBGM(true);
		} else {
			SetSwitchBGM(false);
		}
		if(Config.getInt(CONFIGIDX.SOUND_EFFECT) == 1) {
			SetSwitchEffect(true);
		} else {
			SetSwitchEffect(false);
		}

		// SetUIText runs again after OnLanguage flips the language, so this label follows each
		// switch. A returned VIETNAM is displayed as VIETNAMESE.
		ulLanguage.text	= gPTBuffer.GetNextLanguage();

		if(ulLanguage.text.Equals("VIETNAM")) {
			ulLanguage.text	= "VIETNAMESE";
		}
	}
	void Update()
	{
		// Escape (the Android back key) leads to the main home scene via OnBack. It is checked
		// before the blink code, whose early return would otherwise skip it.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			OnBack();
		}
		if(aniVersion) {
			aniVersionTick	+= Time.deltaTime;
			// At most one blink step per 0.02 s. The tick resets to 0 rather than subtracting, so
			// at low frame rates a step happens only once per frame.
			if(aniVersionTick >= 0.02f) {
				aniVersionTick	= 0;
			} else {
				return;
			}

			// Worked cycle from EnableVersionMark's 2.0: the first step gives 1.95 and alpha 0.95;
			// about 20 steps later the phase is near 1 and alpha 0; about 20 more reach 0 and
			// alpha 1. The phase then jumps back to 2, so one fade-out and fade-in takes at least
			// about 0.8 s.
			aniVersionBlend	-= 0.05f;

			if(aniVersionBlend < 0) {
				aniVersionBlend	= 0;
			}
			if(aniVersionBlend > 1) {
				usVersionNew.color	= new Color(1, 1, 1, aniVersionBlend - 1.0f);				
			} else {
				usVersionNew.color	= new Color(1, 1, 1, 1.0f -aniVersionBlend);				
			}

			// Wraps to the start of the fade-out. The mark has just been drawn fully opaque, which
			// matches the 0.95 alpha of the next step.
			if(aniVersionBlend <= 0) {
				aniVersionBlend	= 2.0f;
			}
		}
	}
	private void Show()
	{
		SetSwitchVibration(Config.getInt(CONFIGIDX.OPTION_VIB)==1?true:false);
		SetSwitchPush(Config.getInt(CONFIGIDX.OPTION_PUSH)==1?true:false);

		// Volume is kept in Config as thousandths, so a stored 750 puts the slider at 0.75.
		uslSound.sliderValue	= Config.getInt(CONFIGIDX.OPTION_VOLUME)/1000.0f;
		// The mark starts hidden. It appears only if the server's version reply calls
		// EnableVersionMark(true).
		EnableVersionMark(false);

		// For example, game code 12 and version 1.0.3 send S12.1.0.3. With no open socket,
		// OptionSocketProcess connects first and sends once connected.
		OptionSocketProcess.Instance.PP_VersionInfoReq("S"+gPTBuffer.GetGameCode()+"."+gPTBuffer.thisVer);
	}
	/// <summary>
	/// Each SetSwitch method paints one toggle: yellow sprite, ON text and orange label for on;
	/// gray sprite, OFF text and gray label for off. Only this music switch also plays or stops the
	/// BGM, so calling it is not display-only.
	/// </summary>
	private void SetSwitchBGM(bool onOff)
	{
		if(onOff) {
			ussBGMON.spriteName		= "button_yellow";
			ulBGMON.text			= LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON);;
			ulBGMON.color			= new Color(1.0f, 0.4f, 0, 1.0f);
			SoundBGM.Instance.PlayBGM();
		} else {
			ussBGMON.spriteName		= "button_gray";
			ulBGMON.text			= LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF);;
			ulBGMON.color			= new Color(0.3529412f, 0.3529412f, 0.3529412f, 1.0f);
			SoundBGM.Instance.StopBGM();
		}


	}
	private void SetSwitchEffect(bool onOff)
	{
		if(onOff) {
			ussEffectON.spriteName		= "button_yellow";
			ulEffectON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON);
			ulEffectON.color			= new Color(1.0f, 0.4f, 0, 1.0f);
		} else {
			ussEffectON.spriteName		= "button_gray";
			ulEffectON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF);
			ulEffectON.color			= new Color(0.3529412f, 0.3529412f, 0.3529412f, 1.0f);
		}
		
	}
	private void SetSwitchVibration(bool onOff)
	{
		if(onOff) {
			ussVibrationON.spriteName		= "button_yellow";
			ulVibrationON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON);;
			ulVibrationON.color				= new Color(1.0f, 0.4f, 0, 1.0f);
		} else {
			ussVibrationON.spriteName		= "button_gray";
			ulVibrationON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF);;
			ulVibrationON.color				= new Color(0.3529412f, 0.3529412f, 0.3529412f, 1.0f);
		}
		
	}

	/// <summary>
	/// Public because the push reply handler in OptionSocketProcess repaints this switch with the
	/// value the server confirmed.
	/// </summary>
	public void SetSwitchPush(bool onOff)
	{
		if(onOff) {
			ussPushON.spriteName		= "button_yellow";
			ulPushON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_ON);;
			ulPushON.color				= new Color(1.0f, 0.4f, 0, 1.0f);
		} else {
			ussPushON.spriteName		= "button_gray";
			ulPushON.text				= LTEXTUI.get(LTEXTUIIDX.COMMON_T_OFF);;
			ulPushON.color				= new Color(0.3529412f, 0.3529412f, 0.3529412f, 1.0f);
		}
		
	}
	/// <summary>
	/// Turning on restarts the blink at phase 2 with a fully opaque mark. Turning off hides the
	/// sprite and stops the animation in Update.
	/// </summary>
	public void EnableVersionMark(bool onOff)
	{
		if(onOff) {
			aniVersionBlend	= 2.0f;
			usVersionNew.color		= new Color(1, 1, 1, 1);
		}
		usVersionNew.enabled	= onOff;
		aniVersion				= onOff;
	}

	private void OnBack()
	{
		OptionSocketProcess.Instance.GotoSceneMainHome();
	}
	/// <summary>
	/// Works only on mobile and only while the new-version mark is up. It opens the Android store
	/// URL of the first app list entry whose game code matches this game, or shows a pre-service
	/// message when no entry matches. Without the mark, a tap does nothing.
	/// </summary>
	private void OnVersion()
	{
		if(!gPTBuffer.isPlatformMobile()){
			PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_ONLY_SMARTPHONE));
			return;
		}
		Debug.Log("OnVERSION click .");
		if(aniVersion) {
			for(int i=0; i<webAppInfos.appList.Count; i++) {
				APP_STATE curAppInfo = webAppInfos.appList[i];
				if(curAppInfo.szGameCode.Equals(gPTBuffer.GetGameCode())) {
					Application.OpenURL(curAppInfo.szAndroidUrl);
					return;
				}
			}
			PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_PRE_SERVICE));
		}
	}
	private void OnSliderChange()
	{
		if(!bStarted) {
			return;
		}
		// The 0–1 slider value is stored as truncated int thousandths, so 0.4567 is saved as 456.
		// The sound engine and the BGM take the new level at once.
		Config.setInt(CONFIGIDX.OPTION_VOLUME, (int)(uslSound.sliderValue*1000.0f));
		SOUND.Instance.volume(uslSound.sliderValue);
		SoundBGM.Instance.SetVolume();
	}
	private void OnSoundBGM()
	{
		// These toggles treat any value other than 0 as on, so the next tap stores 0. The switch
		// is then repainted to match the new value.
		if(Config.getInt(CONFIGIDX.SOUND_BGM) == 0) {
			Config.setInt(CONFIGIDX.SOUND_BGM, 1);
			SetSwitchBGM(true);
		} else {
			Config.setInt(CONFIGIDX.SOUND_BGM, 0);
			SetSwitchBGM(false);
		}
		
	}
	private void OnSoundEffect()
	{
		if(Config.getInt(CONFIGIDX.SOUND_EFFECT) == 0) {
			Config.setInt(CONFIGIDX.SOUND_EFFECT, 1);
			SetSwitchEffect(true);
		} else {
			Config.setInt(CONFIGIDX.SOUND_EFFECT, 0);
			SetSwitchEffect(false);
		}
		
	}
	private void OnVibrationON()
	{
        if (!gPTBuffer.isPlatformMobile())
        {
            PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_ONLY_SMARTPHONE));
            return;
        }
        if (Config.getInt(CONFIGIDX.OPTION_VIB) == 0) {
			// Vibrates once as feedback when vibration is enabled.
			Handheld.Vibrate();
			Config.setInt(CONFIGIDX.OPTION_VIB, 1);
			SetSwitchVibration(true);
		} else {
			Config.setInt(CONFIGIDX.OPTION_VIB, 0);
			SetSwitchVibration(false);
		}
		
	}
	private void OnPushAlertON()
	{
        if (!gPTBuffer.isPlatformMobile())
        {
            PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_ONLY_SMARTPHONE));
            return;
        }
        // Config is flipped before the server is asked, because connectedForSetPushMessage sends
        // the Config value. The loading circle stays up until the reply handler hides it and
        // stores the server's value. Turning on first registers with the native push plugin
        // through JavaCallTest; turning off asks the server directly.
        if (Config.getInt(CONFIGIDX.OPTION_PUSH) == 0)
        {
            Config.setInt(CONFIGIDX.OPTION_PUSH, 1);
            if (gPTBuffer.isPlatformMobile())
            {
                PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
                JavaCallTest.Instance.RegPushMsg(true);
            }

        } else {
			Config.setInt(CONFIGIDX.OPTION_PUSH, 0);
			if(gPTBuffer.isPlatformMobile()) {
				PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
				OptionSocketProcess.Instance.PP_SetPushMessage();
			}
		}
		
	}
	/// <summary>
	/// Forces push off on the server, whatever the current Config value is.
	/// </summary>
	private void OnPushAlertOFF()
	{
		if(!gPTBuffer.isPlatformMobile()){
			PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_ONLY_SMARTPHONE));
			return;
		}
		if(gPTBuffer.isPlatformMobile()) {
			PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
			Config.setInt(CONFIGIDX.OPTION_PUSH, 0);
			OptionSocketProcess.Instance.PP_SetPushMessage();
		}
		
	}
	private void OnSupportWeb()
	{
		// Opens the support address that SetUIText placed in this label.
		Application.OpenURL(ulSupportWeb.text);
	}
	private void OnShortcutWeb()
	{	
		// Opens a fixed page address rather than a value taken from the label.
		Application.OpenURL("http://portal.example/mpolicy/index.html"); 
	}
	private void OnSupportTel()
	{
		if(!gPTBuffer.isPlatformMobile()){
			PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_ONLY_SMARTPHONE));
			return;
		}
		// Passes the support number shown in the label to the native call bridge.
		JavaCallTest.Instance.JavaCALL(ulSupportTel.text);
	}
	/// <summary>
	/// Switches between Vietnamese and English only and saves the choice. It resets LTEXTUI and
	/// LTEXTMSG before SetUIText and the bottom panel read their text again.
	/// </summary>
	private void OnLanguage()
	{
		if(gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
			gPTBuffer.curLanguage	= LANGUAGE.ENGLISH;
		} else {
			gPTBuffer.curLanguage	= LANGUAGE.VIETNAM;
		}
		Config.setInt(CONFIGIDX.LANGUAGE, (int)gPTBuffer.curLanguage);

		LTEXTUI.Reset();
		LTEXTMSG.Reset();
		
		SetUIText();

		PANEL_LayerBottom.Instance.SetUIText();
	}
}
