/*
 * Drives one row of the main home ranking list, which shows a ranked player, a gift box message or
 * a friend-linking prompt. SetUserInfo, SetGoldBox and SetLinkFriendInfo each switch the row into
 * their mode through SetMode, once they have data. SetMode lays out and shows or hides widgets
 * through RefreshMode, and the setter then fills the row from its data. Awake must run before any
 * setter, because RefreshMode places widgets relative to the positions and label width it records
 * there. The stored rank entry, gift box and link kind stay readable through the getters.
 */
using UnityEngine;

public class MainHomeRankingInfoItem : MonoBehaviour
{
	public UIButton	ubLinkFriend = null;
	public UILabel	ulLinkFriendInfo = null;
	public UISprite	usLinkFriendIcon = null;
	public UISlicedSprite	ussLinkFriendGnd = null;
	public UIButton	ubUserInfo = null;
	public UISprite	usNum_1 = null;
	public UISprite	usNum_0 = null;
	public UILabel	ulRankID = null;
	public UILabel	ulRankScore = null;
	public UITexture	utPhoto = null;
	public UISprite usPhotoBox = null;
	public UISlicedSprite	usGoldSend = null;
	public UILabel	ulHeartTime = null;
	public UISlicedSprite	usFocus = null;
	public UISprite usGoldCall;
	public UIButton	ubTake = null;
	public UIButtonMessage	ubmLinkFriend = null;
	public UIButtonMessage	ubmUserInfo = null;
	public UIButtonMessage	ubmTake = null;

	/// <summary>
	/// Score digit sprites filled from the right by SetRankScore; indices 0 to 9 are used, so at
	/// least ten entries are needed.
	/// </summary>
	public UISprite[]	ausScore = null;

	private stINFO_RANKINFO	rankInfo = null;
	private stINFO_GIFTBOXMSG goldBoxInfo = null;
	private FriendLinkKind	linkageKind;
	/// <summary>
	/// Starts at End, which no setter asks for, so the first SetMode call always differs from it
	/// and triggers RefreshMode.
	/// </summary>
	private RankingBarMode INFO_MODE = RankingBarMode.End;

	/// <summary>
	/// Original local positions of the photo and rank label, and the label's width, captured once
	/// in Awake. RefreshMode derives both layouts from these, so the gift box shift is absolute and
	/// never builds up over repeated mode changes.
	/// </summary>
	private float[]	posPhoto = null;
	private float[]	posID = null;
	private int	widthID = 0;


	void Awake()
	{
		posPhoto = LogicHelper.ConvertToFloatArray(utPhoto.transform.localPosition);
		posID = LogicHelper.ConvertToFloatArray(ulRankID.transform.localPosition);
		widthID = ulRankID.lineWidth;
	}

