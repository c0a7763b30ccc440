using UnityEngine;

/// <summary>
/// Asks before buying a store row: the item and amount, and the price. OK buys it on the game
/// server; the server's message follows, and closing it brings the new cash, coins and hearts.
/// </summary>
public class PANConfirm : MonoBehaviour
{
    public static PANConfirm Instance;

    public UILabel ulItem;
    public UILabel ulPrice;
    public UILabel ulBtnOk;
    public UILabel ulBtnCancel;

    private GameObject goItem;
    private bool bIAP;
    private bool bIAB;
    private string szItemCode = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulBtnOk.text = LTEXTUI.get(LTEXTUIIDX.STORE_B_BUY);
        ulBtnCancel.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL);
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
    }

    /// <summary>
    /// A row (StoreShopBuyItem); bIAP/bIAB: OK buys it in Apple's or Google's store instead.
    /// </summary>
    public void SetBuying(GameObject goRow, bool bIAP, bool bIAB, string szItemName)
    {
        StoreShopBuyItem item = goRow.GetComponent<StoreShopBuyItem>();
        SetBuyingbyPacket(item.szItemCode, szItemName, item.buyMoney, item.payMoney);
        this.goItem = goRow;
        this.bIAP = bIAP;
        this.bIAB = bIAB;
    }

    public void SetBuyingbyPacket(string szCode, string szItemName, long buyMoney, long payMoney)
    {
        szItemCode = szCode;
        goItem = null;
        bIAP = false;
        bIAB = false;
        ulItem.text = szItemName + " x " + gPTBuffer.GetMoneyString(buyMoney);
        ulPrice.text = gPTBuffer.GetMoneyString(payMoney);
    }

    void OnOK()
    {
        EnableWindow(false);
        if (bIAP)
        {
            StoreAppleIAP.Instance.OnBuyCashIAP(goItem);
        }
        else if (bIAB)
        {
            StoreAppleIAP.Instance.OnBuyCashIAB(goItem);
        }
        else
        {
            PANMsgBox.Instance.SetNextEvent(StoreInterface.Instance.gameObject, "OnPurchased");
            StoreSocketProcess.Instance.PP_PurchasingReq(szItemCode);
        }
    }

    void OnCancel()
    {
        EnableWindow(false);
    }
}
