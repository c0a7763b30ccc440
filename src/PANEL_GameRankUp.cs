/*
 * Shows a rank-up popup after a game when the score earns a better position in the rank list than
 * the player's current entry. EnableWindow(true) compares the score against the list to find the
 * new rank. It then fills in the player's avatar, nickname and rank digits, looks up the two
 * entries that now sit just below, and plays the entry animations. After 0.7 s a timed callback
 * enables the OK button and starts the idle animation in Update. Without game result info, guest
 * and "friend" placeholder entries replace rank list data.
 */
using UnityEngine;

public class PANEL_GameRankUp : MonoBehaviour {

	public static PANEL_GameRankUp Instance;

	public GameObject pfNum;

	public UIPanel upRoot;

	public UITexture utUpPhoto;
	public UILabel ulUpID;

	public UIPanel upAniRoot;

	public UIButton ubOK;
	public UILabel ulBtnOk;
	

	public UISprite[]   ausUpRank;

	public UIPanel	    upUserAniRoot;
	public UITexture[] utUserPhoto;
	public UILabel[] 	ulUserID;
	public UISprite[]   ausUserRank;

	public UISprite usRankUpTitle;
	public UISprite[] ausPattern;
	public UISprite usAniChar;
	
	/// <summary>
	/// Rank number printed on the next neighbour row: the new rank plus one, then incremented after
	/// the first row is filled.
	/// </summary>
	private int nextStartRank = 0;
	/// <summary>
	/// Gates Update; stays false until OnRankButtonEnable runs.
	/// </summary>
	private bool bPatternAni = false;
	/// <summary>
	/// Update only steps the animation after about 0.033 s of accumulated time, so the motion speed
	/// holds at roughly 30 steps per second whatever the frame rate.
	/// </summary>
	private const float cfFrameFPS = 1.0f/30f;
	private float fFrameTick = 0f;
	/// <summary>
	/// Per-pattern-sprite target alpha that the fade in Update moves toward.
	/// </summary>
	private float[] afPatternBlend;

	/// <summary>
	/// Resting position of the character sprite, captured at startup; the bob target is this plus
	/// the offset.
	/// </summary>
	private float fAniCharX;
	private float fAniCharY;

	private float fAniCharOffsetX;
	private float fAniCharOffsetY;


	void Awake () 
	{
		Instance = this;
	}
	
	void Start () 
	{
		SetUIText();
		InitializePrefabs();
		EnableWindow(false);
	}
	
	void SetUIText()
	{
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM)
		{
			usRankUpTitle.spriteName = "text_rankup_V";
		}

