/*
 * Shows one SMS price entry. Set_Info displays the sale value and the heart or coin amount for the
 * given type. OnItem builds the "#D:number#B:body" string and hands it to JavaCallTest.
 */
using UnityEngine;

public class StoreSmsItem : MonoBehaviour
{
	public UILabel		ulVnd;
	public UILabel		ulValue;
	public UISprite		usIcon;
	public UISprite		usVnd;

	private stINFO_SMSONCASH	smsInfo;
	private string				szItemType	= string.Empty;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void Set_Info(stINFO_SMSONCASH info, string itemtype)
	{
		this.smsInfo = info;
		this.szItemType = itemtype;

		// Item types other than "HEART" or "COIN" leave the icon and value label unchanged.
		ulVnd.text = gPTBuffer.GetMoneyString(smsInfo.nSALEVALUE);

		if (szItemType.Equals("HEART"))
		{
			usIcon.spriteName = "img_icon_apple";
			ulValue.text = gPTBuffer.GetMoneyString(smsInfo.nHEARTVALUE);
		}
		else if (szItemType.Equals("COIN"))
		{
			usIcon.spriteName = "img_icon_coin";
			ulValue.text = gPTBuffer.GetMoneyString(smsInfo.nCOINVALUE);
		}

		// The label moves left by half the currency sprite's width, and the sprite goes to the
		// label's right edge. With a scale of 20 the label sits at -10, and a 60-wide label then
		// puts the sprite at 20.
		ulVnd.transform.localPosition = new Vector3(
			-usVnd.transform.localScale.x / 2.0f,
			ulVnd.transform.localPosition.y,
			ulVnd.transform.localPosition.z
		);
		
		usVnd.transform.localPosition = new Vector3(
			ulVnd.transform.localPosition.x + ( (ulVnd.relativeSize.x * ulVnd.transform.localScale.x) / 2.0f),
			usVnd.transform.localPosition.y,
			usVnd.transform.localPosition.z
		);
	}




	//.. Event
	void OnItem()
	{
		// With SMS charging closed, a notice is shown and nothing is sent.
		if (!gPTBuffer.bSmsChargeOpen)
		{
			PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_PRE_SERVICE));
			return;
		}
		

		if (smsInfo == null) return;

		string szmsg = "#D:" + smsInfo.szSMSNUM;
		if (szItemType.Equals("HEART"))
			szmsg += "#B:" + SMSInsertID(smsInfo.szHEARTMSG);
		else if (szItemType.Equals("COIN"))
			szmsg += "#B:" + SMSInsertID(smsInfo.szCOINMSG);

		szmsg = szmsg.Replace("&lt;", "<");
		szmsg = szmsg.Replace("&gt;", ">");
		
		JavaCallTest.Instance.JavaSMS(szmsg);
	}

	string SMSInsertID(string msg)
	{
		msg = msg.Replace("&lt;", "<");
		msg = msg.Replace("&gt;", ">");

		string szkey = string.Empty;
		// Same rule as the store panel: texts over three characters drop '<' and '>' and swap each
		// 'U' for the login ID.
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
}
