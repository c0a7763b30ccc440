/*
 * Keeps the my-page request working across a possibly closed connection. On an open socket it
 * sends at once; otherwise it subscribes the sender to OnConnectedEvent and connects, and the
 * server's connected packet triggers the send. The answer is stored for the my-info scene, and a
 * flag makes the later connection-end packet open that scene after closing the socket.
 */
using UnityEngine;

/// <summary>
/// The other-games scene's process. The scene's list is the web server's, so the game server is asked
/// only for my page (the bottom bar's my-info button): it polls GameSocket, dispatches each packet to a
/// handler by protocol ID, and opens my info once the server ends the connection.
/// </summary>
public class OtherGamesSocketProcess : MonoBehaviour
{
    /// <summary>
    /// Handlers are stored by offset from INFO_CONNECTED, so only ids from INFO_CONNECTED up to
    /// 1023 above it can have one.
    /// </summary>
    private const int eventMaxLimited = 1024;

    public delegate void ConnectedEventHandler(bool bRelease);

    public static OtherGamesSocketProcess Instance;

    public event ConnectedEventHandler OnConnectedEvent;

    private ProtocolEventCall[] ptFunc;
    /// <summary>
    /// GetPacket puts the protocol id in m_iData[0] and the body in m_bytebuffer[0], which each
    /// handler reads by building its R_INFO type.
    /// </summary>
    private int[] m_iData;
    private ByteBuffer[] m_bytebuffer;

    /// <summary>
    /// Set only by the my-page answer and read by _rec_ConnectEnd; it is never cleared here.
    /// </summary>
    private bool bMyInfoScene;

    void Awake()
    {
        Instance = this;

        ptFunc = new ProtocolEventCall[eventMaxLimited];
        m_iData = new int[2];
        m_bytebuffer = new ByteBuffer[1];
        m_bytebuffer[0] = new ByteBuffer();

        SetPEHandler((int)IK.INFO_CONNECTED,     new ProtocolEventCall(_rec_Connected));
        SetPEHandler((int)IK.INFO_CONNECTEDEND,  new ProtocolEventCall(_rec_ConnectEnd));
        SetPEHandler((int)IK.INFO_WARNING,       new ProtocolEventCall(_rec_ReqError));
        SetPEHandler((int)IK.INFO_MYPAGEREQ,     new ProtocolEventCall(_rec_Info_MyPageReq));
    }

    private void SetPEHandler(int index, ProtocolEventCall pEvent)
    {
        // An id below INFO_CONNECTED, or 1024 or more above it, throws IndexOutOfRangeException
        // here during Awake.
        ptFunc[index - (int)IK.INFO_CONNECTED] = pEvent;
    }

    void Update()
    {
        if (GameSocket.isActive)
        {
            SocketProcess();
        }
    }

    void SocketProcess()
    {
        // One packet at most every 0.05 s, as the other scenes' processes poll.
        GameSocket.timer += Time.deltaTime;
        // The timer and counter live on GameSocket, not on this object, so the 0.05 s gap is
        // measured from the last poll made through GameSocket.
        if (GameSocket.timer < 0.05f)
        {
            return;
        }
        GameSocket.counter++;
        GameSocket.timer = 0.0f;
        if (!GameSocket.GetPacket(m_iData, m_bytebuffer))
        {
            return;
        }
        int idx = m_iData[0] - (int)IK.INFO_CONNECTED;
        // An id out of range or without a handler is logged and dropped; GetPacket has already
        // taken it, so it is not seen again.
        if (idx < 0 || idx >= eventMaxLimited || ptFunc[idx] == null)
        {
            Debug.Log("SOCKET : IK.CODE = " + (IK)m_iData[0] + ",  have no func");
            return;
        }
        ptFunc[idx]();
    }

    private void _rec_Connected()
    {
        Debug.Log("R_INFO_CONNECTED...");
        // Passing true makes each subscribed sender remove itself, so it runs once per connect.
        if (OnConnectedEvent != null) OnConnectedEvent.Invoke(true);
    }

    private void _rec_ConnectEnd()
    {
        Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
        GameSocket.End();
        if (bMyInfoScene)
        {
            gPTBuffer.SceneMyInfo();
        }
    }

    private void _rec_ReqError()
    {
        R_INFO_REQERR rec_msg = new R_INFO_REQERR(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        if (rec_msg.nERRCODE == 2)
        {
            PANMsgBox.Instance.Set_NetMsg(MSG_TYPE.LOGIN);
        }
        PANMsgBox.Instance.MessageBox(string.Empty, rec_msg.szERRMSG);
    }

    public bool isReadyConnection()
    {
        return GameSocket.isActive;
    }

    public bool ReadyConnection()
    {
        if (GameSocket.isActive) return true;

        PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
        if (!GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort))
        {
            PANLoading.Instance.EnableWindow(false);
            return false;
        }
        return true;
    }

    public void GotoSceneMainHome()
    {
        gPTBuffer.SceneMainHome();
    }

    public void PP_MyPageReq()
    {
        if (isReadyConnection())
        {
            // false, since nothing was subscribed on this path.
            connectedForMyPageReq(false);
            return;
        }

        OnConnectedEvent += new ConnectedEventHandler(connectedForMyPageReq);
        OnQA_MyPageReq(QA_ACK.YES);
    }

    void OnQA_MyPageReq(QA_ACK ack)
    {
        if (ack != QA_ACK.YES)
        {
            // A new delegate instance still removes the subscription, because delegates compare
            // equal by target and method.
            OnConnectedEvent -= new ConnectedEventHandler(connectedForMyPageReq);
            return;
        }

        if (!ReadyConnection())
        {
            // Yes calls this method again to retry the connect; No takes the first branch and
            // drops the pending send.
            PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MyPageReq);
        }
    }

    void connectedForMyPageReq(bool bReleaseEvent)
    {
        Debug.Log("OtherGamesSocketProcess:connectedForMyPageReq, call event ...");
        if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForMyPageReq);

        S_INFO_MYPAGEREQ msg = new S_INFO_MYPAGEREQ();
        msg.szID   = gPTBuffer.szLoginID;
        msg.szSID  = gPTBuffer.szLoginPW;
        msg.nLANG  = (int)gPTBuffer.curLanguage;
        msg.szGAMECODE = gPTBuffer.GetGameCode();
        msg.send();
        Debug.Log("Send S_INFO_MYPAGEREQ ...");
    }

    void _rec_Info_MyPageReq()
    {
        R_INFO_MYPAGEREQ rec_msg = new R_INFO_MYPAGEREQ(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        // MyInfoInterface.Start reads this when the my-info scene loads.
        MyInfoInterface.MYINFO = rec_msg;
        gPTBuffer.INFO_CONNECT.stMYOPTION = rec_msg.stMYOPTION;

        // My info opens when the server ends the connection; see _rec_ConnectEnd.
        bMyInfoScene = true;
    }
}
