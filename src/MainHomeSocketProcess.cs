using UnityEngine;

/// <summary>
/// The main home's requests to the game server: the home info (hearts, gift count, weekly ranking)
/// when the scene opens, the play items of the picker, the mission start and the gift box. Polls
/// GameSocket and dispatches each packet to a handler by protocol id; a scene change asked while
/// connected runs once the server ends the connection. It sits on the MainHomeInterface object, so
/// the methods called by name on that object (GoldBoxReceiveAllReq) reach it.
/// </summary>
public class MainHomeSocketProcess : MonoBehaviour
{
    private const int eventMaxLimited = 1024;

    private const uint ActiveGameScene = 0x00000001;
    private const uint ActiveShopScene = 0x00000004;
    private const uint ActiveMyInfoScene = 0x00000008;

    public delegate void ConnectedEventHandler(bool bRelease);

    public static MainHomeSocketProcess Instance = null;

    public event ConnectedEventHandler OnConnectedEvent;

    /// <summary>
    /// The weekly ranking rows, top first.
    /// </summary>
    public MainHomeRankingInfoItem[] aRankItems = null;

    private ProtocolEventCall[] ptFunc;
    private int[] m_iData;
    private ByteBuffer[] m_bytebuffer;
    private uint ActiveSceneChange;

    private ConnectedEventHandler reqConnected = null;
    private int nGoldBoxCreate;
    private int nGoldBoxIndex;
    private int nGoldBoxAll;

    void Awake()
    {
        Instance = this;

        ActiveSceneChange = 0;

        ptFunc = new ProtocolEventCall[eventMaxLimited];
        m_iData = new int[2];
        m_bytebuffer = new ByteBuffer[1];
        m_bytebuffer[0] = new ByteBuffer();

        SetPEHandler((int)IK.CONNECTED, _rec_Connected);
        SetPEHandler((int)IK.CONNECTEDEND, _rec_ConnectEnd);
        SetPEHandler((int)IK.REQERR, _rec_ReqError);
        SetPEHandler((int)IK.INFO_MAINHOMEREQ, _rec_Info_MainHomeReq);
        SetPEHandler((int)IK.INFO_PLAYITEMREQ, _rec_Info_PlayItemReq);
        SetPEHandler((int)IK.INFO_GAMESTART, _rec_Info_GameStart);
        SetPEHandler((int)IK.INFO_GOLDBOXREC, _rec_Info_GoldBoxRec);
        SetPEHandler((int)IK.INFO_MYPAGEREQ, _rec_Info_MyPageReq);
    }

    void Start()
    {
        UpdateRankingList();
        PP_MainHomeReq();
    }

    void Update()
    {
        if (GameSocket.isActive == true)
        {
            SocketProcess();
        }
    }

    private void SetPEHandler(int index, ProtocolEventCall pEvent)
    {
        ptFunc[index - (int)IK.CONNECTED] = pEvent;
    }

    private void SocketProcess()
    {
        GameSocket.timer += Time.deltaTime;
        if (GameSocket.timer < 0.05f)
            return;

        GameSocket.counter++;
        GameSocket.timer = 0f;

        if (GameSocket.GetPacket(m_iData, m_bytebuffer) == false)
            return;

        int index = m_iData[0] - (int)IK.CONNECTED;
        if (index < 0 || index >= eventMaxLimited)
        {
            Debug.Log("MainHomeSocketProcess:SocketProcess, #ERROR ID=" + m_iData[0]);
            return;
        }

        if (ptFunc[index] != null)
        {
            ptFunc[index]();
        }
        else
        {
            Debug.Log("SOCKET : IK.CODE = " + (IK)m_iData[0] + ",  have no func");
        }
    }

    private void _rec_Connected()
    {
        Debug.Log("R_INFO_CONNECTED...");
        if (OnConnectedEvent != null)
            OnConnectedEvent(true);
    }

    private void _rec_ConnectEnd()
    {
        Debug.Log("R_INFO_CONNECTEDEND.. : socket close");

        GameSocket.End();

        if ((ActiveSceneChange & ActiveGameScene) != 0)
        {
            gPTBuffer.SceneGame();
        }
        else if ((ActiveSceneChange & ActiveShopScene) != 0)
        {
            gPTBuffer.SceneStore();
        }
        else if ((ActiveSceneChange & ActiveMyInfoScene) != 0)
        {
            gPTBuffer.SceneMyInfo();
        }
    }

