using UnityEngine;

/// <summary>
/// A user's profile over the friends screen: nickname, ID and likes, with buttons to like the user,
/// write to the user, block the user, and (for others than friends and oneself) add a friend.
/// </summary>
public class PANEL_UserProfile : MonoBehaviour
{
    public static PANEL_UserProfile Instance;

    public UILabel ulNick;
    public UILabel ulID;
    public UILabel ulLikeCount;
    public UIButton ubAddFriend;

    private stINFO_USERINFO INFO;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        gameObject.SetActive(onOff);
    }

    public void UpdateUserInfo(stINFO_USERINFO info)
    {
        INFO = info;
        ulNick.text = info.stPROFILE.szNICK;
        ulID.text = info.stPROFILE.szID;
        ulLikeCount.text = info.nLIKECNT.ToString();
    }

    public void EnableButton_AddFriend(bool onOff)
    {
        ubAddFriend.gameObject.SetActive(onOff);
    }

    public void LikeCountInc()
    {
        INFO.nLIKECNT++;
        ulLikeCount.text = INFO.nLIKECNT.ToString();
    }

    void OnLike()
    {
        FriendsSocketProcess.Instance.PP_SendLikeReq(INFO.stPROFILE.szID);
    }

    void OnAddFriend()
    {
        FriendsSocketProcess.Instance.PP_FriendListAdd(INFO.stPROFILE.szID);
    }

    void OnMessage()
    {
        PANEL_MessageReply.Instance.SetReply(INFO.stPROFILE.szID, INFO.stPROFILE.szNICK, 0, 0);
    }

    void OnBlock()
    {
        EnableWindow(false);
        FriendsSocketProcess.Instance.PP_BlockFriend(INFO.nISFRIEND, INFO.stPROFILE, INFO.stFRIENDTYPE, 0, 0, 0);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
