using UnityEngine;

/// <summary>
/// Writing a message to a user, new or in answer to a received one, over the friends screen.
/// </summary>
public class PANEL_MessageReply : MonoBehaviour
{
    public static PANEL_MessageReply Instance;

    public UILabel ulToNick;
    public UIInput uiMessage;

    private string szToID;
    private string szToNick;
    private int nHMsgIdx;
    private int nLMsgIdx;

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

    /// <summary>
    /// Opens an empty message to the user; hIdx, lIdx: the message answered (0, 0 for none).
    /// </summary>
    public void SetReply(string toID, string toNick, int hIdx, int lIdx)
    {
        szToID = toID;
        szToNick = toNick;
        nHMsgIdx = hIdx;
        nLMsgIdx = lIdx;
        ulToNick.text = toNick;
        uiMessage.text = string.Empty;
        EnableWindow(true);
    }

    void OnSend()
    {
        FriendsSocketProcess.Instance.PP_SendMessage(szToID, szToNick, 0, uiMessage.text, nHMsgIdx, nLMsgIdx);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
