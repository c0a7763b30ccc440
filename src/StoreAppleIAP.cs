using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buying cash with real money in the phone's app store (Apple's on iOS, Google's on Android), for
/// players outside the home country; at home, cash comes by SMS or prepaid card. The store only
/// takes the money: the game server checks each transaction and credits the cash.
/// </summary>
public class StoreAppleIAP : MonoBehaviour
{
    public static StoreAppleIAP Instance;
    public static IAB_STEP eIABStep = IAB_STEP.IAB_NONE;

    public const int TRANSACTION_APPLE = 1;

    public List<string> lIABPendingOrderid = new List<string>();
    public List<GooglePurchase> lNeedConsumePurchase = new List<GooglePurchase>();

    private bool bRefreshUserInfo;

    void Awake()
    {
        Instance = this;
        eIABStep = IAB_STEP.IAB_NONE;
    }

    void OnEnable()
    {
        StoreKitManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
        StoreKitManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    void OnDisable()
    {
        StoreKitManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
        StoreKitManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    public bool isIAPMode()
    {
        return gPTBuffer.isPlatformIOS() && !gPTBuffer.countryCode.Equals(gPTBuffer.NATIONAL_CODE);
    }

    public bool isIABMode()
    {
        return gPTBuffer.isPlatformAndroid() && !gPTBuffer.countryCode.Equals(gPTBuffer.NATIONAL_CODE);
    }

    public void OnBuyCashIAP(GameObject goItem)
    {
        PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
        StoreKitBinding.purchaseProduct(goItem.GetComponent<StoreShopBuyItem>().szItemCode, 1);
    }

    public void OnBuyCashIAB(GameObject goItem)
    {
        PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
        GoogleIAB.purchaseProduct(goItem.GetComponent<StoreShopBuyItem>().szItemCode, gPTBuffer.szLoginID);
    }

    void purchaseFailedEvent(string szError)
    {
        PANLoading.Instance.EnableWindow(false);
        PANMsgBox.Instance.MessageBox(string.Empty, szError);
    }

    void purchaseSuccessfulEvent(StoreKitTransaction transaction)
    {
        StoreSocketProcess.Instance.PP_SaveTransaction(TRANSACTION_APPLE, transaction.transactionIdentifier);
        bRefreshUserInfo = true;
    }

    /// <summary>
    /// The server credits the orders it finds paid and answers them (StoreSocketProcess), and those
    /// are consumed in Update.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        lIABPendingOrderid.Clear();
        lIABPendingOrderid.Add(purchase.orderId);
        StoreSocketProcess.Instance.PP_IABPendingCheck();
    }

    void Update()
    {
        // One connection per request: waits until the last one has closed.
        if (GameSocket.isActive) return;

        if (eIABStep == IAB_STEP.IAB_PENDING_BILLING_CONSUME_REQ)
        {
            for (int i = 0; i < lNeedConsumePurchase.Count; i++)
            {
                GoogleIAB.consumeProduct(lNeedConsumePurchase[i].productId);
            }
            lNeedConsumePurchase.Clear();
            eIABStep = IAB_STEP.IAB_NONE;
            bRefreshUserInfo = true;
        }

        if (bRefreshUserInfo)
        {
            bRefreshUserInfo = false;
            StoreSocketProcess.Instance.PP_RefreshMiniUserInfo();
        }
    }
}