	/// <summary>
	/// Ranking mode restores the recorded positions and width. Gift box mode shifts the label and
	/// photo 40 units left, widens the label by 30, and hides the rank digits and heart timer. Link
	/// mode shows only the link button. Any other mode leaves the widgets as they are.
	/// </summary>
	public void RefreshMode()
	{
		if (INFO_MODE == RankingBarMode.RankingInfo)
		{
			ubLinkFriend.gameObject.SetActive(false);
			ubUserInfo.gameObject.SetActive(true);
			ubTake.gameObject.SetActive(true);
			ubTake.GetComponentInChildren<UISlicedSprite>().spriteName = "heart_send";

			ulRankID.lineWidth = widthID;
			ulRankID.transform.localPosition = new Vector3(posID[0], posID[1], posID[2]);
			utPhoto.transform.localPosition = new Vector3(posPhoto[0], posPhoto[1], posPhoto[2]);
			usPhotoBox.transform.localPosition = new Vector3(posPhoto[0], posPhoto[1], posPhoto[2]);
			// The score is drawn with the ausScore sprites, not this label, so the label stays off
			// and the digits are cleared until SetRankScore fills them.
			ulRankScore.enabled = false;
			ResetRankScore();
		}
		else if (INFO_MODE == RankingBarMode.GoldBox)
		{
			ubLinkFriend.gameObject.SetActive(false);
			ubUserInfo.gameObject.SetActive(true);
			ubTake.gameObject.SetActive(true);
			ubTake.GetComponentInChildren<UISlicedSprite>().spriteName = "heart_plus";

			ulRankID.lineWidth = widthID + 30;
			ulRankID.transform.localPosition = new Vector3(posID[0] - 40f, posID[1], posID[2]);
			utPhoto.transform.localPosition = new Vector3(posPhoto[0] - 40f, posPhoto[1], posPhoto[2]);
			usPhotoBox.transform.localPosition = new Vector3(posPhoto[0] - 40f, posPhoto[1], posPhoto[2]);
			usNum_0.enabled = false;
			usNum_1.enabled = false;
			ulRankScore.enabled = false;
			ResetRankScore();
			ulHeartTime.enabled = false;
		}
		else if (INFO_MODE == RankingBarMode.ReqLinkMessage)
		{
			ubLinkFriend.gameObject.SetActive(true);
			ubUserInfo.gameObject.SetActive(false);
			ubTake.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only on a real change, so calling a setter again in the same mode refreshes the content
	/// without redoing the layout.
	/// </summary>
	void SetMode(RankingBarMode InfoMode)
	{
		if (INFO_MODE == InfoMode)
			return;

		INFO_MODE = InfoMode;
		RefreshMode();
	}

	public RankingBarMode GetBarMode()	{ return INFO_MODE; }
	public stINFO_RANKINFO GetRankingInfo()	{ return rankInfo; }
	public stINFO_GIFTBOXMSG GetGoldBoxInfo() { return goldBoxInfo; }
	public FriendLinkKind GetLinkageKind()	{ return linkageKind; }

	/// <summary>
	/// Phone, address book, Facebook, in-game and invite kinds share one left-side layout with
	/// black text, and only the in-game kind shows usGoldCall. The info message kind moves the icon
	/// to the right, uses larger white text and hides the background.
	/// </summary>
	public void SetLinkFriendInfo(FriendLinkKind linkKind)
	{
		SetMode(RankingBarMode.ReqLinkMessage);
		linkageKind = linkKind;

		switch (linkKind)
		{
			case FriendLinkKind.PhoneConfirm:
				usLinkFriendIcon.spriteName = "i_phone";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(-140f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_RANK_BTN_AUTH);
				ulLinkFriendInfo.color = new Color(0f, 0f, 0f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-100f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(20f, 22f, 1f);
				usGoldCall.enabled = false;
				ussLinkFriendGnd.enabled = true;
				break;

			case FriendLinkKind.Addressbook:
				usLinkFriendIcon.spriteName = "i_address";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(-140f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_RANK_BTN_PB);
				ulLinkFriendInfo.color = new Color(0f, 0f, 0f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-100f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(20f, 22f, 1f);
				usGoldCall.enabled = false;
				ussLinkFriendGnd.enabled = true;
				break;

			case FriendLinkKind.Facebook:
				usLinkFriendIcon.spriteName = "i_facebook";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(-140f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_RANK_BTN_FB);
				ulLinkFriendInfo.color = new Color(0f, 0f, 0f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-100f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(20f, 22f, 1f);
				usGoldCall.enabled = false;
				ussLinkFriendGnd.enabled = true;
				break;

			case FriendLinkKind.Ongame:
				usLinkFriendIcon.spriteName = "i_ongame";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(-140f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_RANK_BTN_ON);
				ulLinkFriendInfo.color = new Color(0f, 0f, 0f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-100f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(20f, 22f, 1f);
				usGoldCall.enabled = true;
				ussLinkFriendGnd.enabled = true;
				break;

			case FriendLinkKind.Invite:
				usLinkFriendIcon.spriteName = "i_invite";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(-140f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_RANK_BTN_IF);
				ulLinkFriendInfo.color = new Color(0f, 0f, 0f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-100f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(20f, 22f, 1f);
				usGoldCall.enabled = false;
				ussLinkFriendGnd.enabled = true;
				break;
			case FriendLinkKind.InfoMessage:
				usLinkFriendIcon.spriteName = "i_mainInvite";
				usLinkFriendIcon.MakePixelPerfect();
				usLinkFriendIcon.transform.localPosition = new Vector3(180f, 0f, 0f);
				ulLinkFriendInfo.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_INVITE_INFO);
				ulLinkFriendInfo.color = new Color(1f, 1f, 1f, 1f);
				ulLinkFriendInfo.transform.localPosition = new Vector3(-200f, 0f, 0f);
				ulLinkFriendInfo.transform.localScale = new Vector3(25f, 25f, 1f);
				usGoldCall.enabled = false;
				ussLinkFriendGnd.enabled = false;
				break;

			// An unrecognised kind shows its numeric code in the caption and keeps the icon and
			// background from the previous call.
			default:
				ulLinkFriendInfo.text = "#ERROR unknown FriendLinkKind code = " + (int)linkKind;
				usGoldCall.enabled = false;
				break;
		}

		usLinkFriendIcon.MakePixelPerfect();
	}

	/// <summary>
	/// Ranks below 10 use usNum_0 alone at x -222, and ranks below 4 take the _p variant, so rank 2
	/// gives no2_p. Larger ranks split into tens and units, so 37 gives no3 at -238 and no7 at
	/// -212. SetUserInfo caps ranks at 99, so two digits always suffice.
	/// </summary>
	void SetRankNum(int nRank)
	{
		if (nRank < 10)
		{
			if (nRank < 4)
			{
				usNum_0.spriteName = "no" + nRank + "_p";
			}
			else
			{
				usNum_0.spriteName = "no" + nRank;
			}

			LogicHelper.SetXtoLocalPosition(usNum_0.transform, -222f);
			usNum_0.enabled = true;
			usNum_1.enabled = false;
			usNum_0.MakePixelPerfect();
		}
		else
		{
			usNum_1.spriteName = "no" + (nRank / 10);
			usNum_0.spriteName = "no" + (nRank % 10);
			LogicHelper.SetXtoLocalPosition(usNum_1.transform, -238f);
			LogicHelper.SetXtoLocalPosition(usNum_0.transform, -212f);
			usNum_0.enabled = true;
			usNum_1.enabled = true;
			usNum_0.MakePixelPerfect();
			usNum_1.MakePixelPerfect();
		}
	}

	void ResetRankScore()
	{
		for (int nPos = 0; nPos < 10; ++nPos)
		{
			ausScore[nPos].enabled = false;
		}
	}
	/// <summary>
	/// Lays the GetMoneyString text into ausScore from slot 9 leftwards. For 1,234, slots 9 to 5
	/// get 4, 3, 2, comma and 1, and slots 0 to 4 stay hidden. Text longer than ten characters
	/// loses its leftmost characters. Reads rankInfo, so SetUserInfo must have stored an entry
	/// first.
	/// </summary>
	void SetRankScore(long score)
	{
		string str = gPTBuffer.GetMoneyString(score);

		ResetRankScore();
		if (str.Length == 0)
			return;

		int nPos = 9;
		for (int i = str.Length - 1 ; i >= 0 ; i--)
		{
			if (str[i] >= '0' && str[i] <= '9')
			{
				int nIdx = str[i] - '0';
				ausScore[nPos].spriteName = "nrs_" + nIdx;
			}
			else if (str[i] == ',' || str[i] == '.')
			{
				ausScore[nPos].spriteName = "nrs_comma";
			}

			// Players with phone authentication get white digits and others grey, matching the
			// nickname colour set in SetUserInfo.
			if (rankInfo.nISPHONEAUTH == 1)
			{
				ausScore[nPos].color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				ausScore[nPos].color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}

			ausScore[nPos].enabled = true;
			
			if (--nPos < 0)
				break;
		}
	}

	/// <summary>
	/// A null argument keeps the previously stored entry, so SetUserInfo(null) redraws the last
	/// player; with no entry stored it does nothing.
	/// </summary>
	public void SetUserInfo(stINFO_RANKINFO info)
	{
		if (info != null)
		{
			rankInfo = info;
		}

		if (rankInfo == null)
			return;

		SetMode(RankingBarMode.RankingInfo);

		int nRank = rankInfo.nRANK;
		if (nRank >= 100) nRank = 99;
		SetRankNum(nRank);
		ulRankID.text = rankInfo.szNICK;

		if(gPTBuffer.szLoginID.Equals(rankInfo.szID))
			usFocus.spriteName = "img_InnerPadMy";
		else
			usFocus.spriteName = "img_InnerPad";
		SetRankScore(gPTBuffer.__INT64(rankInfo.nPOINT_H, rankInfo.nPOINT_L));

		if (rankInfo.nISPHONEAUTH == 1)
		{
			ulRankID.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			ulRankID.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}

		// Without connection info, the heart controls keep their previous state.
		if (gPTBuffer.INFO_CONNECT == null)
		{
			Debug.Log("SetUserInfo, #ERROR INFO_CONNECT == null");
			return;
		}

		if (rankInfo.szID.Equals(gPTBuffer.szLoginID) == true)
		{//내 자신.
			usGoldSend.enabled = false;
			ubTake.isEnabled = false;
			ulHeartTime.enabled = false;
		}
		else
		{
			usGoldSend.enabled = true;
			RefreshHeartInfo();
		}
	}

	/// <summary>
	/// Ignores rows without data and modes other than ranking. A positive send count enables the
	/// take button. Otherwise the button is disabled and any remaining nREMAININGTIME seconds are
	/// shown as hours and minutes from one hour up, or else as m:ss.
	/// </summary>
	public void RefreshHeartInfo()
	{
		if (rankInfo == null)
			return;

		if (INFO_MODE != RankingBarMode.RankingInfo)
			return;

		if (rankInfo.nISSENDGAMECNT > 0)
		{
			usGoldSend.spriteName = "heart_send";
			ubTake.isEnabled = true;
			ulHeartTime.enabled = false;
		}
		else
		{
			usGoldSend.spriteName = "heart_send2";
			ubTake.isEnabled = false;

			if (rankInfo.nREMAININGTIME > 0)
			{
				// For example, 3725 gives 1, 2 and 5, shown as 1h 2m; 65 gives 0, 1 and 5, shown
				// as 1:05.
				int nHour = rankInfo.nREMAININGTIME / (60 * 60);
				int nMin = (rankInfo.nREMAININGTIME - nHour * (60 * 60)) / 60;
				int nSec = (rankInfo.nREMAININGTIME - nHour * (60 * 60)) % 60;

				if (nHour > 0)
				{
					ulHeartTime.text = nHour + "h " + nMin + "m";
				}
				else
				{
					if (nSec < 10)
					{
						ulHeartTime.text = nMin + ":0" + nSec;
					}
					else
					{
						ulHeartTime.text = nMin + ":" + nSec;
					}
				}

				ulHeartTime.enabled = true;
			}
			else
			{
				ulHeartTime.enabled = false;
			}
		}
	}

	/// <summary>
	/// A null argument returns before any change. Otherwise the take button is enabled only while
	/// nRECVALUE is positive.
	/// </summary>
	public void SetGoldBox(stINFO_GIFTBOXMSG info)
	{
		if (info != null)
		{
			goldBoxInfo = info;
		}

		if (info == null)
			return;

		SetMode(RankingBarMode.GoldBox);

		ulRankID.text = goldBoxInfo.szMSG;
		ulRankID.transform.localScale = new Vector3(24f, 24f, 1f);
		if (goldBoxInfo.nRECVALUE > 0)
		{
			ubTake.isEnabled = true;
		}
		else
		{
			ubTake.isEnabled = false;
		}
	}
}	// END of class : MainHomeRankingInfoItem