		ulBtnOk.text =		LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK );
	}
	
	void InitializePrefabs () 
	{
		afPatternBlend = new float[ausPattern.Length];
		for (int i = 0; i < ausPattern.Length; ++i)
		{
			// Random.Range(0, 1000) gives 0..999, so targets are 0..0.999; anything above 0.7
			// snaps to 1, making about 30% of targets fully opaque.
			afPatternBlend[i] = Random.Range(0, 1000) / 1000f;
			if (afPatternBlend[i] > 0.7f)
			{
				afPatternBlend[i] = 1f;
			}
		}

		// Integer range 0..39 minus 20 gives an offset of -20..19.
		fAniCharOffsetX = Random.Range(0, 40) - 20f;
		fAniCharOffsetY = Random.Range(0, 40) - 20f;
		
		fAniCharX = usAniChar.transform.localPosition.x;
		fAniCharY = usAniChar.transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (bPatternAni == false)
		{
			return;
		}
		
		fFrameTick += Time.deltaTime;
		if (fFrameTick < cfFrameFPS)
		{
			return;
		}
		fFrameTick = 0f;
		
		// Moves 0.5 units per step toward the target y and clamps so it never overshoots; for
		// example, rest 100 with offset 10 needs 20 steps (about 0.67 s), after which a new offset
		// of -15..14 is picked.
		Vector3 newPos = usAniChar.transform.localPosition;
		float fY = fAniCharY + fAniCharOffsetY;
		if (newPos.y < fY)
		{
			newPos.y += 0.5f;
			if (newPos.y > fY)
			{
				newPos.y = fY;
			}
		}
		else if (newPos.y > fY)
		{
			newPos.y -= 0.5f;
			if (newPos.y < fY)
			{
				newPos.y = fY;
			}
		}
		if (newPos.y == fY)
		{
			fAniCharOffsetY = Random.Range(0, 30) - 15f;
		}
		usAniChar.transform.localPosition = newPos;


		Color newColor;
		for (int i = 0; i < ausPattern.Length; ++i)
		{
			newColor = ausPattern[i].color;
			// Alpha moves 0.08 per step toward its target; once it reaches or passes it, a new
			// random target is drawn, giving an endless flicker.
			if (newColor.a < afPatternBlend[i])
			{
				newColor.a += 0.08f;
				if (newColor.a >= afPatternBlend[i])
				{
					afPatternBlend[i] = Random.Range(0, 1000) / 1000f;
					if (afPatternBlend[i] > 0.7f)
					{
						afPatternBlend[i] = 1f;
					}
				}
			}
			else
			{
				newColor.a -= 0.08f;
				if (newColor.a <= afPatternBlend[i])
				{
					afPatternBlend[i] = Random.Range(0, 1000) / 1000f;
					if (afPatternBlend[i] > 0.7f)
					{
						afPatternBlend[i] = 1f;
					}
				}
			}
			ausPattern[i].color = newColor;
		}
	}
	
	/// <summary>
	/// Returns false and leaves the panel as it was when either rank lookup fails or the score does
	/// not beat the player's rank; otherwise returns onOff.
	/// </summary>
	public bool EnableWindow (bool onOff)
	{
		stINFO_RANKINFO stPrevRank = null;
		stINFO_RANKINFO stNextRank = null;
		if (onOff == true)
		{
			stINFO_RANKINFO stMyRank = CheckMyRankInfo();
			stINFO_RANKINFO stUpcheck;
			if (gPTBuffer.GameResultInfo != null)
			{
				stUpcheck = CheckScoreRankInfo(gPTBuffer.GameResultInfo.nGAMESCORE);
			}
			else
			{
				stUpcheck = CheckScoreRankInfo(SceneMain.Instance.GetGameScore());
			}

			if (stMyRank == null || stUpcheck == null)
				return false;
	
			// A lower nRANK is better, so the popup only proceeds on a strict improvement.
			if (stUpcheck.nRANK < stMyRank.nRANK) 
			{
				ulUpID.text = stMyRank.szNICK;
				// One digit uses a single sprite nudged 20 right; two digits are split, so rank 12
				// shows "num_rankup_1" and "num_rankup_2".
				if (stUpcheck.nRANK < 10)
				{
					ausUpRank[0].spriteName = "num_rankup_" + stUpcheck.nRANK.ToString();
					ausUpRank[0].enabled = true;
					Vector3 newPos = ausUpRank[0].transform.localPosition;
					newPos.x += 20f;
					ausUpRank[0].transform.localPosition = newPos;
					ausUpRank[1].enabled = false;
				}
				else
				{
					ausUpRank[0].spriteName = "num_rankup_" + (stUpcheck.nRANK / 10).ToString();
					ausUpRank[0].enabled = true;
					ausUpRank[1].spriteName = "num_rankup_" + (stUpcheck.nRANK % 10).ToString();
					ausUpRank[1].enabled = true;
				}
				AvtDownloader.Instance.reqAvatar(false, (stMyRank.szPHOTO.Length > 0 )?true:false, false, stMyRank.szPHOTO, null, utUpPhoto, 150, 150, false, false, stMyRank.nSEX);
				
				// Neighbours are the entry at the new rank and the one after it, skipping the
				// player's own old entry; with new rank 3 and old rank 4, prev is rank 3 and next
				// skips 4 to rank 5.
				int iCheckRank = stUpcheck.nRANK;
				nextStartRank = iCheckRank + 1;
				stPrevRank = CheckRankingRankInfo(iCheckRank);
				if (stPrevRank != null && stPrevRank.nRANK == stMyRank.nRANK)
				{
					iCheckRank++;
					stPrevRank = CheckRankingRankInfo(iCheckRank);
				}
				
				iCheckRank++;
				stNextRank = CheckRankingRankInfo(iCheckRank);
				if (stNextRank != null && stNextRank.nRANK == stMyRank.nRANK)
				{
					iCheckRank++;
					stNextRank = CheckRankingRankInfo(iCheckRank);
				}				
			}
			else
			{
				return false;
			}
			
			// Pushes the top layer and this panel toward the camera so the popup draws in front.
			LogicHelper.SetZtoLocalPosition(PANEL_LayerTop.Instance.transform, -10);
			LogicHelper.SetZtoLocalPosition(transform, -5);
	 		SOUND.Instance.play( (int) USE_CHANNEL.EFFECT , SOUNDIDX.VS_RANKUP );
		}
		else
		{
			LogicHelper.SetZtoLocalPosition(transform, 10);
		}

		gameObject.SetActive(onOff);
		if (onOff == true)
		{
			// OK stays disabled until the 0.7 s callback, so the popup cannot be dismissed before
			// its animation starts.
			ubOK.enabled = false;
			if (stPrevRank != null)
			{
				AvtDownloader.Instance.reqAvatar(false, (stPrevRank.szPHOTO.Length > 0 )?true:false, false, stPrevRank.szPHOTO, null, utUserPhoto[0], 120, 120, false, false, stPrevRank.nSEX);
				ulUserID[0].text = stPrevRank.szNICK;
				// Shows nextStartRank rather than the entry's own nRANK, because these players
				// move down one place; with new rank 3 the rows read 4 and 5.
				if (nextStartRank < 10)
				{
					ausUserRank[0].spriteName = "num_result_" + nextStartRank.ToString();
					ausUserRank[0].enabled = true;
					ausUserRank[1].enabled = false;
				}
				else
				{
					ausUserRank[0].spriteName = "num_result_" + (nextStartRank/10).ToString();
					ausUserRank[0].enabled = true;
					ausUserRank[1].spriteName = "num_result_" + (nextStartRank%10).ToString();
					ausUserRank[1].enabled = true;
				}
				nextStartRank++;
			}
			if (stNextRank != null)
			{
				AvtDownloader.Instance.reqAvatar(false, (stNextRank.szPHOTO.Length > 0 )?true:false, false, stNextRank.szPHOTO, null, utUserPhoto[1], 120, 120, false, false, stNextRank.nSEX);
				ulUserID[1].text = stNextRank.szNICK;
				if (nextStartRank < 10)
				{
					ausUserRank[2].spriteName = "num_result_" + nextStartRank.ToString();
					ausUserRank[2].enabled = true;
					ausUserRank[3].enabled = false;
				}
				else
				{
					ausUserRank[2].spriteName = "num_result_" + (nextStartRank/10).ToString();
					ausUserRank[2].enabled = true;
					ausUserRank[3].spriteName = "num_result_" + (nextStartRank%10).ToString();
					ausUserRank[3].enabled = true;
				}
			}
			AniTickMgr.Instance.UTIL_TimeCallBack(gameObject, "OnRankButtonEnable", null, 0.7f);
			// "RankInfo_2" is used both when both rows are filled and when only the next row is.
			if (stPrevRank == null && stNextRank == null)
			{
				upUserAniRoot.transform.animation.Play("RankInfo_0");
			}
			else if (stPrevRank != null && stNextRank == null)
			{
				upUserAniRoot.transform.animation.Play("RankInfo_1");
			}
			else
			{
				upUserAniRoot.transform.animation.Play("RankInfo_2");
			}
			upAniRoot.animation.Play("PanelRankUP");
		}

		return onOff;
	}
	
	/// <summary>
	/// Called by name through AniTickMgr's timed callback.
	/// </summary>
	private void OnRankButtonEnable ()
	{
		ubOK.enabled = true;
		bPatternAni = true;
	}
	
	/// <summary>
	/// With no game result info this returns a guest at rank 3; otherwise it does a linear search
	/// by login ID and returns null if the ID is absent.
	/// </summary>
	private stINFO_RANKINFO CheckMyRankInfo()
	{
		if (gPTBuffer.GameResultInfo == null)
		{
			stINFO_RANKINFO tmp = new stINFO_RANKINFO();
			tmp.szID = "guest";
			tmp.szNICK = "guest";
			tmp.nSEX = 1;
			tmp.szPHOTO = string.Empty;
			tmp.nPOINT_H = 0;
			tmp.nPOINT_L = 0;
			tmp.nRANK = 3;
			return tmp;
		}
		
		for (int i = 0; i < gPTBuffer.INFO_CONNECT.lRANKLIST.Count; ++i)
		{
			stINFO_RANKINFO stInfo = gPTBuffer.INFO_CONNECT.lRANKLIST[i];
			if (stInfo.szID.Equals(gPTBuffer.szLoginID))
			{			
				return stInfo;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first entry in list order whose combined points are below the score; the player
	/// takes that entry's rank. A guest gets rank 1.
	/// </summary>
	private stINFO_RANKINFO CheckScoreRankInfo(long score)
	{
		if (gPTBuffer.GameResultInfo == null)
		{
			stINFO_RANKINFO tmp = new stINFO_RANKINFO();
			tmp.szID = "guest";
			tmp.szNICK = "guest";
			tmp.nSEX = 1;
			tmp.szPHOTO = string.Empty;
			tmp.nPOINT_H = 0;
			tmp.nPOINT_L = 0;
			tmp.nRANK = 1;
			return tmp;
		}
		
		for (int i = 0; i < gPTBuffer.INFO_CONNECT.lRANKLIST.Count; ++i)
		{
			stINFO_RANKINFO stInfo = gPTBuffer.INFO_CONNECT.lRANKLIST[i];
			long nPoint = gPTBuffer.__INT64(stInfo.nPOINT_H, stInfo.nPOINT_L);
			if (nPoint < score)
			{
				return stInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Exact match on nRANK, or a "friend N" placeholder when there is no game result info.
	/// </summary>
	private stINFO_RANKINFO CheckRankingRankInfo(int iRank)
	{
		if (gPTBuffer.GameResultInfo == null)
		{
			stINFO_RANKINFO tmp = new stINFO_RANKINFO();
			tmp.szID = "friend " + iRank.ToString();
			tmp.szNICK = "friend " + iRank.ToString();
			tmp.nSEX = 1;
			tmp.szPHOTO = string.Empty;
			tmp.nPOINT_H = 0;
			tmp.nPOINT_L = 0;
			tmp.nRANK = iRank;
			return tmp;
		}
		
		for (int i = 0; i < gPTBuffer.INFO_CONNECT.lRANKLIST.Count; ++i)
		{
			stINFO_RANKINFO stInfo = gPTBuffer.INFO_CONNECT.lRANKLIST[i];
			if (stInfo.nRANK == iRank)
			{
				return stInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// With result info, the level-up panel opens only when nISLEVELUP is 1, otherwise the scene
	/// goes back; without result info, the level-up panel always opens.
	/// </summary>
	private void OnOk() 
	{
		if (gPTBuffer.GameResultInfo != null)
		{
			if (gPTBuffer.GameResultInfo.stMYLEVEL.nISLEVELUP == 1)
			{
				PANEL_GameLevelUp.Instance.EnableWindow(true);
			}
			else
			{
				SceneMain.Instance.OnBack();
			}
		}
		else
		{
			PANEL_GameLevelUp.Instance.EnableWindow(true);
		}
	}
}
