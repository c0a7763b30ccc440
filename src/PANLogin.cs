using UnityEngine;

/// <summary>
//  PANLogin.cs: the login window (ID and password). OK connects to the game server; LoginSocketProcess
//  then sends the login request when the server says it is connected.
/// </summary>

public class PANLogin : MonoBehaviour
{
    public static PANLogin Instance;

    public UIInput uiID;
    public UIInput uiPW;

    public UILabel ulTitle;
    public UILabel ulID;
    public UILabel ulOk;
    public UILabel ulCancel;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    void SetUIText()
    {
        ulTitle .text = LTEXTUI.get(LTEXTUIIDX.LOGIN_B_LOGIN    );
        ulID    .text = LTEXTUI.get(LTEXTUIIDX.COMMON_T_ID      ) + " :";
        ulOk    .text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK      );
        ulCancel.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL  );
    }

    public void EnableWindow(bool onOff)
    {
        if ( onOff )
        {
            SetUIText();
        }
        this.transform.localPosition = new Vector3(0, 0, onOff ? -10 : 10);
        this.gameObject.SetActive(onOff);
    }

    public void SetID(string id)
    {
        uiID.text = id;
        uiID.label.text = id;
    }

    void OnOK()
    {
        gPTBuffer.szLoginID  = uiID.text;
        gPTBuffer.szLoginPW  = uiPW.text;
        // A new try: only this login's answer may lead on to the main home.
        gPTBuffer.bInfoLogin = false;

        EnableWindow(false);
        OnQA_Login(QA_ACK.YES);
    }

    void OnQA_Login(QA_ACK ack)
    {
        if ( ack != QA_ACK.YES )
        {
            EnableWindow(true);
            return;
        }

        PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true);

        if ( GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort) == false )
        {
            PANLoading.Instance.EnableWindow(false);
            // Yes tries again.
            PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_Login);
        }
    }

    void OnFindPwd()
    {
        PANFindPwd.Instance.SetID(uiID.text);
        PANFindPwd.Instance.EnableWindow(true);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