    private void _rec_ReqError()
    {
        R_INFO_REQERR rinfo = new R_INFO_REQERR(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        MainHomeInterface.Instance.EnableListInfoLoading(false);
        if (rinfo.nERRCODE == 2)
        {
            PANMsgBox.Instance.Set_NetMsg(MSG_TYPE.LOGIN);
        }
        PANMsgBox.Instance.MessageBox(string.Empty, rinfo.szERRMSG);
    }

    public bool isReadyConnection()
    {
        return GameSocket.isActive;
    }

    /// <summary>
    /// True means a connect has started; the request goes out when the server's connected packet
    /// calls OnConnectedEvent.
    /// </summary>
    public bool ReadyConnection()
    {
        if (GameSocket.isActive == true)
        {
            return true;
        }

        PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);

        if (GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort) == false)
        {
            PANLoading.Instance.EnableWindow(false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sends at once on an open connection, otherwise connects and sends when connected. A failed
    /// connect asks whether to try again.
    /// </summary>
    private void ReqConnection(ConnectedEventHandler connectedFor)
    {
        if (isReadyConnection() == true)
        {
            connectedFor(false);
            return;
        }

        reqConnected = connectedFor;
        OnConnectedEvent += connectedFor;
        OnQA_Connection(QA_ACK.YES);
    }

    private void OnQA_Connection(QA_ACK ack)
    {
        if (ack != QA_ACK.YES)
        {
            OnConnectedEvent -= reqConnected;
            return;
        }

        if (ReadyConnection() == false)
        {
            PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_Connection);
        }
    }

    public void GotoSceneGame()
    {
        if (isReadyConnection() == false)
        {
            gPTBuffer.SceneGame();
            return;
        }

        ActiveSceneChange |= ActiveGameScene;
    }

    public void GotoSceneShop()
    {
        if (isReadyConnection() == false)
        {
            gPTBuffer.SceneStore();
            return;
        }

        ActiveSceneChange |= ActiveShopScene;
    }

    /// <summary>
    /// The player's hearts as the server counts them, shown at once.
    /// </summary>
    private void SetGameHeartInfo(int nCur, int nMax, int nChargeTime)
    {
        gPTBuffer.GameHeartInfo.iCurGameCount = nCur;
        gPTBuffer.GameHeartInfo.iMaxGameCount = nMax;
        gPTBuffer.GameHeartInfo.iChargeTime = nChargeTime;
        MainHomeInterface.Instance.UpdateGameHeartInfo();
    }

    /// <summary>
    /// One ranking row for each entry of the weekly ranking of INFO_CONNECT.
    /// </summary>
    private void UpdateRankingList()
    {
        for (int i = 0; i < aRankItems.Length; i++)
        {
            if (i < gPTBuffer.INFO_CONNECT.lRANKLIST.Count)
            {
                aRankItems[i].gameObject.SetActive(true);
                aRankItems[i].SetUserInfo(gPTBuffer.INFO_CONNECT.lRANKLIST[i]);
            }
            else
            {
                aRankItems[i].gameObject.SetActive(false);
            }
        }
    }

    // ------------------------------
    // Home info: hearts, gift count, weekly ranking
    // ------------------------------
    public void PP_MainHomeReq()
    {
        MainHomeInterface.Instance.EnableListInfoLoading(true);
        ReqConnection(connectedForMainHomeReq);
    }

    private void connectedForMainHomeReq(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForMainHomeReq;

        S_INFO_MAINHOMEREQ sinfo = new S_INFO_MAINHOMEREQ();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        sinfo.send();
    }

    private void _rec_Info_MainHomeReq()
    {
        R_INFO_MAINHOMEREQ rinfo = new R_INFO_MAINHOMEREQ(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        MainHomeInterface.Instance.EnableListInfoLoading(false);

        gPTBuffer.GameHeartInfo.iChargeResetTime = rinfo.nCHARGERESETTIME;
        SetGameHeartInfo(rinfo.nCURGAMECNT, rinfo.nMAXGAMECNT, rinfo.nCHARGETIME);
        MainHomeInterface.Instance.SetGiftBoxCount(rinfo.nGIFTBOXCNT);

        gPTBuffer.INFO_CONNECT.lRANKLIST = rinfo.lRANKLIST;
        UpdateRankingList();
    }

    // ------------------------------
    // Play items of the picker
    // ------------------------------
    public void PP_PlayItemReq()
    {
        ReqConnection(connectedForPlayItemReq);
    }

    private void connectedForPlayItemReq(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForPlayItemReq;

        S_INFO_PLAYITEMREQ sinfo = new S_INFO_PLAYITEMREQ();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        sinfo.send();
    }

    private void _rec_Info_PlayItemReq()
    {
        MainHomeSelectItem.INFO = new R_INFO_PLAYITEMREQ(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        MainHomeSelectItem.Instance.UpdateItems();
    }

    // ------------------------------
    // Mission start
    // ------------------------------
    public void PP_GameStartReq()
    {
        ReqConnection(connectedForGameStartReq);
    }

    private void connectedForGameStartReq(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForGameStartReq;

        S_INFO_GAMESTART sinfo = new S_INFO_GAMESTART();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        for (int i = 0; i < 3; i++)
        {
            stINFO_PLAYITEM item = MainHomeSelectItem.Instance.GetSlotItemInfo(i);
            if (item != null)
            {
                sinfo.lITEMCODE.Add(item.szITEMCODE);
            }
        }
        sinfo.send();
    }

    /// <summary>
    /// The heart flies from the slot it leaves (ShowStartApple places it by the count before the
    /// round), then the slots show the count left.
    /// </summary>
    private void _rec_Info_GameStart()
    {
        R_INFO_GAMESTART rinfo = new R_INFO_GAMESTART(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);

        gPTBuffer.GameStartInfo = rinfo;
        MainHomeInterface.Instance.ShowStartApple();

        SetGameHeartInfo(rinfo.nCURGAMECNT, gPTBuffer.GameHeartInfo.iMaxGameCount, rinfo.nCHARGETIME);
    }

    // ------------------------------
    // Gift box
    // ------------------------------
    /// <summary>
    /// create 1: list the box; else all 1: receive every message, or the one at c_index.
    /// </summary>
    public void PP_GoldBoxRec(int create, int c_index, int all)
    {
        nGoldBoxCreate = create;
        nGoldBoxIndex = c_index;
        nGoldBoxAll = all;
        ReqConnection(connectedForGoldBoxRec);
    }

    /// <summary>
    /// PANEL_PhoneConfirm's after-event once the phone is confirmed.
    /// </summary>
    public void GoldBoxReceiveAllReq()
    {
        PP_GoldBoxRec(0, 0, 1);
    }

    private void connectedForGoldBoxRec(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForGoldBoxRec;

        S_INFO_GOLDBOXREC sinfo = new S_INFO_GOLDBOXREC();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        sinfo.nCREATE = nGoldBoxCreate;
        sinfo.nCINDEX = nGoldBoxIndex;
        sinfo.nALL = nGoldBoxAll;
        sinfo.send();
    }

    private void _rec_Info_GoldBoxRec()
    {
        R_INFO_GOLDBOXREC rinfo = new R_INFO_GOLDBOXREC(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);

        SetGameHeartInfo(rinfo.nCURGAMECNT, rinfo.nMAXGAMECNT, rinfo.nCHARGETIME);
        MainHomeGoldBox.Instance.SetInfos(rinfo.lGIFTBOXMSG);
        MainHomeInterface.Instance.SetGiftBoxCount(rinfo.lGIFTBOXMSG.Count);
    }

    // ------------------------------
    // My page (the bottom bar's my-info button)
    // ------------------------------
    public void PP_MyPageReq()
    {
        ReqConnection(connectedForMyPageReq);
    }

    private void connectedForMyPageReq(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForMyPageReq;

        S_INFO_MYPAGEREQ sinfo = new S_INFO_MYPAGEREQ();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        sinfo.szGAMECODE = gPTBuffer.GetGameCode();
        sinfo.send();
    }

    /// <summary>
    /// The my-info scene opens once the server ends the connection.
    /// </summary>
    private void _rec_Info_MyPageReq()
    {
        R_INFO_MYPAGEREQ rinfo = new R_INFO_MYPAGEREQ(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        MyInfoInterface.MYINFO = rinfo;
        gPTBuffer.INFO_CONNECT.stMYOPTION = rinfo.stMYOPTION;
        ActiveSceneChange |= ActiveMyInfoScene;
    }
}
