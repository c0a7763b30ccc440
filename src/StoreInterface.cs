using UnityEngine;

/// <summary>
/// The store scene: the player's cash and coins, a page per kind (StoreOpenMode: cash, coins,
/// hearts) with its rows (StoreShopBuyItem) from the server's shop list (INFO). At home, cash is
/// bought by SMS or prepaid card (StorePPCardSMS); abroad, with real money in the app store.
/// </summary>
public class StoreInterface : MonoBehaviour
{
    public static StoreInterface Instance;
    public static R_INFO_SHOPINFO INFO;
    public static SHOP_ITEM StoreOpenMode = SHOP_ITEM.eCASH;     // the page shown

    public UILabel ulCash;
    public UILabel ulCoin;
    public UIGrid ugItems;
    public GameObject pfBuyItem;

    void Awake()
    {
        Instance = this;
        INFO = null;
    }

    void Start()
    {
        RefreshCashGold();
        ChangeMode(PANEL_LayerTop.StoreOpenMode);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) OnBack();
    }

    public R_INFO_SHOPINFO GetInfo()
    {
        return INFO;
    }

    public void UpdateShopInfo(R_INFO_SHOPINFO info)
    {
        INFO = info;
        gPTBuffer.bSmsChargeOpen = info.nSMSCHARGEOPEN != 0;
        SetCoinGameMoney(info.stUSERINFO.nCOIN_H, info.stUSERINFO.nCOIN_L, info.stUSERINFO.nGAMEMONEY_H, info.stUSERINFO.nGAMEMONEY_L);
        if (StorePPCardSMS.Instance.isFocus()) StorePPCardSMS.Instance.UpdateInfo();
        else SetItems();
    }

    public void RefreshCashGold()
    {
        ulCash.text = gPTBuffer.GetMoneyString(gPTBuffer.myCashMoney);
        ulCoin.text = gPTBuffer.GetMoneyString(gPTBuffer.myCoinMoney);
    }

    public void SetCoinGameMoney(int nCoinH, int nCoinL, int nMoneyH, int nMoneyL)
    {
        gPTBuffer.myCoinMoney = gPTBuffer.__INT64(nCoinH, nCoinL);
        gPTBuffer.myCashMoney = gPTBuffer.__INT64(nMoneyH, nMoneyL);
        RefreshCashGold();
    }

    void ChangeMode(SHOP_ITEM eMode)
    {
        StoreOpenMode = eMode;
        bool bSms = eMode == SHOP_ITEM.eCASH && !StoreAppleIAP.Instance.isIAPMode() && !StoreAppleIAP.Instance.isIABMode();

        StoreHeartShop.Instance.EnableWindow(eMode == SHOP_ITEM.eHEART);
        ugItems.gameObject.SetActive(!bSms);
        // The SMS page asks for the shop list itself.
        StorePPCardSMS.Instance.EnableWindow(bSms);
        if (bSms) return;

        if (INFO != null)
        {
            SetItems();
        }
        else if (!StoreSocketProcess.Instance.isReadyConnection())
        {
            PANLoading.Instance.EnableShow(LOADING_TYPE.LOADING, true);
            StoreSocketProcess.Instance.PP_StoreInfo();
        }
    }

    /// <summary>
    /// A row per item of the page's kind.
    /// </summary>
    void SetItems()
    {
        Transform t = ugItems.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(t.GetChild(i).gameObject);
        }

        for (int i = 0; i < INFO.lGAMEITEM.Count; i++)
        {
            stINFO_GAMEITEM item = INFO.lGAMEITEM[i];
            if ((SHOP_ITEM)item.nBUYITEM != StoreOpenMode) continue;

            GameObject go = NGUITools.AddChild(ugItems.gameObject, pfBuyItem);
            go.GetComponent<StoreShopBuyItem>().SetInfos((SHOP_ITEM)item.nBUYITEM, item.nBUYVALUE,
                (SHOP_ITEM)item.nPAYITEM, item.nPAYVALUE, item.szITEMCODE);
        }
        ugItems.Reposition();
    }

    void OnCash()
    {
        ChangeMode(SHOP_ITEM.eCASH);
    }

    void OnCoin()
    {
        ChangeMode(SHOP_ITEM.eCOIN);
    }

    void OnHeart()
    {
        ChangeMode(SHOP_ITEM.eHEART);
    }

    /// <summary>
    /// After a purchase's message (PANConfirm): the new cash, coins and hearts.
    /// </summary>
    void OnPurchased()
    {
        StorePPCardSMS.Instance.RefreshCashGoldAndUserInfo();
    }

    void OnBack()
    {
        StoreSocketProcess.Instance.GotoSceneMainHome();
    }
}
