/*
 * Represents one purchasable row of the store. SetInfos records what is bought and what is paid
 * and draws matching icons and amounts. OnBtnBuy starts the purchase according to the mode the
 * store was opened in. Cash rows go to StoreAppleIAP's IAP or IAB purchase. Coin and heart rows go
 * either through a packet-based confirmation carrying szItemCode or, after a cash-balance check,
 * through a confirmation that receives this row's object.
 */
using UnityEngine;

public class StoreShopBuyItem : MonoBehaviour 
{
	public UISprite		usBuyItem;
	public UILabel		ulBuyItem;
	
	public UISprite		usPayItem;
	public UILabel		ulPayItem;

	public UILabel		ulBtnBuy;


	public SHOP_ITEM	buyItem;	//구매 아이템 종류
	public long			buyMoney;	//구매 아이템 수량

	public SHOP_ITEM	payItem;	//지불 아이템 종류	heart,coin,none  none은 과금 아이템일 경우
	public long			payMoney;	//지불 아이템 금액



	//IAP
	public string		szItemCode;	//payItem == none일 경우 over the counter IAP 아이템 코드

	
	void Start () 
	{
		SetUIText();
	}
	
	void SetUIText()
	{
		ulBtnBuy.text = LTEXTUI.get (LTEXTUIIDX.STORE_B_BUY);
	}


	public void SetInfos(SHOP_ITEM eItem, long buyM, SHOP_ITEM pItem, long payM, string szcode)
	{
		//아이템, 수량
		buyItem = eItem;
		buyMoney = buyM;
		
		//지불 아이템, 수량
		payItem = pItem;
		payMoney = payM;

		//IAP code
		szItemCode = szcode;


		//아이템
		if (eItem != SHOP_ITEM.eNONE)
		{
			usBuyItem.enabled = true;

			if (eItem == SHOP_ITEM.eHEART)
			{
				usBuyItem.spriteName = "heart";
				usBuyItem.MakePixelPerfect();
			}
			else if (eItem == SHOP_ITEM.eCASH)
			{
				usBuyItem.spriteName = "i_cash";
				// Cash icons are scaled to a fixed 50 by 50 rather than their pixel-perfect size.
				LogicHelper.SetXYtoLocalScale(usBuyItem.transform, 50, 50);
			}
			else if (eItem == SHOP_ITEM.eCOIN)
			{
				usBuyItem.spriteName = "i_gold";
				usBuyItem.MakePixelPerfect();
			}
		}
		else
			usBuyItem.enabled = false;

		// The amount label is set even when the icon is hidden for eNONE.
		ulBuyItem.text = "x " + gPTBuffer.GetMoneyString(buyM);



		//지불 아이템

		if (pItem != SHOP_ITEM.eNONE)
		{
			usPayItem.enabled = true;

			if (pItem == SHOP_ITEM.eHEART)
			{
				usPayItem.spriteName = "heart";
				usPayItem.MakePixelPerfect();
			}
			else if (pItem == SHOP_ITEM.eCASH)
			{
				usPayItem.spriteName = "i_cash";
				LogicHelper.SetXYtoLocalScale(usPayItem.transform, 50, 50);
			}
			else if (pItem == SHOP_ITEM.eCOIN)
			{
				usPayItem.spriteName = "i_gold";
				usPayItem.MakePixelPerfect();
			}

		}
		else
		{
			//과금
			if (StoreAppleIAP.Instance.isIAPMode() || StoreAppleIAP.Instance.isIABMode())
			{
				//dollar
				usPayItem.spriteName = "img_dollar";
				usPayItem.MakePixelPerfect();
			}
			else
				usPayItem.enabled = false;
		}

		// In IAP or IAB mode a real-money price is held in cents, so payM 199 shows "$1.99"; all
		// other prices use the game's money format.
		if (StoreAppleIAP.Instance.isIAPMode() || StoreAppleIAP.Instance.isIABMode())
		{
			if (pItem == SHOP_ITEM.eNONE)
			{
				//USD
				float usd = payM / 100.0f;
				ulPayItem.text = "$" + usd;
			}
			else
				ulPayItem.text = gPTBuffer.GetMoneyString(payM);
		}
		else
			ulPayItem.text = gPTBuffer.GetMoneyString(payM);
	}
	
	void OnBtnBuy()
	{
		// The branch follows the store's open mode, not buyItem. In cash mode with neither IAP nor
		// IAB mode on, nothing happens.
		if (StoreInterface.StoreOpenMode == SHOP_ITEM.eCASH)
		{
			if (StoreAppleIAP.Instance.isIAPMode())
				StoreAppleIAP.Instance.OnBuyCashIAP(this.gameObject);
			if (StoreAppleIAP.Instance.isIABMode())
				StoreAppleIAP.Instance.OnBuyCashIAB(this.gameObject);
		}
		else if (StoreInterface.StoreOpenMode == SHOP_ITEM.eCOIN)
		{
			// Mobile players whose country code differs from NATIONAL_CODE buy through a packet
			// keyed by szItemCode, with no local balance check.
			if (gPTBuffer.isPlatformMobile() && !gPTBuffer.countryCode.Equals(gPTBuffer.NATIONAL_CODE))
			{
				PANConfirm.Instance.SetBuyingbyPacket(szItemCode, "Coin", buyMoney, payMoney);
				PANConfirm.Instance.EnableWindow(true);
			}
			else
			{
				//온캐시 금액 보유하고 있는지 체크
				if (payMoney > gPTBuffer.myCashMoney)
				{
					//에러메시지박스
					PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.STORE_ERR_NOTENOUGHONCASH), 
						                              PANEL_LayerTop.Instance.gameObject, "OnBuyCash");
				}
				else
				{
					// A balance equal to the price is enough; the confirmation receives this row's
					// game object.
					PANConfirm.Instance.SetBuying(this.gameObject, false, false, "Coin");
					PANConfirm.Instance.EnableWindow(true);
				}
			}
		}
		else if (StoreInterface.StoreOpenMode == SHOP_ITEM.eHEART)
		{
			if (gPTBuffer.isPlatformMobile() && !gPTBuffer.countryCode.Equals(gPTBuffer.NATIONAL_CODE))
			{
				// Same split as the coin branch, labelled with the localized heart name.
				PANConfirm.Instance.SetBuyingbyPacket(szItemCode, LTEXTUI.get (LTEXTUIIDX.COMMON_T_HEART), buyMoney, payMoney);
				PANConfirm.Instance.EnableWindow(true);
			}
			else
			{
				//온캐시 금액 보유하고 있는지 체크
				if (payMoney > gPTBuffer.myCashMoney)
				{
					//에러메시지박스
					PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.STORE_ERR_NOTENOUGHONCASH), 
						                              PANEL_LayerTop.Instance.gameObject, "OnBuyCash");
				}
				else
				{
					PANConfirm.Instance.SetBuying(this.gameObject, false, false, LTEXTUI.get (LTEXTUIIDX.COMMON_T_HEART));
					PANConfirm.Instance.EnableWindow(true);
				}
			}
		}
	}
}
