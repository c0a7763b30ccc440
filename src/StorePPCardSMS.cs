/*
 * Drives the store's SMS purchase panel. It localizes the panel's labels, opens and closes the
 * window, and turns the shop info's SMS entries into a "#D:number#B:body" string handed to
 * JavaCallTest. When the window opens without shop info, it shows a loading panel and asks
 * StoreSocketProcess for the info; UpdateInfo is the method here that hides that panel. While the
 * window is open, Update counts down the heart recharge timer in gPTBuffer.GameHeartInfo once per
 * second and redraws the heart icons and the time or count label. EnableWindow(false) stops the
 * countdown, and UpdateGameHeartInfo decides whether it runs again.
 */
using UnityEngine;

public class StorePPCardSMS : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened instance.
	/// </summary>
	public static	StorePPCardSMS		Instance;

	public UISprite						usSMSTitle;

	public UIButton[]					ubSMSItem;
	public UILabel[]					ulSMSUp;
	public UILabel[]					ulSMSDown;

	public UISprite[]					usHeart;
	public UILabel						ulHeartCount;

	public UILabel						ulBtnPPCard;

	public UILabel						ulBtnSmsHeart;
	public UILabel						ulBtnSmsCoin;

	public UIButton						ubBtnSmsHeart;
	public UIButton						ubBtnSmsCoin;

	public UILabel						ulSmsInfo;

	public UILabel						ulTableOncash;
	public UILabel						ulTableOncashVND;
	public UILabel						ulTableOncashCASH;

	public UILabel						ulTablePartner;
	public UILabel						ulTablePartnerVND;
	public UILabel						ulTablePartnerCASH;

	public UILabel						ulGameStart;


	/// <summary>
	/// True while the window is shown; read through isFocus.
	/// </summary>
	private bool						bFocusActive;

	/// <summary>
	/// Whether Update ticks the heart timer. Only UpdateGameHeartInfo turns it on, when hearts are
	/// below max and charge time remains; closing the window clears it.
	/// </summary>
	private bool						bCheckHeartTime;
	/// <summary>
	/// Seconds accumulated since the last one-second tick; fractions carry over to the next tick.
	/// </summary>
	private float						fCheckHeartTime;


	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetUIText();

		// On the web platform both SMS buy buttons are disabled.
		if (gPTBuffer.isPlatformWeb())
		{
			ubBtnSmsCoin.isEnabled = false;
			ubBtnSmsHeart.isEnabled = false;
		}
	}

	private void SetUIText()
	{	
		// Vietnamese uses its own title sprite, and MakePixelPerfect resizes the widget to fit it.
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM)
		{
			usSMSTitle.spriteName = "t_smspurchase_V";
			usSMSTitle.MakePixelPerfect();
		}

		ulGameStart.text = LTEXTUI.get (LTEXTUIIDX.MAINHOME_B_START);

		ulBtnPPCard.text = LTEXTUI.get (LTEXTUIIDX.STORE_B_PPCARD);
		
		ulTableOncash.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_TY_ONCASH);
		ulTableOncashVND.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_FD_VND);
		ulTableOncashCASH.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_FD_CASH);

		ulTablePartner.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_TY_PARTNER);
		ulTablePartnerVND.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_FD_VND);
		ulTablePartnerCASH.text = LTEXTUI.get (LTEXTUIIDX.STORE_TB_FD_CASH);

		ulBtnSmsCoin.text = LTEXTUI.get (LTEXTUIIDX.STORE_B_BUY);
		ulBtnSmsHeart.text = LTEXTUI.get (LTEXTUIIDX.STORE_B_BUY);
		
		ulSmsInfo.text = LTEXTUI.get (LTEXTUIIDX.STORE_SMS_INFO);
	}

	void Update()
	{
		if (bCheckHeartTime)
			UpdateCheckHeartTime();
	}

	void UpdateCheckHeartTime()
	{
		fCheckHeartTime += Time.deltaTime;
		// Subtracting one instead of zeroing keeps the leftover, so 1.03 s accumulated leaves 0.03
		// s toward the next tick.
		if (fCheckHeartTime < 1.0f) return;

		fCheckHeartTime -= 1.0f;

		int nTime = gPTBuffer.GameHeartInfo.iChargeTime;
		if (nTime > 0)
		{
			gPTBuffer.GameHeartInfo.iChargeTime = nTime - 1;
			UpdateGameHeartCreateTime();
		}
		else
		{
			// At zero, one heart is granted only while below max, and the timer restarts only if
			// still below max. Reaching max leaves iChargeTime at zero, so UpdateGameHeartInfo
			// shows the max text and stops ticking.
			if (gPTBuffer.GameHeartInfo.iCurGameCount < gPTBuffer.GameHeartInfo.iMaxGameCount)
				gPTBuffer.GameHeartInfo.iCurGameCount++;

			if (gPTBuffer.GameHeartInfo.iCurGameCount < gPTBuffer.GameHeartInfo.iMaxGameCount)
				gPTBuffer.GameHeartInfo.iChargeTime = gPTBuffer.GameHeartInfo.iChargeResetTime;

			UpdateGameHeartInfo();
		}
	}

	string SMSInsertID(string msg)
	{
		// Entities are unescaped first so the bracket markers can be stripped below.
		msg = msg.Replace("&lt;", "<");
		msg = msg.Replace("&gt;", ">");
		
		string szkey = string.Empty;
		// Texts of three characters or fewer are returned unchanged. Longer ones drop every '<'
		// and '>' and replace every 'U' with the login ID wherever it appears, so "AB <U>" becomes
		// "AB " followed by the ID.
		if (msg.Length > 3)
		{
			for (int i=0; i<msg.Length; i++)
			{
				if (msg[i]=='U') szkey += gPTBuffer.szLoginID;
				else
				{
					if (msg[i]=='<' || msg[i]=='>') continue;
					szkey += msg[i];
				}
			}
		}
		else
			szkey = msg;

		return szkey;
	}
	
	public void UpdateInfo()
	{
		// Hides the loading panel that EnableWindow shows while waiting for shop info; beyond that
		// it only logs the SMS entry count.
		PANLoading.Instance.EnableWindow(false);
		
		R_INFO_SHOPINFO Info = StoreInterface.INFO;
		if (Info == null) return;

		Debug.Log("StorePPCardSMS:UpdateInfo, sms cash count=" + Info.lSMSONCASH.Count);
	}

	private void ResetInfo()
	{
	}

	public void EnableWindow(bool onOff)
	{
		this.gameObject.SetActive(onOff);

		bFocusActive = onOff;

		if (onOff)
		{
			// Hearts are redrawn on every open, which also restarts the countdown when time
			// remains.
			UpdateGameHeartInfo();
			
			// Without cached shop info, a request is sent and the loading panel covers the window.
			if (StoreInterface.INFO == null)
			{
				ResetInfo();
				PANLoading.Instance.EnableShow(LOADING_TYPE.LOADING,true);

				StoreSocketProcess.Instance.PP_StoreInfo();
			}
			else	
				UpdateInfo();
		}
		else
		{
			// Closing stops the countdown, and this script does not advance GameHeartInfo while
			// hidden.
			bCheckHeartTime = false;
		}
	}
	
	public bool	isFocus()
	{
		return bFocusActive;
	}
	
	public void RefreshCashGoldAndUserInfo()
	{
		StoreSocketProcess.Instance.PP_RefreshMiniUserInfo();
		
		StoreInterface.Instance.RefreshCashGold();		
	}

	public void UpdateGameHeartInfo()
	{
		// Five heart slots are drawn; slot i shows when i is below both the current and max
		// counts, so cur 3 and max 5 show slots 0 to 2. usHeart must hold at least five entries.
		for (int i=0; i<5; i++)
		{
			if (i < gPTBuffer.GameHeartInfo.iCurGameCount &&
				i < gPTBuffer.GameHeartInfo.iMaxGameCount)
			{
				usHeart[i].spriteName = "heart";
				usHeart[i].enabled = true;
			}
			else
				usHeart[i].enabled = false;
		}

		// Cleared first so the countdown runs only in the below-max case with time left.
		bCheckHeartTime = false;
		if (gPTBuffer.GameHeartInfo.iCurGameCount == gPTBuffer.GameHeartInfo.iMaxGameCount)
		{
			ulHeartCount.text = LTEXTUI.get (LTEXTUIIDX.COMMON_T_HEART_MAX);
		}
		else if (gPTBuffer.GameHeartInfo.iCurGameCount > gPTBuffer.GameHeartInfo.iMaxGameCount)
		{
			// Hearts over the cap are shown as a bonus count: cur 7 and max 5 give "+2".
			int remain = gPTBuffer.GameHeartInfo.iCurGameCount - gPTBuffer.GameHeartInfo.iMaxGameCount;
			ulHeartCount.text = "+" + remain;
		}
		else
		{
			if (gPTBuffer.GameHeartInfo.iChargeTime > 0)
			{
				bCheckHeartTime = true;
				fCheckHeartTime = 0.0f;
			}

			UpdateGameHeartCreateTime();
		}
	}

	void UpdateGameHeartCreateTime()
	{
		// Formats seconds as m:ss with padded seconds, so 125 gives "2:05" and 600 gives "10:00".
		int	nMin = gPTBuffer.GameHeartInfo.iChargeTime/60;
		int nSec = gPTBuffer.GameHeartInfo.iChargeTime%60;

		ulHeartCount.text = nMin + ":";
		if (nSec < 10)
		{
			ulHeartCount.text += "0" + nSec;
		}
		else
			ulHeartCount.text += nSec;
	}

	void OnITEM0()
	{
		R_INFO_SHOPINFO Info = StoreInterface.Instance.GetInfo();
		if (Info == null) return;

		// Each OnITEM handler sends entry 0, 1 or 2 of lSMSONCASH only when the list is long
		// enough. The number follows "#D:" and the body, with the login ID inserted, follows
		// "#B:".
		if(Info.lSMSONCASH.Count > 0)
		{
			string szmsg = "#D:" + Info.lSMSONCASH[0].szSMSNUM;
			szmsg += "#B:" + SMSInsertID(Info.lSMSONCASH[0].szSMSTEXT);
			szmsg = szmsg.Replace("&lt;", "<");
			szmsg = szmsg.Replace("&gt;", ">");

			JavaCallTest.Instance.JavaSMS(szmsg);
		}
	}
	
	void OnITEM1()
	{
		R_INFO_SHOPINFO Info = StoreInterface.Instance.GetInfo();
		if (Info == null) return;

		if(Info.lSMSONCASH.Count > 1)
		{
			string szmsg = "#D:" + Info.lSMSONCASH[1].szSMSNUM;
			szmsg += "#B:" + SMSInsertID(Info.lSMSONCASH[1].szSMSTEXT);
			szmsg = szmsg.Replace("&lt;", "<");
			szmsg = szmsg.Replace("&gt;", ">");
			
			JavaCallTest.Instance.JavaSMS(szmsg);
		}
	}
	
	void OnITEM2()
	{
		R_INFO_SHOPINFO Info = StoreInterface.Instance.GetInfo();
		if (Info == null) return;

		if(Info.lSMSONCASH.Count > 2)
		{
			string szmsg = "#D:" + Info.lSMSONCASH[2].szSMSNUM;
			szmsg += "#B:" + SMSInsertID(Info.lSMSONCASH[2].szSMSTEXT);
			szmsg = szmsg.Replace("&lt;", "<");
			szmsg = szmsg.Replace("&gt;", ">");
			
			JavaCallTest.Instance.JavaSMS(szmsg);
		}
	}

	void OnSMSCOIN()
	{
		// Opens the SMS popup with the full SMS list and the item type it should show.
		PANEL_SmsPop.Instance.Set_Info(StoreInterface.INFO.lSMSONCASH, SHOP_ITEM.eCOIN);
	}

	void OnSMSHEART()
	{
		PANEL_SmsPop.Instance.Set_Info(StoreInterface.INFO.lSMSONCASH, SHOP_ITEM.eHEART);
	}

	void OnPPCard()
	{
		PANEL_PPCard.Instance.EnableWindow(true);
	}
}
