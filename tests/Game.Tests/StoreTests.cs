extern alias server;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using StubServer = server::GameServer.Server;

/// <summary>
/// The store, reached after a login through the login window and the main home's buttons, against
/// the stand-in servers started here (data.txt: tester has 1,000 cash and 50,000 coins, bob none; the
/// shop's rows and SMS offers; 127.0.0.1 is at home, VN).
/// </summary>
public class StoreTests : GameTest
{
    readonly StubServer server = StubServer.Start(0, 0);
    readonly StringWriter log = new StringWriter();

    public StoreTests()
    {
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + server.WebPort + "/");
        ServerSetProcess.bChecked = false;
        gPTBuffer.countryCode = string.Empty;
    }

    public override void Dispose()
    {
        base.Dispose();
        server.Stop();
    }

    server::GameServer.Record Account(string id)
    {
        return server.FindAccount(id);
    }

    /// <summary>
    /// Logged in, in the store through the main home's button (the bottom bar's store: the cash
    /// page; the hearts' plus: the heart page).
    /// </summary>
    string Store(string id, string password, string button = "PANEL_LayerBottom OnStore")
    {
        Boot();
        Player.Out = log;
        Run("click LoginInterface OnLogin");
        Run("wait 0.5");
        Run("click LoginInterface OnLogin");
        Run("type PANLogin.uiID " + id);
        Run("type PANLogin.uiPW " + password);
        Run("click PANLogin OnOK");
        Run("wait 1.5");
        Run("click " + button);
        Run("wait 1");
        Assert.Equal("Store", Application.loadedLevelName);
        return Run("show");
    }

    static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void ShopListShowsEachRowsItemAmountAndPriceAndTheCashAndCoins()
    {
        Store("tester", "1234");
        Run("click StoreInterface OnCoin");
        string shown = Run("show");
        Assert.Contains("Store/ulCash (0,0): 1,000", shown);
        Assert.Contains("Store/ulCoin (0,0): 50,000", shown);
        Assert.Contains("BuyItem(Clone)/usBuyItem (0,0): [i_gold]", shown);
        Assert.Contains("BuyItem(Clone)/ulBuyItem (0,0): x 10,000", shown);
        Assert.Contains("BuyItem(Clone)/usPayItem (0,0): [i_cash]", shown);
        Assert.Contains("BuyItem(Clone)/ulPayItem (0,0): 100", shown);
        Assert.Contains("BuyItem(Clone)/ulBuyItem (0,-100): x 60,000", shown);
        Assert.Contains("BuyItem(Clone)/ulPayItem (0,-100): 500", shown);
    }

    [Fact]
    public void BuyingWithCashAsksFirstThenTheServerPaysAndCreditsTheCoins()
    {
        Store("tester", "1234");
        Run("click StoreInterface OnCoin");
        Run("click StoreShopBuyItem OnBtnBuy");
        Assert.Contains("PANConfirm/ulItem (0,0): Coin x 10,000", Run("show"));

        Run("click PANConfirm OnOK");
        Run("wait 0.5");
        Assert.Contains("PANMsgBox/ulMsg (0,0): You bought coin x 10000.", Run("show"));
        Assert.Equal(900, Account("tester").Int("cash"));
        Assert.Equal(60000, Account("tester").Int("coins"));

        Run("click PANMsgBox OnOk");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("Store/ulCash (0,0): 900", shown);
        Assert.Contains("Store/ulCoin (0,0): 60,000", shown);
    }

    [Fact]
    public void ARowThePlayerCannotPayShowsTheNotEnoughCashNoticeAndItsOkOpensTheCashPage()
    {
        Store("bob", "bob1");
        Run("click StoreInterface OnCoin");
        Run("click StoreShopBuyItem OnBtnBuy");
        string shown = Run("show");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.STORE_ERR_NOTENOUGHONCASH), shown);
        Assert.DoesNotContain("PANConfirm/", shown);

        Run("click PANMsgBox OnOk");
        Run("wait 1");
        Assert.Equal(SHOP_ITEM.eCASH, StoreInterface.StoreOpenMode);
        Assert.Contains("StorePPCardSMS/", Run("show"));
    }

    [Fact]
    public void AbroadTheServerChecksTheCashAndItsRefusalOpensTheCashPage()
    {
        server.Data("countries")[0].Set("code", "US");
        Store("bob", "bob1");
        Run("click StoreInterface OnCoin");
        Run("click StoreShopBuyItem OnBtnBuy");
        Run("click PANConfirm OnOK");
        Run("wait 0.5");
        Assert.Contains("PANMsgBox/ulMsg (0,0): You do not have enough cash.", Run("show"));
        Assert.Equal(8000, Account("bob").Int("coins"));

        Run("click PANMsgBox OnOk");
        Run("wait 1");
        Assert.Equal(SHOP_ITEM.eCASH, StoreInterface.StoreOpenMode);
    }

    [Fact]
    public void HeartShopShowsTheHeartsAndTheCountdownAndABoughtHeartRaisesThem()
    {
        Account("tester").Set("hearts", 2);
        string shown = Store("tester", "1234", "MainHomeInterface OnHeartPlus");
        Assert.Equal(2, Count(shown, "StoreHeartShop/usHeart"));
        Assert.Contains("StoreHeartShop/ulHeartCount (0,0): 7:5", shown);
        Assert.Contains("BuyItem(Clone)/usBuyItem (0,0): [heart]", shown);

        Run("click StoreShopBuyItem OnBtnBuy");
        Run("click PANConfirm OnOK");
        Run("wait 0.5");
        Run("click PANMsgBox OnOk");
        Run("wait 0.5");
        Assert.Equal(3, Count(Run("show"), "StoreHeartShop/usHeart"));
        Assert.Equal(900, Account("tester").Int("cash"));
    }

    [Fact]
    public void SmsOffersListTheServersOffersAndSendTheirSmsWithTheLoginId()
    {
        Store("tester", "1234");
        Run("click StorePPCardSMS OnSMSHEART");
        string shown = Run("show");
        Assert.Contains("SmsItem(Clone)/ulVnd (-1,0): 15,000", shown);
        Assert.Contains("SmsItem(Clone)/ulValue (0,0): 3", shown);
        Assert.Contains("SmsItem(Clone)/usIcon (0,0): [img_icon_apple]", shown);
        Assert.Contains("SmsItem(Clone)/ulValue (0,-100): 7", shown);

        Run("click StoreSmsItem OnItem");
        Assert.Contains("AndroidJavaObject.Call: JavaSMS(#D:8777#B:GAME tester HEART)", log.ToString());
    }

    [Fact]
    public void SmsShowsTheServiceNoticeWhenSmsChargingIsClosed()
    {
        server.Data("shopstate")[0].Set("sms", 0);
        Store("tester", "1234");
        Run("click StorePPCardSMS OnSMSCOIN");
        Run("click StoreSmsItem OnItem");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_PRE_SERVICE), Run("show"));
        Assert.DoesNotContain("JavaSMS", log.ToString());
    }

    [Fact]
    public void PrepaidCardOpensItsWindow()
    {
        Store("tester", "1234");
        Run("click StorePPCardSMS OnPPCard");
        Assert.Contains("PANEL_PPCard/ulTitle (0,0): " + LTEXTUI.get(LTEXTUIIDX.STORE_B_PPCARD), Run("show"));
    }

    [Fact]
    public void AppStorePurchaseGoesToTheBillingWhichAnswersUnpaidAndNothingIsCredited()
    {
        server.Data("countries")[0].Set("code", "US");
        string shown = Store("tester", "1234");
        Assert.Contains("BuyItem(Clone)/usPayItem (0,0): [img_dollar]", shown);
        Assert.Contains("BuyItem(Clone)/ulPayItem (0,0): $0.99", shown);

        Run("click StoreShopBuyItem OnBtnBuy");
        Run("wait 0.5");
        Assert.Contains("GoogleIAB.purchaseProduct: cash_100", log.ToString());
        shown = Run("show");
        Assert.Contains("PANMsgBox/ulMsg (0,0): Purchase of cash_100 failed: not paid.", shown);
        Assert.Contains("Store/ulCash (0,0): 1,000", shown);
        Assert.Equal(1000, Account("tester").Int("cash"));
    }

    [Fact]
    public void BackAndEscapeReturnToTheMainHome()
    {
        Store("tester", "1234");
        Run("click StoreInterface OnBack");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);

        Run("click PANEL_LayerBottom OnStore");
        Run("wait 1");
        Assert.Equal("Store", Application.loadedLevelName);
        Run("key Escape");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }
}
