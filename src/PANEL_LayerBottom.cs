using UnityEngine;

/// <summary>
/// The bottom bar of the portal scenes: its buttons move to the news, friends, store, options and
/// other-games scenes (not while a request is on the line), with a "new" mark on the news and the
/// other games. The my-info button asks the scene's socket process for my page.
/// </summary>
public class PANEL_LayerBottom : MonoBehaviour
{
    public static PANEL_LayerBottom Instance = null;

    public UISprite usNews = null;
    public UISprite usFriends = null;
    public UISprite usStore = null;
    public UISprite usOption = null;
    public UISprite usOtherGames = null;
    public UISprite usMyInfo = null;
    public UISprite usNoticeNew = null;
    public UISprite usOtherGamesNew = null;

    /// <summary>
    /// The object of the scene's socket process, whose PP_MyPageReq opens the my-info scene.
    /// </summary>
    public GameObject goSocketProcess = null;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetUIText();
        SetNoticeNewMark(false);
        SetOtherGamesNewMark(webAppInfos.Instance.GetOpenAppCount() > Config.getInt(CONFIGIDX.OTHER_GAMES));
    }

    /// <summary>
    /// The buttons' pictures hold their words: "_V" in Vietnamese, "_E" otherwise.
    /// </summary>
    public void SetUIText()
    {
        string szLang = (gPTBuffer.curLanguage == LANGUAGE.VIETNAM) ? "_V" : "_E";

        usNews.spriteName = "b_news" + szLang;
        usFriends.spriteName = "b_friends" + szLang;
        usStore.spriteName = "b_store" + szLang;
        usOption.spriteName = "b_option" + szLang;
        usOtherGames.spriteName = "b_othergames" + szLang;
        usMyInfo.spriteName = "b_myinfo" + szLang;
    }

    public void SetNoticeNewMark(bool onOff)
    {
        usNoticeNew.enabled = onOff;
    }

    public void SetOtherGamesNewMark(bool onOff)
    {
        usOtherGamesNew.enabled = onOff;
    }

    void OnNews()
    {
        if (GameSocket.isActive == false)
            gPTBuffer.SceneNews();
    }

    void OnFriends()
    {
        if (GameSocket.isActive == false)
            gPTBuffer.SceneFriends();
    }

    void OnStore()
    {
        if (GameSocket.isActive == false)
            PANEL_LayerTop.Instance.ChangeStoreScene(SHOP_ITEM.eCASH);
    }

    void OnOption()
    {
        if (GameSocket.isActive == false)
            gPTBuffer.SceneOption();
    }

    void OnOtherGames()
    {
        if (GameSocket.isActive == false)
            gPTBuffer.SceneOtherGames();
    }

    void OnMyInfo()
    {
        if (GameSocket.isActive == false)
            goSocketProcess.SendMessage("PP_MyPageReq");
    }
}
