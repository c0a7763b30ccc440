using UnityEngine;

/// <summary>
/// One received message over the friends screen: sender, text and date, with a button to answer it.
/// </summary>
public class PANEL_MessageView : MonoBehaviour
{
    public static PANEL_MessageView Instance;

    public UILabel ulNick;
    public UILabel ulMessage;
    public UILabel ulDate;

    private stINFO_MESSAGE INFO;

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

    public void SetMessage(stINFO_MESSAGE info)
    {
        INFO = info;
        ulNick.text = info.stPROFILE.szNICK;
        ulMessage.text = info.szMSG;
        ulDate.text = info.szDATE;
        EnableWindow(true);
    }

    void OnReply()
    {
        PANEL_MessageReply.Instance.SetReply(INFO.stPROFILE.szID, INFO.stPROFILE.szNICK, INFO.nHMSGIDX, INFO.nLMSGIDX);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
