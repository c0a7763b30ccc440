using UnityEngine;

/// <summary>
/// The friends screen: three tabs (friends, messages, blocks), each a catalog filled from the server,
/// a nickname search, a channel check-in, and the way back to the main home.
/// </summary>
public class FriendsInterface : MonoBehaviour
{
    public static FriendsInterface Instance;

    public UILabel ulMessageCount;
    public UISprite usNoFriend;
    public UISprite usNoBlock;
    public UIInput uiFindNick;
    public UIInput uiChannelNo;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        usNoFriend.spriteName = "img_nofriend";
        usNoBlock.spriteName = "img_noblock";
        ulMessageCount.text = string.Empty;
        OnTabFriends();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBack();
        }
    }

    /// <summary>
    /// Shows one tab's catalog and hides the others and the empty-list notices until its list comes.
    /// </summary>
    void SetTab(bool bFriends, bool bMessage, bool bBlock)
    {
        FriendsCatalogOfFriends.Instance.SetFocus(bFriends);
        FriendsCatalogOfMessage.Instance.SetFocus(bMessage);
        FriendsCatalogOfBlock.Instance.SetFocus(bBlock);
        SetNoFriendInfo(false);
        SetNoBlockInfo(false);
    }

    void OnTabFriends()
    {
        SetTab(true, false, false);
        FriendsSocketProcess.Instance.PP_FriendListReq();
    }

    void OnTabMessage()
    {
        SetTab(false, true, false);
        FriendsSocketProcess.Instance.PP_MsgListReq();
    }

    void OnTabBlock()
    {
        SetTab(false, false, true);
        FriendsSocketProcess.Instance.PP_BlockListReq();
    }

    /// <summary>
    /// The user with the typed nickname; the answer opens the profile.
    /// </summary>
    void OnFindFriend()
    {
        FriendsSocketProcess.Instance.PP_FindFriend(uiFindNick.text);
    }

    /// <summary>
    /// Moves to the typed channel number.
    /// </summary>
    void OnChannelCheckIn()
    {
        int nChNo;
        if (int.TryParse(uiChannelNo.text, out nChNo))
        {
            FriendsSocketProcess.Instance.PP_ChannelCheckIn(nChNo);
        }
    }

    void OnBack()
    {
        FriendsSocketProcess.Instance.GotoSceneMainHome();
    }

    public void SetMessageCount(int nCount)
    {
        ulMessageCount.text = nCount.ToString();
    }

    public void SetNoFriendInfo(bool onOff)
    {
        usNoFriend.enabled = onOff;
    }

    public void SetNoBlockInfo(bool onOff)
    {
        usNoBlock.enabled = onOff;
    }
}
