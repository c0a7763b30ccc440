/*
 * Sends a finished round's score and times to the game server and routes the replies.
 * PP_GameResultReq keeps the values and connects if no connection is open. When the server's
 * CONNECTED packet fires OnConnectedEvent, the values are sent, and a failed connect asks whether
 * to retry. Update polls GameSocket every 0.05 s for one packet and calls the handler stored at
 * that packet's id minus CONNECTED.
 */
using UnityEngine;

/// <summary>
/// The Game scene's request to the game server: a mission round's result. The answer becomes
/// gPTBuffer.GameResultInfo and opens the result panel. Polls GameSocket and dispatches each packet
/// to a handler by protocol id.
/// </summary>
public class GameSocketProcess : MonoBehaviour
{
    /// <summary>
    /// Slots in the handler table, so ids CONNECTED through CONNECTED + 1023 can be dispatched; any
    /// other id is logged and dropped.
    /// </summary>
    private const int eventMaxLimited = 1024;

    public delegate void ConnectedEventHandler(bool bRelease);

    public static GameSocketProcess Instance = null;

    public event ConnectedEventHandler OnConnectedEvent;

    private ProtocolEventCall[] ptFunc;
    /// <summary>
    /// Filled by GetPacket: [0] is the packet id and [1] is the body length.
    /// </summary>
    private int[] m_iData;
    /// <summary>
    /// One slot because GetPacket writes the body into buf[0]; the receive handlers build their
    /// replies from this same buffer, which the next packet overwrites.
    /// </summary>
    private ByteBuffer[] m_bytebuffer;

    private int nGameScore;
    private int nPlayTime;
    private int nPauseTime;

    void Awake()
    {
        Instance = this;

        ptFunc = new ProtocolEventCall[eventMaxLimited];
        m_iData = new int[2];
        m_bytebuffer = new ByteBuffer[1];
        m_bytebuffer[0] = new ByteBuffer();

        SetPEHandler((int)IK.CONNECTED, _rec_Connected);
        SetPEHandler((int)IK.CONNECTEDEND, _rec_ConnectEnd);
        SetPEHandler((int)IK.REQERR, _rec_ReqError);
        SetPEHandler((int)IK.INFO_GAMERESULT, _rec_Info_GameResult);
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
        // Stores at the id's offset from CONNECTED, so INFO_GAMERESULT 4133 lands in slot 133.
        ptFunc[index - (int)IK.CONNECTED] = pEvent;
    }

    private void SocketProcess()
    {
        // Time builds up across frames, and one packet is taken only after 0.05 s has passed;
        // GetPacket can then wait up to 1 s for it.
        GameSocket.timer += Time.deltaTime;
        if (GameSocket.timer < 0.05f)
            return;

        GameSocket.counter++;
        GameSocket.timer = 0f;

        if (GameSocket.GetPacket(m_iData, m_bytebuffer) == false)
            return;

        // An id of 5024 gives 1024 and an id below 4000 gives a negative index, and both fall
        // outside the table.
        int index = m_iData[0] - (int)IK.CONNECTED;
        if (index < 0 || index >= eventMaxLimited)
        {
            Debug.Log("GameSocketProcess:SocketProcess, #ERROR ID=" + m_iData[0]);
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
        // The true argument tells each subscriber to remove itself, so a request waiting for this
        // connection is sent once.
        if (OnConnectedEvent != null)
            OnConnectedEvent(true);
    }

    private void _rec_ConnectEnd()
    {
        Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
        // End clears isActive, so Update stops polling until the next Connect.
        GameSocket.End();
    }

    /// <summary>
    /// A refused result leaves the round when the message box closes.
    /// </summary>
    private void _rec_ReqError()
    {
        R_INFO_REQERR rinfo = new R_INFO_REQERR(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        PANMsgBox.Instance.MessageBox(string.Empty, rinfo.szERRMSG, SceneMain.Instance.gameObject, "OnBack");
    }

    /// <summary>
    /// Sends the round's score and seconds played and paused, connecting first.
    /// </summary>
    public void PP_GameResultReq(int score, int playTime, int pauseTime)
    {
        // Kept in fields because, with no open connection, the send happens later in
        // connectedForGameResultReq.
        nGameScore = score;
        nPlayTime = playTime;
        nPauseTime = pauseTime;

        if (GameSocket.isActive == true)
        {
            // False because this handler was never added to OnConnectedEvent on this path, so
            // there is nothing to remove.
            connectedForGameResultReq(false);
            return;
        }

        OnConnectedEvent += connectedForGameResultReq;
        OnQA_GameResultReq(QA_ACK.YES);
    }

    /// <summary>
    /// No to the retry question leaves the round without its result.
    /// </summary>
    private void OnQA_GameResultReq(QA_ACK ack)
    {
        if (ack != QA_ACK.YES)
        {
            OnConnectedEvent -= connectedForGameResultReq;
            SceneMain.Instance.OnBack();
            return;
        }

        // On a successful connect the circle stays up; the result and error handlers hide it.
        PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
        if (GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort) == false)
        {
            PANLoading.Instance.EnableWindow(false);
            // The question calls back into this method, so each Yes tries the connect again while
            // the handler stays subscribed.
            PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_GameResultReq);
        }
    }

    private void connectedForGameResultReq(bool bReleaseEvent)
    {
        if (bReleaseEvent == true)
            OnConnectedEvent -= connectedForGameResultReq;

        S_INFO_GAMERESULT sinfo = new S_INFO_GAMERESULT();
        sinfo.szID = gPTBuffer.szLoginID;
        sinfo.szSID = gPTBuffer.szLoginPW;
        sinfo.nLANG = (int)gPTBuffer.curLanguage;
        sinfo.nGAMEIDX_H = gPTBuffer.GameStartInfo.nGAMEIDX_H;
        sinfo.nGAMEIDX_L = gPTBuffer.GameStartInfo.nGAMEIDX_L;
        sinfo.nGAMESCORE = nGameScore;
        sinfo.nPLAYTIME = nPlayTime;
        sinfo.nPAUSETIME = nPauseTime;
        sinfo.send();
    }

    private void _rec_Info_GameResult()
    {
        gPTBuffer.GameResultInfo = new R_INFO_GAMERESULT(m_bytebuffer);

        PANLoading.Instance.EnableWindow(false);
        PANEL_GameResultScore.Instance.EnableWindow(true);
    }
}
