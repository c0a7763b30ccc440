using UnityEngine;
using System;

/// <summary>
/// GameMain.cs: the start. It registers a builder for each scene, which places the scene's components as a
/// scene file would, creates the objects that live across scenes, loads the first scene and hands the typed
/// commands to the player.
/// </summary>
public static class GameMain
{
    static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "Login");
        Player.Run(Console.In);
    }

    /// <summary>
    /// Starts the game on the named scene.
    /// </summary>
    public static void Boot(string scene)
    {
        gPTBuffer.curLanguage = (LANGUAGE)Config.getInt(CONFIGIDX.LANGUAGE);
        LTEXTUI.Reset();
        LTEXTMSG.Reset();

        Player.RegisterScene("Login", BuildLogin);
        Player.RegisterScene("MainHome", BuildMainHome);
        Player.RegisterScene("TestGame", BuildTestGame);
        Player.RegisterScene("Friends", BuildFriends);
        Player.RegisterScene("Game", BuildGame);
        Player.RegisterScene("Store", BuildStore);
        Player.RegisterScene("News", BuildNews);
        Player.RegisterScene("Option", BuildOption);
        Player.RegisterScene("MyInfo", BuildMyInfo);
        Player.RegisterScene("OtherGames", BuildOtherGames);
        Player.RegisterScene("Facebook", BuildFacebook);

        Keep<AniTickMgr>("AniTickMgr");
        Keep<SOUND>("SOUND");
        Keep<SoundBGM>("SoundBGM");
        Keep<webContryCode>("webContryCode");
        Keep<webAppInfos>("webAppInfos");
        Keep<webChangePassword>("webChangePassword");
        Player.Place<UISprite>("usCircle", Keep<PANLoading>("PANLoading").gameObject).spriteName = "img_loading";
        Keep<PANMsgBox>("PANMsgBox");
        Keep<PANEL_ScrollMessage>("PANEL_ScrollMessage");
        Keep<PANEL_NetReconnector>("PANEL_NetReconnector");
        Keep<JavaCallTest>("JavaCallTest");
        Keep<webServerSet>("webServerSet");
        Keep<webFindPassword>("webFindPassword");

        Application.LoadLevel(scene);
        Player.Frame();
    }

    /// <summary>
    /// An object that lives across scenes.
    /// </summary>
    static T Keep<T>(string name) where T : Component
    {
        T component = Player.Place<T>(name);
        UnityEngine.Object.DontDestroyOnLoad(component.gameObject);
        return component;
    }

    /// <summary>
    /// The login screen, its windows and its socket process; the server state is asked as it loads.
    /// </summary>
    static void BuildLogin()
    {
        Player.Place<LoginInterface>("LoginInterface");
        Player.Place<LoginSocketProcess>("LoginSocketProcess");
        Player.Place<PANLogin>("PANLogin");
        Player.Place<PANRegister>("PANRegister");
        Player.Place<PANExit>("PANExit");
        Player.Place<PANFindPwd>("PANFindPwd");
        Player.Place<PANEL_QAReconnect>("PANEL_QAReconnect");

        if ( !ServerSetProcess.bChecked )
        {
            webServerSet.Instance.Get_ServerState(QA_ACK.NO);
        }
    }

    /// <summary>
    /// count widgets of that type under parent, named name0, name1, ...
    /// </summary>
    static T[] Widgets<T>(GameObject parent, string name, int count) where T : Component
    {
        T[] list = new T[count];
        for (int i = 0; i < count; i++)
        {
            list[i] = Player.Place<T>(name + i, parent);
        }
        return list;
    }

    /// <summary>
    /// What a ranking or gift row's prefab holds besides its widget fields: the ten score digits and
    /// the take button's sprite.
    /// </summary>
    static void RankingRow(MainHomeRankingInfoItem row)
    {
        row.ausScore = Widgets<UISprite>(row.gameObject, "ausScore", 10);
        row.ubTake.gameObject.AddComponent<UISlicedSprite>();
    }

    /// <summary>
    /// The main home: hearts, weekly ranking (a row for each entry of the login's ranking), the item
    /// picker, the gift box, the top and bottom bars and their dialogs. The socket process sits on
    /// the MainHomeInterface object, which the phone confirm calls back by name.
    /// </summary>
    static void BuildMainHome()
    {
        MainHomeInterface home = Player.Place<MainHomeInterface>("MainHome", null, false);
        home.usHeart = Widgets<UISprite>(home.gameObject, "usHeart", 5);
        for (int i = 0; i < 5; i++)
        {
            home.usHeart[i].transform.localPosition = new Vector3(-260f + i * 72f, 314f, 0f);
        }
        MainHomeSocketProcess process = home.gameObject.AddComponent<MainHomeSocketProcess>();
        GameObject ranking = Player.Place<Transform>("Ranking", home.gameObject).gameObject;
        // None before a login (the scene named at the start): the server then asks to log in.
        process.aRankItems = new MainHomeRankingInfoItem[gPTBuffer.INFO_CONNECT == null ? 0 : gPTBuffer.INFO_CONNECT.lRANKLIST.Count];
        for (int i = 0; i < process.aRankItems.Length; i++)
        {
            MainHomeRankingInfoItem row = Player.Place<MainHomeRankingInfoItem>("RankItem" + i, ranking, false);
            RankingRow(row);
            row.transform.localPosition = new Vector3(0f, 200f - i * 100f, 0f);
            row.gameObject.SetActive(true);
            process.aRankItems[i] = row;
        }
        home.gameObject.SetActive(true);

        MainHomeSelectItem picker = Player.Place<MainHomeSelectItem>("MainHomeSelectItem", null, false);
        picker.usSlotItems = Widgets<UISprite>(picker.gameObject, "usSlotItems", 3);
        picker.usGameItems = Widgets<UISprite>(picker.gameObject, "usGameItems", 4);
        picker.usGameItemFocus = Widgets<UISprite>(picker.gameObject, "usGameItemFocus", 4);
        picker.ulGameItemCost = Widgets<UILabel>(picker.gameObject, "ulGameItemCost", 4);
        for (int i = 0; i < 4; i++)
        {
            picker.usGameItems[i].spriteName = "item_back";
        }
        picker.gameObject.SetActive(true);

        MainHomeGoldBox box = Player.Place<MainHomeGoldBox>("MainHomeGoldBox", null, false);
        MainHomeRankingInfoItem giftRow = Player.Prefab<MainHomeRankingInfoItem>("GiftItem");
        RankingRow(giftRow);
        box.pfITEM = giftRow.gameObject;
        box.ugRoot.arrangement = UIGrid.Arrangement.Vertical;
        box.ugRoot.cellHeight = 100f;
        box.gameObject.SetActive(true);

        PlaceLayerBottom(home.gameObject);
        Player.Place<PANEL_PhoneConfirm>("PANEL_PhoneConfirm");
        Player.Place<PANExit>("PANExit");
    }

    /// <summary>
    /// The debug scene that logs the last mission round's start info.
    /// </summary>
    static void BuildTestGame()
    {
        Player.Place<TestGameScene>("TestGameScene");
    }

    /// <summary>
    /// The friends screen: the tabs' three lists (their rows cloned from one prefab whose button
    /// message sends OnSelectItem; each list makes itself the target), the profile and message
    /// panels, the bottom bar and the socket process.
    /// </summary>
    static void BuildFriends()
    {
        FriendsSocketProcess process = Player.Place<FriendsSocketProcess>("FriendsSocketProcess");

        GameObject row = Player.Prefab<FriendsListItem>("FriendsListItem").gameObject;
        row.AddComponent<UIButtonMessage>().functionName = "OnSelectItem";
        FriendsCatalogOfFriends friends = Player.Place<FriendsCatalogOfFriends>("FriendsCatalogOfFriends");
        friends.pfITEM = row;
        FriendsList(friends.ugRoot);
        FriendsCatalogOfMessage messages = Player.Place<FriendsCatalogOfMessage>("FriendsCatalogOfMessage");
        messages.pfITEM = row;
        FriendsList(messages.ugRoot);
        FriendsCatalogOfBlock blocks = Player.Place<FriendsCatalogOfBlock>("FriendsCatalogOfBlock");
        blocks.pfITEM = row;
        FriendsList(blocks.ugRoot);

        Player.Place<FriendsInterface>("FriendsInterface");
        PANEL_UserProfile profile = Player.Place<PANEL_UserProfile>("PANEL_UserProfile");
        profile.ubAddFriend.gameObject.AddComponent<UISprite>().spriteName = "b_addfriend";
        Player.Place<PANEL_MessageView>("PANEL_MessageView");
        Player.Place<PANEL_MessageReply>("PANEL_MessageReply");
        PlaceLayerBottom(process.gameObject);
    }

    /// <summary>
    /// A list of the friends screen: rows one under another.
    /// </summary>
    static void FriendsList(UIGrid grid)
    {
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.cellHeight = 80f;
    }

    /// <summary>
    /// The block game: the board (its 49 pieces are cloned from pfGemItem under upRoot, centred on
    /// the screen), its effects, SceneMain's display, and the pause, result, rank-up and level-up
    /// popups.
    /// </summary>
    static void BuildGame()
    {
        Player.Place<PANEL_LayerTop>("PANEL_LayerTop");
        Player.Place<AvtDownloader>("AvtDownloader");
        Player.Place<GameSocketProcess>("GameSocketProcess");

        BlockScrollManager board = Player.Place<BlockScrollManager>("BlockScrollManager", null, false);
        GameBlockItem piece = Player.Prefab<GameBlockItem>("pfGemItem");
        piece.gameObject.AddComponent<UIButtonMessage>().functionName = "OnGemItemClick";
        board.pfGemItem = piece.gameObject;
        board.gameObject.SetActive(true);

        GameEffectManager effects = Player.Place<GameEffectManager>("GameEffectManager", null, false);
        effects.pfHit = Player.Prefab<UISprite>("pfHit").gameObject;
        effects.gameObject.SetActive(true);

        SceneMain scene = Player.Place<SceneMain>("SceneMain", null, false);
        scene.pfCombo = Player.Prefab<UISprite>("pfCombo").gameObject;
        scene.pfScoreItem = Player.Prefab<UISprite>("pfScoreItem").gameObject;
        scene.ausComboInfo = Widgets<UISprite>(scene.gameObject, "ausComboInfo", 4);
        scene.ausComboInfo[0].spriteName = "text_combo";
        scene.usTReady.spriteName = "text_ready";
        scene.usTGo.spriteName = "text_go";
        scene.usTTimeOver.spriteName = "text_timeover";
        scene.usHintMark.spriteName = "hint";
        scene.usGageBar.spriteName = "gauge_bar";
        scene.usGageBar.transform.localPosition = new Vector3(0f, -360f, 0f);
        scene.usTimerBar.spriteName = "time_bar";
        scene.usTimerBar.transform.localPosition = new Vector3(0f, 390f, 0f);
        scene.usLast10SecSymbol.spriteName = "last10sec";
        scene.usLastTitle.spriteName = "text_lastbonus";
        scene.usTimerMin.transform.localPosition = new Vector3(-14f, 420f, 0f);
        scene.usTimerSec.transform.localPosition = new Vector3(14f, 420f, 0f);
        scene.usTReady.gameObject.AddComponent<Animation>();
        scene.usTTimeOver.gameObject.AddComponent<Animation>();
        scene.ubGamePause.gameObject.AddComponent<UISprite>().spriteName = "btn_pause";
        scene.ubGamePause.transform.localPosition = new Vector3(270f, 420f, 0f);
        ButtonMessage(scene.ubGamePause, scene.gameObject, "OnPause");
        scene.gameObject.SetActive(true);

        PANEL_GamePause pause = Player.Place<PANEL_GamePause>("PANEL_GamePause", null, false);
        ButtonMessage(pause.ubContinue, pause.gameObject, "OnContinue");
        Below(pause.ubContinue, pause.ulBtnContinue, -400f);
        pause.gameObject.SetActive(true);

        PANEL_GameResultScore result = Player.Place<PANEL_GameResultScore>("PANEL_GameResultScore", null, false);
        result.ulScore.transform.localPosition = new Vector3(0f, 100f, 0f);
        result.ulComboCount.transform.localPosition = new Vector3(0f, -100f, 0f);
        ButtonMessage(result.ubOK, result.gameObject, "OnOk");
        Below(result.ubOK, result.ulBtnOk, -400f);
        result.gameObject.SetActive(true);

        PANEL_GameRankUp rankUp = Player.Place<PANEL_GameRankUp>("PANEL_GameRankUp", null, false);
        rankUp.ausUpRank = Widgets<UISprite>(rankUp.gameObject, "ausUpRank", 2);
        rankUp.utUserPhoto = Widgets<UITexture>(rankUp.gameObject, "utUserPhoto", 2);
        rankUp.ulUserID = Widgets<UILabel>(rankUp.gameObject, "ulUserID", 2);
        rankUp.ausUserRank = Widgets<UISprite>(rankUp.gameObject, "ausUserRank", 4);
        rankUp.ausPattern = Widgets<UISprite>(rankUp.gameObject, "ausPattern", 4);
        rankUp.upAniRoot.gameObject.AddComponent<Animation>();
        rankUp.upUserAniRoot.gameObject.AddComponent<Animation>();
        ButtonMessage(rankUp.ubOK, rankUp.gameObject, "OnOk");
        Below(rankUp.ubOK, rankUp.ulBtnOk, -400f);
        rankUp.gameObject.SetActive(true);

        PANEL_GameLevelUp levelUp = Player.Place<PANEL_GameLevelUp>("PANEL_GameLevelUp", null, false);
        levelUp.usTitle.spriteName = "text_levelup";
        ButtonMessage(levelUp.ubOK, levelUp.gameObject, "OnOk");
        Below(levelUp.ubOK, levelUp.ulBtnOk, -450f);
        levelUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// A button's message: NGUI sends functionName to target when the button is pressed.
    /// </summary>
    static void ButtonMessage(UIButton button, GameObject target, string functionName)
    {
        UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = functionName;
    }

    /// <summary>
    /// A popup's button and its caption under the board, where no piece is pressed instead (the
    /// level-up popup opens over the rank-up one, so their buttons differ).
    /// </summary>
    static void Below(UIButton button, UILabel caption, float y)
    {
        button.transform.localPosition = new Vector3(0f, y, 0f);
        caption.transform.localPosition = button.transform.localPosition;
    }

    /// <summary>
    /// The top layer, and the bottom bar with its "new" marks; its my-info button asks socketProcess (the scene's
    /// socket process object) for my page.
    /// </summary>
    static void PlaceLayerBottom(GameObject socketProcess)
    {
        Player.Place<PANEL_LayerTop>("PANEL_LayerTop");
        PANEL_LayerBottom bottom = Player.Place<PANEL_LayerBottom>("PANEL_LayerBottom", null, false);
        bottom.goSocketProcess = socketProcess;
        bottom.usNoticeNew.spriteName = "i_new";
        bottom.usOtherGamesNew.spriteName = "i_new";
        bottom.gameObject.SetActive(true);
    }

    /// <summary>
    /// The news and events board: one page marker (a dot, checked on the current item) per item.
    /// </summary>
    static void BuildNews()
    {
        NewsSocketProcess process = Player.Place<NewsSocketProcess>("NewsSocketProcess");
        NewsPagePosItem marker = Player.Prefab<NewsPagePosItem>("NewsPagePosItem");
        marker.gameObject.AddComponent<UISprite>().spriteName = "page_dot";
        marker.usCheck.spriteName = "page_check";
        NewsInterface news = Player.Place<NewsInterface>("News", null, false);
        news.pfITEM = marker.gameObject;
        news.upRoot.transform.localPosition = new Vector3(0f, -300f, 0f);
        news.gameObject.SetActive(true);
        PlaceLayerBottom(process.gameObject);
    }

    /// <summary>
    /// The options: the "new" version mark sits on the version button.
    /// </summary>
    static void BuildOption()
    {
        OptionSocketProcess process = Player.Place<OptionSocketProcess>("OptionSocketProcess");
        OptionInterface option = Player.Place<OptionInterface>("Option", null, false);
        UIButton version = Player.Place<UIButton>("ubVersion", option.gameObject);
        option.usVersionNew.transform.parent = version.transform;
        option.usVersionNew.spriteName = "i_new";
        option.uslSound.eventReceiver = option.gameObject;
        option.gameObject.SetActive(true);
        PlaceLayerBottom(process.gameObject);
    }

    /// <summary>
    /// My info, with the password change and logout dialogs.
    /// </summary>
    static void BuildMyInfo()
    {
        Player.Place<MyInfoInterface>("MyInfo");
        Player.Place<PANChangePW>("PANChangePW");
        Player.Place<PANExit>("PANExit");
    }

    /// <summary>
    /// The other games: a row (name, icon; tapping it calls OnItemClick) per game of the web server's list.
    /// </summary>
    static void BuildOtherGames()
    {
        OtherGamesSocketProcess process = Player.Place<OtherGamesSocketProcess>("OtherGamesSocketProcess");
        OtherGamesItem row = Player.Prefab<OtherGamesItem>("OtherGamesItem");
        row.gameObject.AddComponent<UIButtonMessage>().functionName = "OnItemClick";
        OtherGamesInterface other = Player.Place<OtherGamesInterface>("OtherGames", null, false);
        other.pfITEM = row.gameObject;
        other.ugRoot.arrangement = UIGrid.Arrangement.Vertical;
        other.ugRoot.cellHeight = 120f;
        other.gameObject.SetActive(true);
        PlaceLayerBottom(process.gameObject);
    }

    /// <summary>
    /// The store: cash and coins, the page's rows (a buy-row prefab in a grid), the heart page, the
    /// SMS / prepaid-card page and its popups, the buying dialog, the top and bottom bars; the socket
    /// process, the app-store purchase and the Google billing listener.
    /// </summary>
    static void BuildStore()
    {
        StoreSocketProcess process = Player.Place<StoreSocketProcess>("StoreSocketProcess");
        Player.Place<GoogleIABEventListener>("GoogleIABEventListener");
        Player.Place<StoreAppleIAP>("StoreAppleIAP");

        StoreInterface store = Player.Place<StoreInterface>("Store", null, false);
        StoreShopBuyItem row = Player.Prefab<StoreShopBuyItem>("BuyItem");
        row.gameObject.AddComponent<UIButtonMessage>().functionName = "OnBtnBuy";
        store.pfBuyItem = row.gameObject;
        store.ugItems.arrangement = UIGrid.Arrangement.Vertical;
        store.ugItems.cellHeight = 100f;
        store.gameObject.SetActive(true);

        StoreHeartShop hearts = Player.Place<StoreHeartShop>("StoreHeartShop", null, false);
        hearts.usHeart = Widgets<UISprite>(hearts.gameObject, "usHeart", 5);
        hearts.gameObject.SetActive(true);

        StorePPCardSMS sms = Player.Place<StorePPCardSMS>("StorePPCardSMS", null, false);
        sms.usHeart = Widgets<UISprite>(sms.gameObject, "usHeart", 5);
        sms.gameObject.SetActive(true);

        PANEL_SmsPop pop = Player.Place<PANEL_SmsPop>("PANEL_SmsPop", null, false);
        StoreSmsItem offer = Player.Prefab<StoreSmsItem>("SmsItem");
        offer.gameObject.AddComponent<UIButtonMessage>().functionName = "OnItem";
        pop.pfSmsItem = offer.gameObject;
        pop.ugItems.arrangement = UIGrid.Arrangement.Vertical;
        pop.ugItems.cellHeight = 100f;
        pop.gameObject.SetActive(true);

        Player.Place<PANEL_PPCard>("PANEL_PPCard");
        Player.Place<PANConfirm>("PANConfirm");
        PlaceLayerBottom(process.gameObject);
    }

    /// <summary>
    /// The debug scene Facebook (no screen opens it): my name and photo, the friends (left) and the phone's
    /// contacts (right), both with rows cloned from pfFriendItem (NAME, TEL, a photo; a friend row sends
    /// OnSelectFriend), the post and invite inputs with their buttons, and the status lines. It uses the kept
    /// JavaCallTest and AniTickMgr.
    /// </summary>
    static void BuildFacebook()
    {
        Player.Place<FBUserManager>("FBUserManager");
        Player.Place<FBPictureManager>("FBPictureManager");

        UIButton row = Player.Prefab<UIButton>("pfFriendItem");
        row.gameObject.AddComponent<UIButtonMessage>().functionName = "OnSelectFriend";
        Player.Place<UILabel>("NAME", row.gameObject);
        Player.Place<UILabel>("TEL", row.gameObject).transform.localPosition = new Vector3(0f, -30f, 0f);
        Player.Place<UITexture>("PHOTO", row.gameObject).transform.localPosition = new Vector3(-80f, 0f, 0f);

        FacebookMain main = Player.Place<FacebookMain>("FacebookMain", null, false);
        main.pfFriendItem = row.gameObject;
        main.utMyPhoto.transform.localPosition = new Vector3(-250f, 420f, 0f);
        main.ulMyName.transform.localPosition = new Vector3(-170f, 420f, 0f);
        foreach (UIGrid list in new UIGrid[] { main.upFriends, main.upPhoneBooks })
        {
            list.arrangement = UIGrid.Arrangement.Vertical;
            list.cellHeight = 90f;
        }
        main.upFriends.transform.localPosition = new Vector3(-150f, 300f, 0f);
        main.upPhoneBooks.transform.localPosition = new Vector3(170f, 300f, 0f);
        main.uiPostMsg.transform.localPosition = new Vector3(-150f, -200f, 0f);
        main.uiInviteMsg.transform.localPosition = new Vector3(170f, -200f, 0f);
        FacebookButton(main, "OnPostMsg", "Post", -150f, -250f);
        FacebookButton(main, "OnInviteMsg", "Invite", 170f, -250f);
        FacebookButton(main, "OnCLOSE", "Close", 250f, 420f);
        main.ulMessage.transform.localPosition = new Vector3(0f, -330f, 0f);
        main.ulDebug.transform.localPosition = new Vector3(0f, -430f, 0f);
        main.gameObject.SetActive(true);
    }

    /// <summary>
    /// A button of the Facebook screen at (x, y): its caption, and the message it sends to FacebookMain.
    /// </summary>
    static void FacebookButton(FacebookMain main, string functionName, string caption, float x, float y)
    {
        UIButton button = Player.Place<UIButton>(functionName, main.gameObject);
        button.transform.localPosition = new Vector3(x, y, 0f);
        ButtonMessage(button, main.gameObject, functionName);
        Player.Place<UILabel>("Caption", button.gameObject).text = caption;
    }
}
