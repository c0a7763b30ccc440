/*
 * Runs one timed round of a block-matching scene on NGUI sprites: a ready/go intro, a 60-second
 * countdown, hint marking, combo and fever effects, a draining gauge, score digits, and a
 * time-over sequence that ends in a bonus check and a result. Start reads config and mission data
 * and calls ResetScene, which schedules OnStartReady; that chains into OnStartGo, which sets
 * GameStatus to PLAYING and starts the timer. Update does its work in fixed slices of about 1/18
 * s. When the timer runs out, OnDoneTimerEvent either extends it once or starts OnStartTimeOver,
 * whose steps lead to OnCheckLastBonus and then the result. The intro, fade and time-over steps
 * are chained by AniTickMgr callbacks that name methods as strings, and the combo level, fever
 * state and last-10-seconds state are shared across sections.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// SceneMain.cs (파周帙ː孛О薛О兎О 順蹊爲纔繍 周エ伈), F-1
/// SceneMain : MonoBehaviour.
/// </summary>
public class SceneMain : MonoBehaviour
{
	// NGUI objects
	public UISprite		usHintMark;
	public UISprite		usBubbleGage;
	public UISprite		usBackground;
	public UIButton		ubGamePause;
	// SceneMain
	public static SceneMain Instance;
	public GAME_STATUS		GameStatus;
	/// <summary>
	/// Length of one logic step, about 0.0556 s. At 60 fps, three frames add up to 0.05 s and four
	/// to about 0.0667 s, so the step body runs on about every fourth frame.
	/// </summary>
	float	fSceneMainFPS = 1f / 18f;
	/// <summary>
	/// Time gathered since the last step. It is passed as the step's delta to the timer, hint and
	/// fever code and cleared at the end of a full step.
	/// </summary>
	float	fSceneMainTick;
	// hint
	const float	cfShowHintDelay = 2f;
	/// <summary>
	/// bShowHint is true while the mark is placed and blinking. bCheckHint is true while
	/// Update_Hint should run at all.
	/// </summary>
	bool	bShowHint;
			bool	bCheckHint;
	float	fShowHintCount;
	float	fShowHintTick;
	bool	bITEM_ShowHint;
	/// <summary>
	/// Remaining seconds of the hint item. It counts down only while Update_Hint runs and turns
	/// bITEM_ShowHint off at zero.
	/// </summary>
	float	fITEM_ShowHintTick = 20f;	// sec
	// play time, pause time
	float	fPlayStartTime;
	float	fPlayTime;
	float	fPauseStartTime;
	float	fPauseTime;
	// bubble gage
	int		iBubbleGageCount;
	// result
	List<int>	listHitCount;
	List<int>	listComboCount;
	// sound
	bool	bBGM;
	/// <summary>
	/// Base volume read once in Start. Fever fades scale the main BGM by this value and restore it.
	/// </summary>
	float	fSoundVolume;
	// static items
	bool	bCreateSpecialItems;
	// sa... for Debug
	Vector3	v3EulerAnglesGage;
	// Use this for initialization
	void Awake ()
	{
		Instance = this;
		v3EulerAnglesGage = new Vector3 (0f, 0f, 1f) * -5f;
	}

	void Start ()
	{	// Loading
		// Any config value other than 1 leaves background music off, and the fever music then
		// never starts either.
		if (Config.getInt (CONFIGIDX.SOUND_BGM) == 1) {
			bBGM = true;
		} else {
			bBGM = false;
		}
		gPTBuffer.GameResultInfo = null;
		// Initialize Combo
		ResetLast10Sec ();
		InitializeGameScore ();
		InitializeCombo ();
		InitializeTitle ();
		fSoundVolume = SOUND.Instance.GetVolume ();
		ResetScene ();
		SOUND.Instance.GameLoad ();
		// mission set
		if (gPTBuffer.GameStartInfo != null) {
			// note STEP nSET6
			iComboLimit = gPTBuffer.GameStartInfo.nSETVALUE6;
			Debug.Log("combo limit : "+iComboLimit+" ...");
			// Each known item code sets one flag, and unknown codes are ignored. This loop must
			// stay after ResetScene, which clears the item flags.
			for (int loop=0; loop < gPTBuffer.GameStartInfo.lEQUIPITEM.Count; loop++) {
				stINFO_EQUIPPLAYITEM item = gPTBuffer.GameStartInfo.lEQUIPITEM[loop];
				if (item.szCODE.Equals ("CID0005")) {
					Debug.Log("ITEM show HINT !");
					bITEM_ShowHint = true;
				} else if (item.szCODE.Equals ("CID0007")) {
					Debug.Log("ITEM 5 SEC !");
					bITEM_TimerExtend_5Sec = true;
				} else if (item.szCODE.Equals ("CID0006")) {
					Debug.Log("ITEM COMBO !");
					bITEM_ComboExt = true;
				} else if (item.szCODE.Equals ("CID0008")) {
					Debug.Log("ITEM FEVER !");
					bCreateSpecialItems = true;
				}
			}
		}
	}	

	void Update ()
	{
		// States ordered below PLAYING in the enum skip all per-frame logic, so nothing counts
		// down during the ready/go intro.
		if (GameStatus < GAME_STATUS.PLAYING)
			return;
		fSceneMainTick += Time.deltaTime;
		if (fSceneMainTick < fSceneMainFPS)
			return;
		// The timer counts down by the gathered step time. At zero it is clamped to a small
		// positive value and stopped, and OnDoneTimerEvent runs. The step then returns early, so
		// the rest of this step is skipped.
		if (bTimerCheck) {	// Timer update
			fTimerCount -= fSceneMainTick;
			if (fTimerCount <= 0f) {
				fTimerCount = 0.001f;
				bTimerCheck = false;
				ResetTimer ();
				OnDoneTimerEvent ();
				return;
			} else {
				Update_Timer ();
			}
		}
		// The gauge bubble turns once every three steps, about six times per second.
		iBubbleGageCount++;
		if (iBubbleGageCount > 2) {
			iBubbleGageCount = 0;
			usBubbleGage.transform.Rotate (v3EulerAnglesGage);
		}
		if (bCheckHint) {
			Update_Hint (fSceneMainTick);
		}
		if (bShowLast10Sec) {
			Update_Last10Sec ();
		}
		// gage
		fNonHitTimeCount += fSceneMainTick;
		if (fNonHitTimeCount > 1f) {
			fNonHitTimeCount = 0f;
			AddGage (-4);
		}
		// combo
		if ((iPauseEffectCount == 0)
			&& (fComboTickCount > 0)) {
			fComboTickCount -= fSceneMainTick;
			if (fComboTickCount <= 0){
				DisableCombo ();
				iComboLevel = 0;
				if (bFeverMode) {
					EnableFever (false);
				}
			}
		}
		// fever show
		if (bShowFeverMode) {
			Update_ShowFever (fSceneMainTick);
		}
		// next frame count
		fSceneMainTick = 0f;
	}

	/// <summary>
	/// Returns the scene and BlockScrollManager to READY, clears the hint, gauge, timer, combo,
	/// score, fever and bonus visuals, restarts the BGM, and schedules OnStartReady(0) 0.3 s later
	/// to begin the intro.
	/// </summary>
	public void ResetScene ()
	{
		GameStatus = GAME_STATUS.READY;
		BlockScrollManager.Instance.GameStatus = GAME_STATUS.READY;
		ResetLast10Sec ();
		SetBackgroundFade (false);
		ResetTimer ();
		if (bBGM) {
			SOUND.Instance.volume (SOUNDCH.BACKGROUND_MUSIC, fSoundVolume);
			SOUND.Instance.play (SOUNDCH.BACKGROUND_MUSIC, SOUNDIDX.NS_GAME_BGM, 0f, true);
		}
		// hint
		bITEM_ShowHint = false;
		bITEM_TimerExtend_5Sec = false;
		bITEM_ComboExt = false;
		// clock
		fPlayStartTime = 0f;
		fPlayTime = 0f;
		fPauseStartTime = 0f;
		fPauseTime = 0f;
		// Fresh lists are created, so any list obtained earlier from GetHitList or GetComboList
		// keeps the old round's data.
		listHitCount = new List<int>();
		listComboCount = new List<int>();
		EnableShowHintMark (false);
		ResetGage ();
		ResetTimer ();
		ResetHitTimeCheck ();
		// combo
		iPauseEffectCount = 0;
		fComboTickCount = -1f;
		iComboLevel = 0;
		// score
		SetGameScore (0);
		// fever mode
		ResetFever ();
		// last event
		ResetLastEvent ();
		// playing event
		AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartReady", 0, 0.3f);
	}

	/// <summary>
	/// Works in two phases. While no mark is shown, it waits out the delay and then asks
	/// BlockScrollManager for a hittable cell. Once a mark is shown, it blinks the mark instead.
	/// </summary>
	void Update_Hint (float deltaTime)
	{
		if (GameStatus != GAME_STATUS.PLAYING) {
			EnableShowHintMark (false);
			return;
		}
		// Item check
		if (bITEM_ShowHint) {
			// The item timer runs only inside this method, so it does not advance while hint
			// checking is off.
			fITEM_ShowHintTick -= deltaTime;
			if (fITEM_ShowHintTick <= 0f) {
				bITEM_ShowHint = false;
			}
		}
		// hint check
		if (!bShowHint) {
			fShowHintCount += deltaTime;
			if (bITEM_ShowHint) {
				if (fShowHintCount < 0.5f)
					return;
			} else {
				if (fShowHintCount < cfShowHintDelay)
					return;
			}
			// While blocks scroll or the power effect plays, no position is looked up. iMatrixPos stays
			// -1 and the check is retried.
			int iMatrixPos = -1;
			// If no hittable cell exists, a bubble block is created and the lookup is retried on a
			// later step.
			if (!BlockScrollManager.Instance.isUpdateScrollMove ()
				&& !GameEffectManager.Instance.isShowPowerMegaEffect ()) {
				iMatrixPos = BlockScrollManager.Instance.GetHitablePos ();
				// no value, make <HIT> block !
				if (iMatrixPos == -1) {
					BlockScrollManager.Instance.CreateBubbleSync ();
				}
			}
			SetShowHint (iMatrixPos);
			// SetShowHint(-1) calls EnableShowHintMark(false), which clears bCheckHint, so these
			// lines turn checking back on. Taking 0.1 off the count makes the retry come about two
			// steps later instead of waiting a full delay.
			if (iMatrixPos == -1) {	// again
				fShowHintCount -= 0.1f;
				bCheckHint = true;
				bShowHint = false;
			}
			return;
		}
		// The blink advances by a fixed 2 × fSceneMainFPS (about 0.111) per step, ignoring
		// deltaTime. Alpha falls from 1 to 0, rises back to 1, and the cycle repeats about every
		// 18 steps, roughly once a second.
		fShowHintTick += fSceneMainFPS * 2f;
		Color	color = usHintMark.color;
		if (fShowHintTick < 1f)
			color.a = 1f - fShowHintTick;
		else if (fShowHintTick < 2f)
			color.a = fShowHintTick - 1f;
		else {
			fShowHintTick = 0;
			color.a = 1f;
		}
		usHintMark.color = color;
	}

	/// <summary>
	/// Decodes the packed cell index with 7 per row. For example, 23 gives iHoriPos 3 and iVertPos
	/// 2, which are turned into local x/y for the mark. A voice cue plays when the mark is shown.
	/// </summary>
	void SetShowHint (int iMatrixPos)
	{	// iMatrixPos = (horz * <width> + <vert>);
		if (iMatrixPos < 0) {
			EnableShowHintMark (false);
		} else {
			int	iHoriPos = iMatrixPos / 7;
			int iVertPos = iMatrixPos % 7;
			Vector2	v2XY = BlockScrollManager.Instance.GetMatrixPositionXY (iHoriPos, iVertPos);
			Vector3	v3Pos = usHintMark.transform.localPosition;
			v3Pos.x = v2XY.x; v3Pos.y = v2XY.y;
			usHintMark.transform.localPosition = v3Pos;
			usHintMark.enabled = true;
			bShowHint = true;
			fShowHintTick = 0;
			SOUND.Instance.play (SOUNDCH.SYSTEM_VOICE, SOUNDIDX.VS_HINT, 0f, false);
		}
	}

	/// <summary>
	/// Turning the mark on only restarts the waiting phase, and only while PLAYING. Every other
	/// call stops hint checking and hides the mark.
	/// </summary>
	public void EnableShowHintMark (bool onOff)
	{
		if (GameStatus == GAME_STATUS.PLAYING
			&& onOff) {
			fShowHintCount = 0f;
			bCheckHint = true;
			bShowHint = false;
		} else {	// stop
			bCheckHint = false;
			bShowHint = false;
			usHintMark.enabled = false;
		}
	}

	/// <summary>
	/// Restarts the hint delay from zero and hides any shown mark, but only when hint checking is
	/// already active.
	/// </summary>
	public void AutoHintRefresh ()
	{
		if (bCheckHint) {
			EnableShowHintMark (false);
			EnableShowHintMark (true);
		}
	}

	/// <summary>
	/// Raises the back.
	/// </summary>
	public void OnBack ()
	{
		// A null GameStartInfo marks normal mode, the same test used for the result path in
		// OnCheckLastBonus.
		if (gPTBuffer.GameStartInfo == null) {		// Normal Mode
			gPTBuffer.SceneLogin ();
		} else {		// Mission Mode
			gPTBuffer.SceneMainHome ();
		}
	}

	/// <summary>
	/// Acts only while PLAYING. GameStatus takes whatever state ToggleGamePause returns, and the
	/// real-time stamp is kept for OnGameContinue.
	/// </summary>
	void OnPause()
	{
		if (GameStatus == GAME_STATUS.PLAYING) {
			GameStatus = BlockScrollManager.Instance.ToggleGamePause ();
			PANEL_GamePause.Instance.EnableWindow (true);
			fPauseStartTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// game continue with Pause Win (PANEL_GamePause.cs)
	/// </summary>
	public void OnGameContinue ()
	{
		// Adds the real time spent paused to fPauseTime, which OnStartTimeOver subtracts from the
		// play time. GameStatus is not changed here.
		fPauseTime += Time.realtimeSinceStartup - fPauseStartTime;
	}

	/// <summary>
	/// Zero hit counts are not recorded. For example, a combo level of 45 with a limit of 30 is
	/// stored as 30.
	/// </summary>
	public void AddHitCount (int hitCount)
	{
		if (hitCount == 0)
			return;
		listHitCount.Add (hitCount);
		int levelupCount = (iComboLevel > iComboLimit) ? iComboLimit : iComboLevel;
		listComboCount.Add (levelupCount);
	}

	public List<int> GetHitList ()
	{
		return listHitCount;
	}
	public List<int> GetComboList ()
	{
		return listComboCount;
	}

	/// <summary>
	/// Alpha is kept and only RGB changes: (100, 50, 0)/255 when on, white when off. Fever and the
	/// last-10-seconds effect both switch this, and each one restores white only if the other is
	/// inactive.
	/// </summary>
	void SetBackgroundFade (bool onOff)
	{
		Color color = usBackground.color;
		if (onOff) {	// dark
			color.r = 100f / 255f;
			color.g = 50f / 255f;
			color.b = 0f / 255f;
		} else {
			color.r = 255f / 255f;
			color.g = 255f / 255f;
			color.b = 255f / 255f;
		}
		usBackground.color = color;
	}

	/// <summary>
	/// Unity passes true on going to the background and false on return. Only the return calls
	/// OnPause, which opens the pause window if the round was playing.
	/// </summary>
	void OnApplicationPause (bool bPause)
	{	// bPause == true : go background !
		if (bPause) {
			return;
		}
		OnPause ();		// sa... interactive window !
	}

	///////////////////////////////////////////////////////////////////////////
	// Combo Area
	///////////////////////////////////////////////////////////////////////////
	public UISprite[]	ausComboInfo;	// [0] 'CMB'; [1*] '0'..'9'
	public	GameObject	pfCombo;
	UISprite[]			ausHitScore;
	public	UIPanel		upCombo;
	/// <summary>
	/// Fixed pool of floating hit-score digit sprites. A sprite counts as free while it is
	/// disabled.
	/// </summary>
	const int ciHitScoreMax = 50;
	const float	cfHitScoreWidth = 24f;
	const float	cfHitScoreHeight = 30f;
	float	fComboTickCount;
	int		iComboLevel;
	// Item (CID0006); combo delay time + 30%
	bool	bITEM_ComboExt;
	// for toggle pause
	int		iPauseEffectCount;
	/// <summary>
	/// Combo window restored when the bonus sequence brings back the saved combo level.
	/// </summary>
	const float	cfComboSaveDelay = 1f;	// sec
	/// <summary>
	/// Builds the pool as hidden children of upCombo from pfCombo. It must run before any
	/// Update_Score call.
	/// </summary>
	void InitializeCombo ()
	{
		DisableCombo ();
		ausHitScore = new UISprite[ciHitScoreMax];
		for (int loop=0; loop < ciHitScoreMax; loop++) {
			GameObject	go = NGUITools.AddChild (upCombo.gameObject, pfCombo);
			UISprite	usp = go.GetComponent<UISprite>();
			usp.enabled = false;
			ausHitScore[loop] = usp;
		}
	}

	/// <summary>
	/// Returns the first disabled sprite, or null when every one is in use.
	/// </summary>
	UISprite GetEmptyHitScoreSprite ()
	{
		for (int loop=0; loop < ciHitScoreMax; loop++) {
			if (ausHitScore[loop].enabled == false)
				return	ausHitScore[loop];
		}
		return	null;
	}

	/// <summary>
	/// Returns true as soon as count free sprites have been seen. A count of 0 returns true on the
	/// first pass.
	/// </summary>
	bool isEmptyHitScoreSprite (int count)
	{
		int	iCount = 0;
		for (int loop=0; loop < ciHitScoreMax; loop++) {
			if (ausHitScore[loop].enabled == false)
				iCount ++;
			if (iCount >= count)
				return true;
		}
		return	false;
	}

	/// <summary>
	/// Falls back to 0 when the sprite is not in the pool, which is the same value as the first
	/// slot.
	/// </summary>
	int GetIndexHitScoreSprite (UISprite usSpr)
	{
		for (int loop=0; loop < ciHitScoreMax; loop++) {
			if (ausHitScore[loop] == usSpr)
				return	loop;
		}
		return	0;
	}

	/// <summary>
	/// The digit sprites are hidden only when the label [0] is visible. This relies on the digits
	/// never showing without the label.
	/// </summary>
	void DisableCombo ()
	{
		if (ausComboInfo[0].enabled) {
			for (int loop=0; loop < 4; loop++) {
				ausComboInfo[loop].enabled = false;
			}
		}
	}

	/// <summary>
	/// Shows combos of 2 or more, clamped to 999, writing digits least significant first. For
	/// example, 127 puts 7 in [1], 2 in [2] and 1 in [3]. Each sprite gets a scale pop, with the
	/// duration lengthened per digit.
	/// </summary>
	void Update_Combo ()
	{
		int	iComboCount = iComboLevel;
		if (iComboCount < 2) {
			DisableCombo ();
			return;
		}
		if (iComboCount >= 1000)
			iComboCount = 999;
		if (!ausComboInfo[0].enabled)
			ausComboInfo[0].enabled = true;
		ausComboInfo[0].MakePixelPerfect ();
		AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[0].gameObject), 8, 1.3f);
		string	msComboCount = iComboCount.ToString ();
		if (msComboCount.Length == 1) {
			ausComboInfo[1].spriteName = ("num_combo_" + msComboCount[0]);
			ausComboInfo[1].MakePixelPerfect ();
			ausComboInfo[1].enabled = true;
			ausComboInfo[2].enabled = false;
			ausComboInfo[3].enabled = false;
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[1].gameObject), 8, 1.4f);
		} else if (msComboCount.Length == 2) {
			ausComboInfo[1].spriteName = ("num_combo_" + msComboCount[1]);
			ausComboInfo[1].MakePixelPerfect ();
			ausComboInfo[1].enabled = true;
			ausComboInfo[2].spriteName = ("num_combo_" + msComboCount[0]);
			ausComboInfo[2].MakePixelPerfect ();
			ausComboInfo[2].enabled = true;
			ausComboInfo[3].enabled = false;
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[1].gameObject), 8, 1.4f);
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[2].gameObject), 10, 1.4f);
		} else if (msComboCount.Length == 3) {
			ausComboInfo[1].spriteName = ("num_combo_" + msComboCount[2]);
			ausComboInfo[1].MakePixelPerfect ();
			ausComboInfo[1].enabled = true;
			ausComboInfo[2].spriteName = ("num_combo_" + msComboCount[1]);
			ausComboInfo[2].MakePixelPerfect ();
			ausComboInfo[2].enabled = true;
			ausComboInfo[3].spriteName = ("num_combo_" + msComboCount[0]);
			ausComboInfo[3].MakePixelPerfect ();
			ausComboInfo[3].enabled = true;
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[1].gameObject), 8, 1.4f);
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[2].gameObject), 10, 1.4f);
			AniTickMgr.Instance.UTIL_Scale ((ausComboInfo[3].gameObject), 12, 1.4f);
		}
	}

	/// <summary>
	/// Draws a floating number only if every digit can get a free sprite; otherwise nothing is
	/// drawn. The number is centred on x and raised by cfScoreHeight. For example, 300 at x=0
	/// starts at 0 - 36 + 12 = -24, so the digits sit at -24, 0 and 24.
	/// </summary>
	void Update_Score (float x, float y, int score)
	{
		if (score == 0)
			return;
		// position
		y += cfScoreHeight;
		string msScore = score.ToString ();
		if (isEmptyHitScoreSprite (msScore.Length) == false) {
			Debug.Log (" no empty hit score sprite ... ");
			return;
		}
		UISprite	uSprite = GetEmptyHitScoreSprite ();
		x -= (msScore.Length * cfHitScoreWidth / 2f);
		// bias
		x += 12f;
		for (int loop=0; loop < msScore.Length; loop ++) {
			uSprite = GetEmptyHitScoreSprite ();
			uSprite.spriteName = ("num_blockscore_" + msScore[loop]);
			uSprite.MakePixelPerfect ();
			Vector3	v3Pos = uSprite.transform.localPosition;
			v3Pos.x = x; v3Pos.y = y;
			uSprite.transform.localPosition = v3Pos;
			uSprite.enabled = true;
			// "zoom"
			long	ltAniObject = AniTickMgr.Instance.AddAniObject(uSprite.gameObject);
			AniTickMgr.Instance.SetAniScale (ltAniObject, 10, 2f);
			AniTickMgr.Instance.SetAniBlend (ltAniObject, uSprite, 30, 2f, 0.1f);
			AniTickMgr.Instance.SetSubFuncFlag (ltAniObject, (uint)BlendFuncFlagEX.FADE_OUT);
			AniTickMgr.Instance.EnableActiveMode (ltAniObject, true, (uint)AniObject_Active_Mode.SA_AM_MASK_AUTODEL);
			x += cfHitScoreWidth;
		}
	}

	void OnHitScoreOff (UISprite spr)
	{
		spr.enabled = false;
	}

	// NGUI message
	public void ShowHitScore (float x, float y, int hitCount)
	{
		// Plain base × hits with no combo factor. For example, 3 hits × 100 gives 300.
		int	score = hitCount * iScoreBase;
		Update_Score (x, y, score);
	}

	/// <summary>
	/// The parameter is not read. The combo continues while its window is still open; otherwise it
	/// restarts at 1. The window is the level band's length, plus 30% with the combo item, plus 1
	/// s. For example, level 12 with the item gives 0.9 × 1.3 + 1 = 2.17 s.
	/// </summary>
	public void CheckInHitForCombo (int iReadyHitOrder)
	{	// iReadyHitOrder : base 1
		// no using...
		if (fComboTickCount <= 0f) {
			iComboLevel = 1;
		} else {
			iComboLevel++;
		}
        float tickLength;
        if(iComboLevel < 10)
        {
            tickLength = 1.0f;
        }
        else if(iComboLevel < 20)
        {
            tickLength = 0.9f;
        }
        else if(iComboLevel < 30)
        {
            tickLength = 0.7f;
        }
        else if(iComboLevel < 40)
        {
            tickLength = 0.5f;
        }
        else
        {
            tickLength = 0.1f;
        }
		// Item
		if (bITEM_ComboExt) {
			tickLength += (tickLength * 0.3f);
		}
		fComboTickCount = tickLength + 1.0f;
		if (iComboLevel > 1) {
			Update_Combo ();
		} else {	// ready
			DisableCombo ();
		}
		// Levels 1 to 4 each play their own voice. Fever starts when the level reaches exactly 5
		// and is not already on, every later hit plays the level-6 voice, and any level below 5
		// turns fever off.
		switch (iComboLevel) {
		case 1 :	// DJ : good
			SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO1, 0f, false);
			break;
		case 2 :	// settle : great
			SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO2, 0f, false);
			break;
		case 3 :	// song : awesome
			SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO3, 0f, false);
			break;
		case 4 :	// bps : too high
			SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO4, 0f, false);
			break;
		}
		// Check fever mode
		if (iComboLevel >= 5) {
			if (bFeverFadeIn == false && iComboLevel == 5) {
				SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO5, 0f, false);
				SOUND.Instance.play (SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_V_FEVER, 0f, false);
				EnableFever (true);
			}
			if (iComboLevel > 5) {	// super !!!...
				SOUND.Instance.play (SOUNDCH.EFFECT_VOICE, SOUNDIDX.VS_COMBO6, 0f, false);
			}
		} else {
			EnableFever (false);
		}
	}

	public void ResetCombo ()
	{
		fComboTickCount = -1f;
		iComboLevel = 0;
		if (bFeverMode) {
			EnableFever (false);
		}
	}

	public int GetComboCount ()
	{
		return iComboLevel;
	}

	public float GetComboDelayPer ()
	{
		return 0f;
	}

	/// <summary>
	/// While the counter is above zero, Update freezes the combo countdown. Decrements stop at
	/// zero, so extra calls are harmless.
	/// </summary>
	public void IncPauseEffectCount ()
	{
		iPauseEffectCount ++;
	}

	public void DecPauseEffectCount ()
	{
		if (iPauseEffectCount > 0) {
			iPauseEffectCount --;
		}
	}

	///////////////////////////////////////////////////////////////////////////
	// Fever mode
	///////////////////////////////////////////////////////////////////////////
	public UISprite		usFeverFireUp, usFeverFireDown;
	public AudioSource	audioFeverBgm;
	bool	bFeverMode;
	bool	bShowFeverMode;
	float	fShowFeverTick;
	int		iFeverFireCount;
	int		iFeverFireFrameUp;
	int		iFeverFireFrameDown;
	float	fFeverFireAniStep;
	bool	bFeverFadeIn;
	/// <summary>
	/// Start positions of the two fire sprites, taken on first reset. Update_ShowFever offsets
	/// element 1 of each as the y coordinate.
	/// </summary>
	float[]	afFeverFireUp, afFeverFireDown;
	int		iStartFeverCount;
	float	fBGMFadeRate;
    string[] asFeverAni;
	/// <summary>
	/// The positions are captured only once because later resets can find the sprites slid out of
	/// place. Start frames are random in 0 to 2, since Range excludes the upper int bound. The
	/// volume is the config value over 1000; for example, 500 gives 0.5.
	/// </summary>
	void ResetFever ()
	{
		if (afFeverFireUp == null) {
			afFeverFireUp = LogicHelper.ConvertToFloatArray (usFeverFireUp.transform.localPosition);
		}
		if (afFeverFireDown == null) {
			afFeverFireDown = LogicHelper.ConvertToFloatArray (usFeverFireDown.transform.localPosition);
		}
		bFeverMode = false;
		bShowFeverMode = false;
		usFeverFireUp.enabled = false;
		usFeverFireDown.enabled = false;
		fShowFeverTick = 0f;
		iFeverFireCount = 0;
		iFeverFireFrameUp = UnityEngine.Random.Range (0, 3);
		iFeverFireFrameDown = UnityEngine.Random.Range (0, 3);
		// Fever BGM Stop
		if (audioFeverBgm.isPlaying) {
			audioFeverBgm.Stop ();
		}
		audioFeverBgm.volume = Config.getInt (CONFIGIDX.OPTION_VOLUME) / 1000f;
        asFeverAni = new String[3];
        asFeverAni[0] = "fever_f0"; asFeverAni[1] = "fever_f1";
        asFeverAni[2] = "fever_f2";
	}

	public void FeverSoundMute (bool bmute)
	{
		audioFeverBgm.mute = bmute;
	}

	/// <summary>
	/// Does nothing if the state is unchanged. Turning fever on starts the slide at 0, shows the
	/// fire, darkens the background, and starts the looping fever music if BGM is enabled.
	/// </summary>
	void EnableFever (bool onOff)
	{
		if (bFeverMode == onOff)
			return;
		bFeverFadeIn = onOff;
		if (bFeverFadeIn)
			fFeverFireAniStep = 0f;
		else fFeverFireAniStep = 100f;
		bFeverMode = onOff;
		if (onOff) {
			bShowFeverMode = onOff;
			usFeverFireUp.enabled = onOff;
			usFeverFireDown.enabled = onOff;
			SetBackgroundFade (true);
			if (audioFeverBgm.isPlaying == false && bBGM) {
				audioFeverBgm.loop = true;
				audioFeverBgm.volume = fSoundVolume;
				audioFeverBgm.Play ();
			}
		} else {
			// bShowFeverMode stays true so Update_ShowFever can slide the fire back out from step
			// 100. If fever music was playing during play, the main BGM is faded back in through
			// OnGameBGMFadeOn.
			iStartFeverCount = 0;
			if (audioFeverBgm.isPlaying) {
				if (GameStatus == GAME_STATUS.PLAYING) {
					fBGMFadeRate = 0f;
					AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnGameBGMFadeOn", null, 0f);
				}
				audioFeverBgm.Stop ();
			}
			if (bShowLast10Sec == false) {
				SetBackgroundFade (false);
			}
		}
	}

	/// <summary>
	/// Raises the main BGM by 0.04 per call, rescheduling itself every 0.04 s, so it reaches full
	/// volume in 25 calls, about 1 s. It stops as soon as fever fades in again.
	/// </summary>
	void OnGameBGMFadeOn ()
	{
		if (bFeverFadeIn)
			return;
		fBGMFadeRate += 0.04f;
		if (fBGMFadeRate > 1f)
			fBGMFadeRate = 1f;
		if (GameStatus == GAME_STATUS.PLAYING) {
			SOUND.Instance.volume (SOUNDCH.BACKGROUND_MUSIC, fSoundVolume * fBGMFadeRate);
		}
		if (fBGMFadeRate < 1f) {
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnGameBGMFadeOn", null, 0.04f);
		}
	}

	/// <summary>
	/// Moves the fire sprites 16 units per step. A slide from 0 to 100 takes 7 steps, because 6 ×
	/// 16 = 96 and the seventh step clamps. The upper sprite moves down and the lower one moves up.
	/// While fading in, the main BGM is scaled by (100 - step)/100, so it is silent at full fever.
	/// </summary>
	void Update_ShowFever (float deltaTime)
	{	// fever sprite out
		Vector3		v3Pos;
		if (bFeverFadeIn) {
			if (fFeverFireAniStep < 100f) {
				fFeverFireAniStep += 16f;
				if (fFeverFireAniStep > 100f)
					fFeverFireAniStep = 100f;
				v3Pos = usFeverFireUp.transform.localPosition;
				v3Pos.y = afFeverFireUp[1] - fFeverFireAniStep;
				usFeverFireUp.transform.localPosition = v3Pos;
				v3Pos = usFeverFireDown.transform.localPosition;
				v3Pos.y = afFeverFireDown[1] + fFeverFireAniStep;
				usFeverFireDown.transform.localPosition = v3Pos;
				if (GameStatus == GAME_STATUS.PLAYING) {
					SOUND.Instance.volume (SOUNDCH.BACKGROUND_MUSIC, fSoundVolume * ((100f - fFeverFireAniStep) / 100f));
				}
			}
		} else {	// Fadeout
			if (fFeverFireAniStep > 0f) {
				fFeverFireAniStep -= 16f;
				if (fFeverFireAniStep < 0f)
					fFeverFireAniStep = 0f;
				v3Pos = usFeverFireUp.transform.localPosition;
				v3Pos.y = afFeverFireUp[1] - fFeverFireAniStep;
				usFeverFireUp.transform.localPosition = v3Pos;
				v3Pos = usFeverFireDown.transform.localPosition;
				v3Pos.y = afFeverFireDown[1] + fFeverFireAniStep;
				usFeverFireDown.transform.localPosition = v3Pos;
			} else {
				bShowFeverMode = false;
				usFeverFireUp.enabled = false;
				usFeverFireDown.enabled = false;
				if (bShowLast10Sec == false) {
					SetBackgroundFade (false);
				}
			}
		}
		// animation
		fShowFeverTick += deltaTime;
		if (fShowFeverTick > 1f) {
			fShowFeverTick = 0f;
		}
		// Even counts advance the upper sprite's frame and odd counts advance the lower one, each
		// cycling 0, 1, 2 through asFeverAni.
		iFeverFireCount ++;
		if ((iFeverFireCount & 0x1) == 0) {
			if (iFeverFireFrameUp < 2) {
				iFeverFireFrameUp ++;
			} else {
				iFeverFireFrameUp = 0;
			}
			usFeverFireUp.spriteName = asFeverAni[iFeverFireFrameUp];
		} else {
			if (iFeverFireFrameDown < 2) {
				iFeverFireFrameDown ++;
			} else {
				iFeverFireFrameDown = 0;
			}
			usFeverFireDown.spriteName = asFeverAni[iFeverFireFrameDown];
		}
	}

	public bool isFeverMode ()
	{
		return	bFeverMode;
	}

	///////////////////////////////////////////////////////////////////////////
	// Gage Area
	///////////////////////////////////////////////////////////////////////////
	public UISprite	usGageBar;
	/// <summary>
	/// Gauge fill in percent, kept between 0 and 100 by SetGage and AddGage.
	/// </summary>
	int		iGagePer;
	float	fNonHitTimeCount;
	void ResetGage ()
	{
		SetGage (0);
	}
	/// <summary>
	/// The bar is 200 units wide at 100 percent. For example, 35 gives a width of 70, and 0 hides
	/// the bar without changing its scale.
	/// </summary>
	void UpdateGage (int per)
	{
		Vector3 v3Scale = usGageBar.transform.localScale;
		if (per == 0) {
			usGageBar.enabled = false;
            return;
		} else {
            v3Scale.x = 200f * (per / 100f);
		}
        usGageBar.transform.localScale = v3Scale;
        usGageBar.enabled = true;
	}
	/// <summary>
	/// A full gauge empties at once and adds a bubble block to the board.
	/// </summary>
	void OnFullGageEvent ()
	{	// '<HIT> Block' add to arrays
		SetGage (0);
		BlockScrollManager.Instance.CreateBubbleSync ();
	}
	/// <summary>
	/// Clamps the value and redraws the bar in any game state. Reaching 100 runs OnFullGageEvent,
	/// which calls back here with 0.
	/// </summary>
	public void SetGage (int iPer)
	{
		iGagePer = iPer;
		// error check
		if (iGagePer < 0) {
			iGagePer = 0;
		}
		if (iGagePer > 100) {
			iGagePer = 100;
		}
		UpdateGage (iGagePer);
		// count
		if (iGagePer == 100) {
			OnFullGageEvent ();
		}
	}
	/// <summary>
	/// Same clamping as SetGage, but only while PLAYING. For example, 98 + 5 is clamped to 100,
	/// which triggers the full-gauge event and resets the gauge to 0.
	/// </summary>
	public void AddGage (int addPer)
	{	// minus minus
		if (GameStatus != GAME_STATUS.PLAYING)
			return;
		iGagePer += addPer;
		// error check
		if (iGagePer < 0) {
			iGagePer = 0;
		}
		if (iGagePer > 100) {
			iGagePer = 100;
		}
		UpdateGage (iGagePer);
		// count
		if (iGagePer == 100) {
			OnFullGageEvent ();
		}
	}

	/// <summary>
	/// Restarts the one-second interval that Update uses to drain the gauge.
	/// </summary>
	public void ResetHitTimeCheck ()
	{
		fNonHitTimeCount = 0f;
	}

	///////////////////////////////////////////////////////////////////////////
	// Last 10 seconds time out effect (Background, Circle)
	///////////////////////////////////////////////////////////////////////////
	public UISprite	usLast10SecSymbol;
	bool	bShowLast10Sec;
	bool	bVectorLast10Sec;
	float	fLast10SecBlend;
	const float	cfLast10SecBlendMax = 1f;
	const float	cfLast10SecBlendMin = 0.2f;
	const float	cfLast10SecBlendStep = 0.06f;
	/// <summary>
	/// Hides the symbol without touching the background tint.
	/// </summary>
	void ResetLast10Sec ()
	{
		usLast10SecSymbol.enabled = false;
		bShowLast10Sec = false;
	}
	/// <summary>
	/// Turning on starts the pulse at minimum alpha, darkens the background and plays the hurry
	/// voice. Turning off restores the background only when fever is not active.
	/// </summary>
	void ShowLast10Sec (bool onOff)
	{
		usLast10SecSymbol.enabled = onOff;
		bShowLast10Sec = onOff;
		if (onOff) {
			bVectorLast10Sec = false;
			fLast10SecBlend = cfLast10SecBlendMin;
			Color color = usLast10SecSymbol.color;
			color.a = fLast10SecBlend;
			usLast10SecSymbol.color = color;
			SetBackgroundFade (true);
			SOUND.Instance.play (SOUNDCH.SYSTEM_VOICE, SOUNDIDX.VS_V_HURRY, 0f, false);
		} else {
			// no fever mode...
			if (bFeverMode == false)
				SetBackgroundFade (false);
		}
	}
	/// <summary>
	/// Alpha moves between 0.2 and 1 in steps of 0.06, taking about 14 steps each way. The hurry
	/// voice replays at each low point, about every 28 steps or roughly 1.6 s.
	/// </summary>
	void Update_Last10Sec ()
	{
		if (bVectorLast10Sec) {
			fLast10SecBlend -= cfLast10SecBlendStep;
			if (fLast10SecBlend < cfLast10SecBlendMin) {
				fLast10SecBlend = cfLast10SecBlendMin;
				bVectorLast10Sec = false;
				SOUND.Instance.play (SOUNDCH.SYSTEM_VOICE, SOUNDIDX.VS_V_HURRY, 0f, false);
			}
		} else {
			fLast10SecBlend += cfLast10SecBlendStep;
			if (fLast10SecBlend > cfLast10SecBlendMax) {
				fLast10SecBlend = cfLast10SecBlendMax;
				bVectorLast10Sec = true;
			}
		}
		Color color = usLast10SecSymbol.color;
		color.a = fLast10SecBlend;
		usLast10SecSymbol.color = color;
	}

	///////////////////////////////////////////////////////////////////////////
	// Finish Bonus check
	///////////////////////////////////////////////////////////////////////////
	public UISprite	usLastBoy;
	public UISprite	usLastTitle;
	/// <summary>
	/// Set when the bonus sequence starts so that the saved combo level is restored only once, on
	/// the first id 1 pass.
	/// </summary>
	bool	bUpdateSaveComboLevel;
	void ResetLastEvent ()
	{
		usLastBoy.enabled = false;
		usLastTitle.enabled = false;
	}
	/// <summary>
	/// Step machine driven by AniTickMgr callbacks. Id 0 checks for special blocks left after time
	/// over, ids 1 and 8 hit them one by one, and id 9 ends the round. Ids 0, 1 and 8 stop if the
	/// state has left RESULT.
	/// </summary>
	void OnCheckLastBonus (int id)
	{
		if (id == 0) {
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			int	ipos = BlockScrollManager.Instance.GetLastBonusSpecialBlockPos ();
			if (ipos != -1) {	// <BOMB> , <GAGE>
				// Converts every block to the Bonus face, then moves to id 1 after 2 s. With no
				// special block, the sequence goes straight to id 9.
				BlockScrollManager.Instance.AllMatrixBlockFaceNonSpecial ((int)UnitBlock.ITEM_IDEX.Bonus);
				usLastBoy.enabled = true;
				usLastTitle.enabled = true;
				SOUND.Instance.play (SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_V_LPANG, 0f, false);
				// only the first showing
				bUpdateSaveComboLevel = true;
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 1, 2f);
			} else {
				OnCheckLastBonus (9);
			}
		} else if (id == 1) {	// <Bomb>
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			// Waits in 0.5 s retries until scrolling and the power effect have finished before
			// touching the board.
			if (BlockScrollManager.Instance.isUpdateScrollMove ()) {
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 1, 0.5f);
			} else if (GameEffectManager.Instance.isShowPowerMegaEffect ()) {
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 1, 0.5f);
			} else {
				// Restores the combo level saved at time over, with a 1 s window.
				if (bUpdateSaveComboLevel) {
					bUpdateSaveComboLevel = false;
					fComboTickCount = cfComboSaveDelay;
					iComboLevel = iBackupComboLevel;
				}
				int ipos = BlockScrollManager.Instance.GetLastBonusSpecialBlockPos ();
				if (ipos != -1) {	// <BOMB> , <GAGE>
					// show Effect (vertical or horizontal)... - next step
					usLastBoy.enabled = true;
					usLastTitle.enabled = true;
					AniTickMgr.Instance.UTIL_Scale (usLastTitle.gameObject, 6, 2f);
					// Hits one remaining special block and repeats id 1 after 0.8 s. Once none
					// remain, it moves to id 8.
					BlockScrollManager.Instance.SpecialHitProcess (ipos, 0);	// always 0 (Bomb, 종)
					AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 1, 0.8f);
				} else {
					AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 8, 0.8f);
				}
			}
		} else if (id == 8) {	// <Gage>
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			if (BlockScrollManager.Instance.isUpdateScrollMove ()) {
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 8, 0.5f);
			} else if (GameEffectManager.Instance.isShowPowerMegaEffect ()) {
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 8, 0.5f);
			} else {
				int ipos = BlockScrollManager.Instance.GetLastBonusSpecialBlockPos ();
				// Id 8 repeats the same check. If a block appears, it hits it and goes back to id
				// 1; otherwise it finishes with id 9 after 1 s.
				if (ipos != -1) {	// <BOMB> , <GAGE>
					// show Effect (all)... - next step
					usLastBoy.enabled = true;
					usLastTitle.enabled = true;
					AniTickMgr.Instance.UTIL_Scale (usLastTitle.gameObject, 6, 2f);
					BlockScrollManager.Instance.SpecialHitProcess (ipos, 0);
					AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 1, 0.8f);
				} else {
					AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnCheckLastBonus", 9, 1f);
				}
			}
		} else if (id == 9) {
			usLastBoy.enabled = false;
			usLastTitle.enabled = false;
			// Normal mode opens the score panel. Mission mode sends the score with play and pause
			// times truncated to whole seconds.
			if (gPTBuffer.GameStartInfo == null) {		// Normal Mode
				PANEL_GameResultScore.Instance.EnableWindow (true);
			} else {		// Mission Mode
				GameSocketProcess.Instance.PP_GameResultReq (GetGameScore (),
															(int)fPlayTime, (int)fPauseTime);
			}
		}
	}

	///////////////////////////////////////////////////////////////////////////
	// Score Area
	///////////////////////////////////////////////////////////////////////////
	public	GameObject	pfScoreItem;
	public	UIPanel		upScore;
	UISprite[]	ausScore;
	/// <summary>
	/// At most 12 characters of the formatted score are drawn, starting from the right.
	/// </summary>
	const int	iScoreMax = 12;
	const float	cfScorePosX = 260f;	// right-align
	const float	cfScorePosY = 345f;
	const float	cfScoreWidth = 28f;
	const float	cfScoreHeight = 40f;
	// Mission
	int		iScoreBase = 100;
		// nSETVALUE1 (score) = 10 -- 100*10 = 1000;
	int		iScorePer = 10;
		// nSETVALUE2 (per) = 10;
	int		iGameScore;
	void InitializeGameScore ()
	{
		ausScore = new UISprite[iScoreMax];
		for (int loop=0; loop < iScoreMax; loop++) {
			GameObject	go = NGUITools.AddChild (upScore.gameObject, pfScoreItem);
			UISprite	usp = go.GetComponent<UISprite>();
			usp.enabled = false;
			ausScore[loop] = usp;
		}
		// Mission values are divided by 10 using integer division. For example, nSETVALUE1 = 1000
		// gives a base of 100, and nSETVALUE2 = 100 gives 10 percent.
		if (gPTBuffer.GameStartInfo != null) {	// mission
			iScoreBase = gPTBuffer.GameStartInfo.nSETVALUE1 / 10;
			iScorePer = gPTBuffer.GameStartInfo.nSETVALUE2 / 10;
			Debug.Log ("iScoreBase="+iScoreBase);
			Debug.Log ("iScorePer="+iScorePer);
		}
	}

	void ResetGameScore ()
	{
		for (int loop=0; loop < iScoreMax; loop++) {
			ausScore[loop].enabled = false;
		}
	}

	/// <summary>
	/// Draws the formatted score right-aligned at x=260. loop walks the sprites from the right, and
	/// jloop walks the characters from the end of the string.
	/// </summary>
	void Update_GameScore ()
	{
		ResetGameScore ();
		string	msScore = gPTBuffer.GetMoneyString (iGameScore);
		int	loop = 0;
		int	jloop = msScore.Length - 1;
		float	fPosX = cfScorePosX;
		float	fPosY = cfScorePosY;
		float	fWidth = cfScoreWidth;
		for (int iloop=0; iloop < msScore.Length; iloop++) {
			// Separators use the bare "score_" sprite and a narrower width. For example, "1,234"
			// puts 4 at 260, 3 at 232 and 2 at 204, then the comma at 176 + 8 = 184, and 1 at
			// about 165.3.
			if (msScore[jloop] == '.' || msScore[jloop] == ',') {
				fPosX += 9.6f - 1.6f;
				ausScore[loop].spriteName = ("score_");
				fWidth = 14f + 4.666666f;
			} else {
				ausScore[loop].spriteName = ("score_" + (msScore[jloop] - '0'));
				fWidth = cfScoreWidth;
			}
			ausScore[loop].MakePixelPerfect ();
			ausScore[loop].enabled = true;
			Vector3 v3Loc = ausScore[loop].transform.localPosition;
			v3Loc.x = fPosX;
			v3Loc.y = fPosY;
			ausScore[loop].transform.localPosition = v3Loc;
			fPosX -= fWidth;
			jloop--;
			loop ++;
			if (loop >= iScoreMax)
				break;
		}
	}

	public void SetGameScore (int score)
	{
		iGameScore = score;
		Update_GameScore ();
	}

	public int GetGameScore ()
	{
		return iGameScore;
	}

	/// <summary>
	/// Adds the base points without a combo. With a combo, it adds base × capped level plus
	/// iScorePer percent of that, truncated. For example, base 100, level 3 and 10 percent give 300
	/// + 30 = 330.
	/// </summary>
	public int AddGameScore ()
	{	// 1개 = 100 * (comboCount * (per / 100));
		if (iComboLevel == 0) {
			iGameScore += iScoreBase;
		} else {
			int levelupCount = (iComboLevel > iComboLimit) ? iComboLimit : iComboLevel;
			int	added = (iScoreBase * levelupCount);
			iGameScore += added + ((int)(added * (iScorePer / 100f)));
		}
		Update_GameScore ();
		return iGameScore;
	}

	/// <summary>
	/// Same per-unit value times hitCount, with the percent truncated before multiplying. For
	/// example, level 3 with 4 hits gives 330 × 4 = 1320.
	/// </summary>
	public int AddGameScore (int hitCount)
	{	// hitCount * (100 * (comboCount * (per / 100)));
		if (iComboLevel == 0) {
			iGameScore += (iScoreBase * hitCount);
		} else {
			int levelupCount = (iComboLevel > iComboLimit) ? iComboLimit : iComboLevel;
			int added = (iScoreBase * levelupCount);
			iGameScore += (added + ((int)((added * (iScorePer / 100f))))) * hitCount;
		}
		Update_GameScore ();
		return iGameScore;
	}

	///////////////////////////////////////////////////////////////////////////
	// Timer Area
	///////////////////////////////////////////////////////////////////////////
	public	UISprite	usTimerBar;	// length 560
	/// <summary>
	/// Tens and ones digits of the remaining seconds.
	/// </summary>
	public	UISprite	usTimerMin;
	public	UISprite	usTimerSec;
	bool	bTimerCheck;
	float	fTimerCount;
	int		iTimerSecCount;
	/// <summary>
	/// Round length in seconds. The bar is 560 units wide at the full 60 s.
	/// </summary>
	const float	cfTimerCheck = 60f;
	// ITEM
	bool	bITEM_TimerExtend_5Sec;
	// backup...
	int		iComboLimit = 30;
	/// <summary>
	/// Combo level saved when time runs out without an extension, and restored in OnCheckLastBonus
	/// id 1.
	/// </summary>
	int		iBackupComboLevel;

	void ResetTimer ()
	{
		bTimerCheck = false;
		usTimerBar.enabled = false;
		usTimerMin.enabled = false;
		usTimerSec.enabled = false;
		// Clearing iTimerSecCount forces Update_Timer to redraw on the next change of second.
		iTimerSecCount = 0;
	}

	/// <summary>
	/// Redraws only when the whole second changes. For example, 37.4 s left gives digits 3 and 7
	/// and a bar width of 560 × 0.623, about 349. Reaching 10 starts the last-10-seconds effect
	/// once. The tens digit hides below 10, and at 0 nothing is redrawn.
	/// </summary>
	void Update_Timer ()
	{
		float	per = fTimerCount / cfTimerCheck;
		int		iSec = (int)(cfTimerCheck * per);
		if (iTimerSecCount != iSec) {
			iTimerSecCount = iSec;
			if (iTimerSecCount == 10) {	// last timer
				ShowLast10Sec (true);
			}
			if (iSec > 0) {
				if (iSec / 10 > 0) {
					usTimerMin.spriteName = "timeNumber_" + (iSec / 10);
					usTimerMin.enabled = true;
				} else {
					usTimerMin.enabled = false;
				}
				usTimerSec.spriteName = "timeNumber_" + (iSec % 10);
				usTimerSec.enabled = true;
				Vector3 v3Scale = usTimerBar.transform.localScale;
				v3Scale.x = 560f * per;
				usTimerBar.transform.localScale = v3Scale;
			}
		}
	}

	/// <summary>
	/// Always ends the last-10-seconds effect. The extension item gives one extra 6-second run,
	/// clearing its flag and playing a bonus voice. Otherwise the combo level is saved and the
	/// time-over sequence begins.
	/// </summary>
	void OnDoneTimerEvent ()
	{
		ShowLast10Sec (false);
		if (bITEM_TimerExtend_5Sec) {	// Only once...
			bITEM_TimerExtend_5Sec = false;
			fTimerCount = 6f;
			bTimerCheck = true;
			usTimerBar.enabled = true;
			SOUND.Instance.play (SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_V_LBONUS, 0f, false);
			Update_Timer ();
		} else {
			iBackupComboLevel = iComboLevel;
			OnStartTimeOver (0);
		}
	}

	/// <summary>
	/// Turning the timer on refills it to 60 s and draws it at once. Turning it off hides it.
	/// </summary>
	public void EnableTimerBar (bool onOff)
	{
		if (onOff) {
			fTimerCount = cfTimerCheck;
			bTimerCheck = true;
			usTimerBar.enabled = true;
			Update_Timer ();
		} else {
			ResetTimer ();
		}
	}

	///////////////////////////////////////////////////////////////////////////
	// Game title Area
	///////////////////////////////////////////////////////////////////////////
	public UISprite usTReady;
	public UISprite	usTGo;
	public UISprite	usTTimeOver;
	void InitializeTitle ()
	{
		usTReady.enabled = false;
		usTGo.enabled = false;
		usTTimeOver.enabled = false;
	}
	/// <summary>
	/// Step 0 shows "Ready" at the centre, fades it in, plays its animation clip and any one-time
	/// special items, then calls step 1 after 0.8 s. Step 1 fades it out, schedules step 2 to hide
	/// it after 0.5 s, and starts OnStartGo 0.1 s later, so the two overlap.
	/// </summary>
	void OnStartReady (int step)
	{
		if (step == 0) {
			Vector3 v3Location = usTReady.transform.localPosition;
			// starting location
			v3Location.x = 0f; v3Location.y = 0f;
			usTReady.transform.localPosition = v3Location;
			usTReady.MakePixelPerfect ();
			Color	color = usTReady.color;
			color.a = 1f;
			usTReady.color = color;
			usTReady.enabled = true;
			SOUND.Instance.play (SOUNDCH.SYSTEM_VOICE, SOUNDIDX.VS_V_GO, 0f, false);
			AniTickMgr.Instance.UTIL_Blend (usTReady.gameObject, usTReady, 10, 0.01f, 1f);
			usTReady.transform.animation.Play ("GameReady");
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartReady", 1, 0.8f);
			// <add Items>
			if (bCreateSpecialItems) {
				bCreateSpecialItems = false;
				BlockScrollManager.Instance.CreateSpecialItems ();
			}
			// </add Items>
		} else if (step == 1) {
			AniTickMgr.Instance.UTIL_Blend (usTReady.gameObject, usTReady, 10, 1f, 0.01f);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartReady", 2, 0.5f);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartGo", 0, 0.1f);
		} else if (step == 2) {
			usTReady.enabled = false;
		}
	}
	/// <summary>
	/// "Go" moves up 300 and fades in, then fades out after 0.7 s. Step 2, 0.3 s later, starts
	/// play, about 2.2 s after ResetScene. It sets PLAYING in both managers, starts the timer and
	/// stamps the play start.
	/// </summary>
	void OnStartGo (int step)
	{
		if (step == 0) {
			Vector3 v3Location = usTGo.transform.localPosition;
			// starting location
			v3Location.x = 0f; v3Location.y = 0f;
			usTGo.transform.localPosition = v3Location;
			usTGo.MakePixelPerfect ();
			Color	color = usTGo.color;
			color.a = 1f;
			usTGo.color = color;
			usTGo.enabled = true;
			long	ltAniObject = AniTickMgr.Instance.AddAniObject (usTGo.gameObject);
			AniTickMgr.Instance.SetAniMove (ltAniObject, 12, 0f, 300f, 0);
			AniTickMgr.Instance.SetAniBlend (ltAniObject, usTGo, 12, 0.1f, 1f);
			AniTickMgr.Instance.EnableActiveMode (ltAniObject, true, (uint)AniObject_Active_Mode.SA_AM_MASK_AUTODEL);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartGo", 1, 0.7f);
		} else if (step == 1) {
			long	ltAniObject = AniTickMgr.Instance.AddAniObject (usTGo.gameObject);
			AniTickMgr.Instance.SetAniBlend (ltAniObject, usTGo, 12, 1f, 0.01f);
			AniTickMgr.Instance.EnableActiveMode (ltAniObject, true, (uint)AniObject_Active_Mode.SA_AM_MASK_AUTODEL);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartGo", 2, 0.3f);
		} else if (step == 2) {
			usTGo.enabled = false;
			GameStatus = GAME_STATUS.PLAYING;
			BlockScrollManager.Instance.GameStatus = GAME_STATUS.PLAYING;
			EnableTimerBar (true);		// Start Timer...
			fPlayStartTime = Time.realtimeSinceStartup;
		}
	}
	// time over effect...
	void OnStartTimeOver (int step)
	{
		if (step == 0) {
			GameStatus = GAME_STATUS.RESULT;
			BlockScrollManager.Instance.GameStatus = GAME_STATUS.RESULT;
			ubGamePause.gameObject.SetActive (false);
			if (BlockScrollManager.Instance.isUpdateScrollMove ()) {
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartTimeOver", 0, 0.1f);
			} else {
				SOUND.Instance.stop (SOUNDCH.BACKGROUND_MUSIC);
				SOUND.Instance.play (SOUNDCH.SYSTEM_VOICE, SOUNDIDX.VS_V_TIMEOV, 0f, false);
				AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartTimeOver", 1, 0.5f);
			}
		} else if (step == 1) {	// convert Special all
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			// Every block gets the HIT face before the "time over" title appears.
			BlockScrollManager.Instance.AllMatrixBlockFaceNonSpecial ((int)UnitBlock.ITEM_IDEX.HIT);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartTimeOver", 10, 0.5f);
		} else if (step == 10) {
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			// show
			Vector3 v3Location = usTTimeOver.transform.localPosition;
			// starting location
			v3Location.x = 0f; v3Location.y = 0f;
			usTTimeOver.transform.localPosition = v3Location;
			usTTimeOver.MakePixelPerfect ();
			Color	color = usTTimeOver.color;
			color.a = 1f;
			usTTimeOver.color = color;
			usLastBoy.enabled = true;
			usTTimeOver.enabled = true;
			SOUND.Instance.play (SOUNDCH.EFFECT2_VOICE, SOUNDIDX.VS_V_TIMEVOICE, 0f, false);
			AniTickMgr.Instance.UTIL_Blend (usTTimeOver.gameObject, usTTimeOver, 12, 0.01f, 1f);
			usTTimeOver.transform.animation.Play ("GameTimeOver");
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartTimeOver", 12, 1.4f);
			// For example, a start at 100 s, 8 s paused and now 170 s gives 170 - 100 - 8 = 62 s
			// of play.
			fPlayTime = Time.realtimeSinceStartup - fPlayStartTime - fPauseTime;
		} else if (step == 12) {
			if (GameStatus != GAME_STATUS.RESULT)
				return;
			AniTickMgr.Instance.UTIL_Blend (usTTimeOver.gameObject, usTTimeOver, 20, 1f, 0.01f);
			AniTickMgr.Instance.UTIL_TimeCallBack (gameObject, "OnStartTimeOver", 19, 0.5f);
		} else if (step == 19) {
			usTTimeOver.enabled = false;
			// The time-over title is hidden before the bonus check begins.
			OnCheckLastBonus (0);
		}
	}
}
