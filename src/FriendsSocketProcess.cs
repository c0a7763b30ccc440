/*
 * Runs the friends feature's side of the game socket: each frame Update checks GameSocket and,
 * once 0.05 seconds have built up, fetches at most one packet and dispatches it by protocol ID
 * through a handler table built in Awake. Outgoing requests share one pattern: a public PP_ method
 * saves its arguments in fields and sends at once on an active socket, or else subscribes a
 * connectedFor method to OnConnectedEvent and starts a connect. When INFO_CONNECTED arrives, the
 * event is raised with true, so each waiting subscriber unsubscribes itself and sends its request.
 * The _rec_ handlers decode replies from the shared m_bytebuffer and update the loading, message
 * and catalog panels. Scene changes asked for while connected are stored as bits in
 * ActiveSceneChange and carried out when the server ends the connection.
 */
using System;
using UnityEngine;

public class FriendsSocketProcess : MonoBehaviour
{
  /// <summary>
  /// Size of the handler table. A protocol ID is stored at offset ID minus IK.INFO_CONNECTED, so
  /// only IDs from INFO_CONNECTED up to INFO_CONNECTED + 1023 can be dispatched.
  /// </summary>
  private const int eventMaxLimited = 1024;

  /// <summary>
  /// Bit flags OR-ed into ActiveSceneChange, each naming a scene to load once the server ends the
  /// connection. The main home flag sits at 0x10000, clear of the low bits the others use, so any
  /// mix of them fits in one uint.
  /// </summary>
  private const uint ActiveMainHomeScene = 0x10000;
  private const uint ActiveMyInfoScene = 0x00001;
  private const uint ActiveFriendsScene = 0x00002;
  private const uint ActiveShopScene = 0x00004;
  private const uint ActiveNewsScene = 0x00008;
  private const uint ActiveOptionScene = 0x00010;
  private const uint ActiveOtherGamesScene = 0x00020;
  private const uint ActiveLoginScene = 0x00040;

  /// <summary>
  /// The argument is true when the INFO_CONNECTED handler raises the event, which tells each
  /// subscriber to remove itself. It is false when a PP_ method calls the subscriber directly on an
  /// already active socket.
  /// </summary>
  public delegate void ConnectedEventHandler(bool bRelease);

  /// <summary>
  /// Set in Awake to the instance that woke last; other code reaches this component through it.
  /// </summary>
  public static FriendsSocketProcess Instance = null;

  /// <summary>
  /// Handler table indexed by protocol ID minus IK.INFO_CONNECTED. A null entry makes SocketProcess
  /// log the code as having no function.
  /// </summary>
  private ProtocolEventCall[] ptFunc;
  /// <summary>
  /// Filled by GameSocket.GetPacket; element 0 is read as the protocol ID of the packet just
  /// received.
  /// </summary>
  private int[] m_iData;
  /// <summary>
  /// Single buffer that GetPacket fills and every R_ message constructor decodes. A handler reads
  /// it before the next polling pass, which overwrites it.
  /// </summary>
  private ByteBuffer[] m_bytebuffer;

  /// <summary>
  /// Set by reConnection. While it is true, Update counts reConnectTick down by frame time and
  /// hides the loading window when the count reaches zero.
  /// </summary>
  private bool reConnectServer;
  private float reConnectTick;

  /// <summary>
  /// Arguments saved by the PP_ methods so the matching connectedFor method can build its request
  /// later, possibly after a connect completes. A second call of the same kind before then
  /// overwrites them.
  /// </summary>
  private string userInfoReqID;
  /// <summary>
  /// Page last asked for in the message list. It restarts at 1 on each list request and rises until
  /// it reaches the server's page count.
  /// </summary>
  private int currentReqPage;

  private string sendMsgToID;
  private string sendMsgToNick;
  /// <summary>
  /// Also read by _rec_Info_SendMessage: a type of 0 closes the reply, view and profile panels once
  /// the send result arrives.
  /// </summary>
  private int sendMsgType;
  private string sendMsgMessage;
  private int sendMsgHIdx;
  private int sendMsgLIdx;

  private int blockFriendIsFriend;
  /// <summary>
  /// Created on first use by PP_BlockFriend; later calls only overwrite its fields.
  /// </summary>
  private stINFO_BLOCKFRIEND blockFriendInfo;
  private int blockFriendType;

  private string searchNickName;

  private string sendLikeToID;
  private string friendListAddID;
  /// <summary>
  /// Raised only by _rec_Connected. Each pending request adds one connectedFor subscriber, and
  /// ResetConnection clears all of them at once.
  /// </summary>
  public event ConnectedEventHandler OnConnectedEvent;

  private int provideCode;
  private string provideID, providePW;
  /// <summary>
  /// Channel number saved by PP_ChannelCheckIn for connectedForChannelCheckIn to send.
  /// </summary>
  private int nCheckChannelNo;

  /// <summary>
  /// Set of pending scene loads built from the Active...Scene flags; _rec_ConnectEnd reads it after
  /// the socket closes.
  /// </summary>
  private uint ActiveSceneChange;
  /// <summary>
  /// Gate for SocketProcess in Update. It is set true here in Awake and again in _rec_ConnectEnd
  /// when a scene change is pending.
  /// </summary>
  private bool bSocketProcessEnable;

  //-------------------------------------------------------------------------
  void Awake()
  {
    Instance = this;

    ActiveSceneChange = 0;
    bSocketProcessEnable = true;

    // The table and the packet buffers are built in Awake, ahead of Start and the first Update.
    // InitializeDelegate fills the table and GetPacket writes into the buffers, and both would
    // fail on null arrays.
    ptFunc = new ProtocolEventCall[eventMaxLimited];
    m_iData = new int[2];
    m_bytebuffer = new ByteBuffer[1];
    m_bytebuffer[0] = new ByteBuffer();

    InitializeDelegate();
  }

  //-------------------------------------------------------------------------
  void Start () 
  {
  }

  /// <summary>
  /// Converts a protocol ID to its offset from IK.INFO_CONNECTED and stores the handler there.
  /// INFO_CONNECTED itself maps to slot 0. An ID below that, or 1024 or more above it, is logged
  /// and rejected with false, and InitializeDelegate ignores that result.
  /// </summary>
  private bool SetPEHandler(int index, ProtocolEventCall pEvent)
  {
    index -= (int)IK.INFO_CONNECTED;
    if (index < 0 || index >= eventMaxLimited)
    {
      Debug.Log("FriendsSocketProcess:SetPEHandler, #ERROR index = " + index);
      return false;
    }
    ptFunc[index] = pEvent;
    return true;
  }

  //-------------------------------------------------------------------------
  private void InitializeDelegate()
  {
    // Clears every slot first, so any protocol left without a registered handler reaches the
    // no-func log in SocketProcess.
    for (int i = 0; i < eventMaxLimited; ++i)
    {
      ptFunc[i] = null;
    }

    // The first three entries handle the connection lifecycle and server errors; each later entry
    // maps a friends reply ID to its _rec_ decoder.
    SetPEHandler((int)IK.INFO_CONNECTED,          new ProtocolEventCall(_rec_Connected));
    SetPEHandler((int)IK.INFO_CONNECTEDEND,       new ProtocolEventCall(_rec_ConnectEnd));
    SetPEHandler((int)IK.INFO_WARNING,            new ProtocolEventCall(_rec_ReqError));

    SetPEHandler((int)IK.INFO_MSGLISTREQ,         new ProtocolEventCall(_rec_Info_MsgListReq));
    SetPEHandler((int)IK.INFO_SENDMESSAGE,        new ProtocolEventCall(_rec_Info_SendMessage));
    SetPEHandler((int)IK.INFO_DELMESSAGE,         new ProtocolEventCall(_rec_Info_DelMessage));
    SetPEHandler((int)IK.INFO_USERINFOREQ,        new ProtocolEventCall(_rec_Info_UserInfoReq));
    SetPEHandler((int)IK.INFO_FRIENDLISTREQ,      new ProtocolEventCall(_rec_Info_FriendListReq));
    SetPEHandler((int)IK.INFO_FRIENDLISTADD,      new ProtocolEventCall(_rec_Info_FriendListAdd));
    SetPEHandler((int)IK.INFO_BLOCKLISTREQ,       new ProtocolEventCall(_rec_Info_BlockListReq));
    SetPEHandler((int)IK.INFO_BLOCKFRIEND,        new ProtocolEventCall(_rec_Info_BlockFriend));
    SetPEHandler((int)IK.INFO_FINDFRIEND,         new ProtocolEventCall(_rec_Info_FindFriend));
    SetPEHandler((int)IK.INFO_SENDUSERLIKE,       new ProtocolEventCall(_rec_Info_SendUserLike));
    SetPEHandler((int)IK.INFO_CHECKINCHANNEL,     new ProtocolEventCall(_rec_Info_CheckInChannel));
    SetPEHandler((int)IK.INFO_MYPAGEREQ,          new ProtocolEventCall(_rec_Info_MyPageReq));
  }

  //-------------------------------------------------------------------------
  // Update is called once per frame
  void Update () 
  {
    // The short-circuit && means reConnectTick is decremented only while the flag is set. With the
    // 0.3 set by reConnection at 60 frames per second, the loading window is hidden after about 18
    // frames.
    if (reConnectServer && (reConnectTick -= Time.deltaTime) <= 0.0f)
    {
      reConnectServer = false;
      PANLoading.Instance.EnableWindow(false);
    }
    // Packets are polled only while the socket is active and the enable flag is set.
    if (GameSocket.isActive && bSocketProcessEnable)
    {
      SocketProcess();
    }
  }

  //-------------------------------------------------------------------------
  void SocketProcess()
  {
    // Frame time builds up in GameSocket.timer, and nothing is read until it reaches 0.05 s. At 60
    // fps this fetches on roughly every third frame. The timer is reset before GetPacket, so a
    // pass with no packet waiting still restarts the wait.
    GameSocket.timer += Time.deltaTime;
    if (GameSocket.timer < 0.05f)
    {
      return;
    }
    GameSocket.counter++;
    GameSocket.timer = 0.0f;
    // GetPacket fills m_iData and m_bytebuffer; false means there is nothing to dispatch on this
    // pass.
    if (!GameSocket.GetPacket(m_iData, m_bytebuffer))
    {
      return;
    }
    // Uses the same offset as SetPEHandler, so a received ID finds the slot where its handler was
    // registered. IDs out of range are logged and dropped.
    int idx = m_iData[0] - (int)IK.INFO_CONNECTED;
    if (idx < 0 || idx >= eventMaxLimited)
    {
      Debug.Log("FriendsSocketProcess:SocketProcess, #ERROR ID=" + m_iData[0]);
      return;
    }
    if (ptFunc[idx] != null)
    {
      ptFunc[idx]();
    }
    else
    {
      // Casting back to IK lets the log show the enum name when the ID is a defined member.
      IK code = (IK)m_iData[0];
      Debug.Log("SOCKET : IK.CODE = " + code + ",  have no func");
    }
  }

  //-------------------------------------------------------------------------
  private void _rec_Connected()
  {
    Debug.Log("R_INFO_CONNECTED...");
    // Passing true makes every subscribed connectedFor method unsubscribe itself, so each pending
    // request goes out once. With no subscribers, nothing is sent.
    if (OnConnectedEvent != null) OnConnectedEvent.Invoke(true);
  }

  //-------------------------------------------------------------------------
  private void _rec_ConnectEnd()
  {
    Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
    // The socket is ended first. Each pending scene bit then loads its scene in this fixed order,
    // and several bits can be set together.
    GameSocket.End();

    // active scene check
    if (ActiveSceneChange != 0)
    {
      bSocketProcessEnable = true;

      if ((ActiveSceneChange & ActiveMainHomeScene) > 0)
      {
        gPTBuffer.SceneMainHome();
      }
      if ((ActiveSceneChange & ActiveMyInfoScene) > 0)
      {
        gPTBuffer.SceneMyInfo();
      }
      if ((ActiveSceneChange & ActiveShopScene) > 0)
      {
        gPTBuffer.SceneStore();
      }
      if ((ActiveSceneChange & ActiveNewsScene) > 0)
      {
        gPTBuffer.SceneNews();
      }
      if ((ActiveSceneChange & ActiveOptionScene) > 0)
      {
        gPTBuffer.SceneOption();
      }
      if ((ActiveSceneChange & ActiveOtherGamesScene) > 0)
      {
        gPTBuffer.SceneOtherGames();
      }
      if ((ActiveSceneChange & ActiveLoginScene) > 0)
      {
        gPTBuffer.SceneLogin();
      }
      
    }
  }

  //-------------------------------------------------------------------------
  private void _rec_ReqError()
  {
    // Decodes the error reply, hides the loading window and shows szERRMSG in a message box. Error
    // code 2 first sets the box's network message type to LOGIN.
    R_INFO_REQERR rec_msg = new R_INFO_REQERR(m_bytebuffer);

    PANLoading.Instance.EnableWindow(false);
    if (rec_msg.nERRCODE == 2)
    {
      PANMsgBox.Instance.Set_NetMsg(MSG_TYPE.LOGIN);
    }
    PANMsgBox.Instance.MessageBox(string.Empty, rec_msg.szERRMSG);
  }

  //-------------------------------------------------------------------------
  public void DestroyConnect()
  {
    // Ends the socket but, unlike ResetConnection, leaves the OnConnectedEvent subscribers in
    // place.
    GameSocket.End();
  }

  //-------------------------------------------------------------------------
  public bool isReadyConnection()
  {
    return GameSocket.isActive;
  }

  //-------------------------------------------------------------------------
  public bool ReadyConnection()
  {
    // Returns true at once on an active socket; otherwise it shows the circle loader and connects
    // to gPTBuffer.serverIP and serverPort. A true result only means Connect succeeded, and
    // pending requests are sent later when INFO_CONNECTED arrives. On failure the loader is hidden
    // and false is returned so the caller can offer a retry.
    if (GameSocket.isActive) return true;

    PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);

    if (!GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort))
    {
      PANLoading.Instance.EnableWindow(false);
      return false;
    }
    return true;
  }

  //-------------------------------------------------------------------------
  public void ResetConnection()
  {
    // All subscribers are dropped before the socket ends, so requests queued for the old
    // connection cannot fire on a later INFO_CONNECTED.
    OnConnectedEvent = null;
    if (GameSocket.isActive)
    {
      GameSocket.End();
    }
  }

  public void GotoSceneMainHome()
  {
    // With no connection the scene loads at once. The flag is set in both cases; when a connection
    // is open, the load waits for _rec_ConnectEnd.
    if (!isReadyConnection())
    {
      gPTBuffer.SceneMainHome();
    }
    ActiveSceneChange |= ActiveMainHomeScene;
  }

  // server ip change
  public void reConnection(string pIP, int nPort, int nCh_No)
  {
    Debug.Log("reConnection, ip=" + pIP + ", Port=" + nPort + ", ChNo=" + nCh_No);
    // ReadyConnection reads these globals for its next connect; stMyInfo.nChannel records the new
    // channel.
    gPTBuffer.serverIP            = pIP;
    gPTBuffer.serverPort          = nPort;
    gPTBuffer.stMyInfo.nChannel   = nCh_No;

    PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true);

    // Records the new server where every connect reads it and raises the reconnect flag with a 0.3
    // tick, after which Update takes the connecting window down. This method opens no socket itself.
    reConnectTick = 0.3f;
    reConnectServer = true;
  }

  //-------------------------------------------------------------------------
  public void PP_FriendListReq()
  {
    // On an active socket the request is sent directly with false, so the handler does not try to
    // unsubscribe. Otherwise the handler is subscribed first and the connect starts through the
    // same method a retry answer uses.
    if (isReadyConnection())
    {
      connectedForFriendListReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForFriendListReq);
    OnQA_FriendListReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_FriendListReq(QA_ACK ack)
  {
    // Serves as the first attempt and as the callback of the reconnect dialog. A NO answer removes
    // the waiting subscriber so it cannot fire on a later connection. A failed connect reopens the
    // dialog with this same method, and this repeats until a connect succeeds or the user answers
    // NO.
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForFriendListReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_FriendListReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForFriendListReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForFriendListReq, call event ...");
    // Unsubscribing only when raised by the event stops the next connect from sending this request
    // again.
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForFriendListReq);

    // Every request carries the login ID, the szLoginPW value as szSID, and the current language
    // code.
    S_INFO_FRIENDLISTREQ msg = new S_INFO_FRIENDLISTREQ();
    msg.szID  = gPTBuffer.szLoginID;
    msg.szSID = gPTBuffer.szLoginPW;
    msg.nLANG  = (int)gPTBuffer.curLanguage;
    msg.send();
    Debug.Log("Send S_INFO_FRIENDLISTREQ ...");
  }

  //-------------------------------------------------------------------------
  void _rec_Info_FriendListReq()
  {
    R_INFO_FRIENDLISTREQ rec_msg = new R_INFO_FRIENDLISTREQ(m_bytebuffer);
    PANLoading.Instance.EnableWindow(false);

    // sorting
    if (rec_msg.lFRIENDLIST.Count > 1)
    {
      // Two bubble sorts over neighbouring pairs. The first moves connected friends (nISCONNECTED
      // 1) ahead of disconnected ones. The second moves connected friends whose game code matches
      // gPTBuffer.GAMECODE ahead of connected friends in other games. Only unlike neighbours swap,
      // so order within each group is kept. Example: [off, on-other, on-this] becomes [on-other,
      // on-this, off] after the first sort and [on-this, on-other, off] after the second.
      for (int i = 0; i < rec_msg.lFRIENDLIST.Count; i++)
      {
        for (int j = 0; j < rec_msg.lFRIENDLIST.Count - 1; j++)
        {
          if (rec_msg.lFRIENDLIST[j].stCONNECTINFO.nISCONNECTED == 0 &&
            rec_msg.lFRIENDLIST[j + 1].stCONNECTINFO.nISCONNECTED == 1)
          {
            stINFO_FRIENDINFO info = rec_msg.lFRIENDLIST[j];
            rec_msg.lFRIENDLIST[j] = rec_msg.lFRIENDLIST[j + 1];
            rec_msg.lFRIENDLIST[j + 1] = info;
          }
        }
      }
      for (int i = 0; i < rec_msg.lFRIENDLIST.Count; i++)
      {
        for (int j = 0; j < rec_msg.lFRIENDLIST.Count - 1; j++)
        {
          if (rec_msg.lFRIENDLIST[j].stCONNECTINFO.nISCONNECTED == 1 &&
            rec_msg.lFRIENDLIST[j + 1].stCONNECTINFO.nISCONNECTED == 1)
          {
            // Each connected pair's szCURGAMECODE strings are parsed as integers for this
            // comparison.
            if (int.Parse(rec_msg.lFRIENDLIST[j].stCONNECTINFO.szCURGAMECODE) != gPTBuffer.GAMECODE &&
              int.Parse(rec_msg.lFRIENDLIST[j + 1].stCONNECTINFO.szCURGAMECODE) == gPTBuffer.GAMECODE)
            {
              stINFO_FRIENDINFO info = rec_msg.lFRIENDLIST[j];
              rec_msg.lFRIENDLIST[j] = rec_msg.lFRIENDLIST[j + 1];
              rec_msg.lFRIENDLIST[j + 1] = info;
            }
          }
        }
      }
    }

    Debug.Log("R_INFO_FRIENDLISTREQ, count = " + rec_msg.lFRIENDLIST.Count);
    // The sorted list goes to the catalog with true. The empty-list placeholder then follows the
    // catalog's count, not the reply's.
    FriendsCatalogOfFriends.Instance.AddInfos(rec_msg, true);
    if (FriendsCatalogOfFriends.Instance.GetFriendCount() > 0)
    {
      FriendsInterface.Instance.SetNoFriendInfo(false);
    }
    else
    {
      FriendsInterface.Instance.SetNoFriendInfo(true);
    }
  }

  //-------------------------------------------------------------------------
  public void PP_FriendListAdd(string addID)
  {
    // Follows the connect-or-send pattern of PP_FriendListReq. The target ID is saved first
    // because the send may happen only after a connect.
    friendListAddID = addID;
    if (isReadyConnection())
    {
      connectedForFriendListAdd(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForFriendListAdd);
    OnQA_FriendListAdd(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_FriendListAdd(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForFriendListAdd);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_FriendListAdd);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForFriendListAdd(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForFriendListAdd, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForFriendListAdd);

    S_INFO_FRIENDLISTADD msg = new S_INFO_FRIENDLISTADD();
    msg.szID    = gPTBuffer.szLoginID;
    msg.szSID   = gPTBuffer.szLoginPW;
    msg.nLANG   = (int)gPTBuffer.curLanguage;
    msg.szREQID = friendListAddID;
    msg.send();
    Debug.Log("Send S_INFO_FRIENDLISTADD szReqID = " + friendListAddID);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_FriendListAdd()
  {
    R_INFO_FRIENDLISTADD rec_msg = new R_INFO_FRIENDLISTADD(m_bytebuffer);
    Debug.Log("R_INFO_FRIENDLISTADD, name=" + rec_msg.stFRIEND.stFRIENDPROFILE.szNICK);
    PANLoading.Instance.EnableWindow(false);

    // The new friend is added using the friends catalog's own focus state, and the no-friends
    // placeholder is hidden unconditionally.
    FriendsCatalogOfFriends.Instance.AddInfo(rec_msg.stFRIEND, FriendsCatalogOfFriends.Instance.isFocus());
    FriendsInterface.Instance.SetNoFriendInfo(false);
  }

  //-------------------------------------------------------------------------
  public void PP_MsgListReq()
  {
    if (isReadyConnection())
    {
      connectedForMsgListReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForMsgListReq);
    OnQA_MsgListReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_MsgListReq(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForMsgListReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MsgListReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForMsgListReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForMsgListReq, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForMsgListReq);

    S_INFO_MSGLISTREQ msg = new S_INFO_MSGLISTREQ();
    msg.szID = gPTBuffer.szLoginID;
    msg.szSID = gPTBuffer.szLoginPW;
    msg.nLANG  = (int)gPTBuffer.curLanguage;
    // Paging restarts at page 1 for each list request, and the message catalog is cleared right
    // after the first page request is sent.
    currentReqPage = 1;
    msg.nREQPAGE = currentReqPage;
    msg.send();
    Debug.Log("Send S_INFO_MSGLISTREQ ... nREQPAGE =  " + currentReqPage);
    FriendsCatalogOfMessage.Instance.ResetContents(true);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_MsgListReq()
  {
    R_INFO_MSGLISTREQ rec_msg = new R_INFO_MSGLISTREQ(m_bytebuffer);

    Debug.Log("R_INFO_MSGLISTREQ, count = " + rec_msg.lMESSAGELIST.Count);
    
    // Pages are chained: while currentReqPage is below nPAGECNT, each reply sends the request for
    // the next page. With nPAGECNT 3 the requests go 1, 2, 3, and only the third reply hides the
    // loader and sets the message count. An empty page adds nothing but still advances the paging.
    if (rec_msg.lMESSAGELIST.Count > 0) FriendsCatalogOfMessage.Instance.AddInfos(rec_msg, true);

    if (currentReqPage < rec_msg.nPAGECNT)
    {
      S_INFO_MSGLISTREQ msg = new S_INFO_MSGLISTREQ();
      msg.szID  = gPTBuffer.szLoginID;
      msg.szSID = gPTBuffer.szLoginPW;
      msg.nLANG  = (int)gPTBuffer.curLanguage;
      currentReqPage++;
      msg.nREQPAGE = currentReqPage;
      msg.send();
      Debug.Log("Send S_INFO_MSGLISTREQ ... nREQPAGE=" + currentReqPage + ", TotalPage=" + rec_msg.nPAGECNT);
    }
    else
    {
      PANLoading.Instance.EnableWindow(false);
      FriendsInterface.Instance.SetMessageCount(rec_msg.nMSGCNT);
    }
  }


  //-------------------------------------------------------------------------
  public void PP_SendMessage(string toID, string toNick, int mType, string msg, int hIdx, int lIdx)
  {
    // All six arguments are saved for connectedForSendMessage. sendMsgType also decides which
    // panels close when the reply arrives.
    sendMsgToID = toID;
    sendMsgToNick = toNick;
    sendMsgType = mType;
    sendMsgMessage = msg;
    sendMsgHIdx = hIdx;
    sendMsgLIdx = lIdx;

    if (isReadyConnection())
    {
      connectedForSendMessage(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForSendMessage);
    OnQA_SendMessage(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_SendMessage(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForSendMessage);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_SendMessage);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForSendMessage(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForSendMessage, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForSendMessage);

    // Sent as S_INFO_SENDMESSAGE2 with the game code added; the reply arrives under
    // INFO_SENDMESSAGE.
    S_INFO_SENDMESSAGE2 msg = new S_INFO_SENDMESSAGE2();
    msg.szID       = gPTBuffer.szLoginID;
    msg.szSID      = gPTBuffer.szLoginPW;
    msg.nLANG      = (int)gPTBuffer.curLanguage;
    msg.szTOID     = sendMsgToID;
    msg.szTONICK   = sendMsgToNick;
    msg.nMSGTYPE   = sendMsgType;
    msg.szMSG      = sendMsgMessage;
    msg.nHMSGIDX   = sendMsgHIdx;
    msg.nLMSGIDX   = sendMsgLIdx;
    msg.szGAMECODE = gPTBuffer.GetGameCode();
    msg.send();
    Debug.Log("Send S_INFO_SENDMESSAGE2 ... nMSGTYPE =  " + sendMsgType);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_SendMessage()
  {
    R_INFO_SENDMESSAGE rec_msg = new R_INFO_SENDMESSAGE(m_bytebuffer);

    PANLoading.Instance.EnableWindow(false);
    // The server's result text is always shown; only message type 0 also closes the reply, view
    // and profile panels.
    PANEL_ScrollMessage.Instance.ShowMessage(rec_msg.szRESULTMSG);
    if (sendMsgType == 0)
    {
      PANEL_MessageReply.Instance.EnableWindow(false);
      PANEL_MessageView.Instance.EnableWindow(false);
      PANEL_UserProfile.Instance.EnableWindow(false);
    }
  }

  //-------------------------------------------------------------------------
  void _rec_Info_DelMessage()
  {
    R_INFO_DELMESSAGE rec_msg = new R_INFO_DELMESSAGE(m_bytebuffer);
    Debug.Log("R_INFO_DELMESSAGE, ...");

    PANLoading.Instance.EnableWindow(false);

    // The item is removed by the high and low message indices echoed in the reply.
    FriendsCatalogOfMessage.Instance.DeleteItem(rec_msg.nHMSGIDX, rec_msg.nLMSGIDX);
  }


  //-------------------------------------------------------------------------
  public void PP_UserInfoReq(string reqID)
  {
    userInfoReqID = reqID;
    if (isReadyConnection())
    {
      connectedForUserInfoReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForUserInfoReq);
    OnQA_UserInfoReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_UserInfoReq(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForUserInfoReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_UserInfoReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForUserInfoReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForUserInfoReq, call event ...");
    // With no target ID nothing is sent, and because this check comes before the unsubscribe, the
    // handler stays subscribed.
    if (userInfoReqID == null)
    {
      Debug.Log("FriendsSocketProcess:connectedForUserInfoReq, #ERROR userInfoReqID == null");
      return;
    }
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForUserInfoReq);

    S_INFO_USERINFOREQ msg = new S_INFO_USERINFOREQ();
    msg.szID    = gPTBuffer.szLoginID;
    msg.szSID   = gPTBuffer.szLoginPW;
    msg.nLANG   = (int)gPTBuffer.curLanguage;
    msg.szREQID = userInfoReqID;
    msg.szGAMECODE = gPTBuffer.GetGameCode();
    msg.send();
    Debug.Log("Send S_INFO_USERINFOREQ szReqID = " + userInfoReqID);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_UserInfoReq()
  {
    R_INFO_USERINFOREQ rec_msg = new R_INFO_USERINFOREQ(m_bytebuffer);

    PANLoading.Instance.EnableWindow(false);
    PANEL_UserProfile.Instance.EnableWindow(true);
    PANEL_UserProfile.Instance.UpdateUserInfo(rec_msg.stUSERINFO);
    // The Add Friend button is hidden for existing friends (nISFRIEND 1) and for the player's own
    // profile, matched by login ID.
    if (rec_msg.stUSERINFO.nISFRIEND == 1 || gPTBuffer.szLoginID.Equals(rec_msg.stUSERINFO.stPROFILE.szID))
    {
      PANEL_UserProfile.Instance.EnableButton_AddFriend(false);
    }
    else
    {
      PANEL_UserProfile.Instance.EnableButton_AddFriend(true);
    }
  }

  //-------------------------------------------------------------------------
  public void PP_BlockListReq()
  {
    // Same connect-or-send pattern; this request carries nothing beyond the login fields.
    if (isReadyConnection())
    {
      connectedForBlockListReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForBlockListReq);
    OnQA_BlockListReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_BlockListReq(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForBlockListReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_BlockListReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForBlockListReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForBlockListReq, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForBlockListReq);

    S_INFO_BLOCKLISTREQ msg = new S_INFO_BLOCKLISTREQ();
    msg.szID    = gPTBuffer.szLoginID;
    msg.szSID   = gPTBuffer.szLoginPW;
    msg.nLANG   = (int)gPTBuffer.curLanguage;
    msg.send();
    Debug.Log("Send S_INFO_BLOCKLISTREQ ...");
  }

  //-------------------------------------------------------------------------
  void _rec_Info_BlockListReq()
  {
    R_INFO_BLOCKLISTREQ rec_msg = new R_INFO_BLOCKLISTREQ(m_bytebuffer);

    PANLoading.Instance.EnableWindow(false);
    Debug.Log("R_INFO_BLOCKLISTREQ, count = " + rec_msg.lBLOCKLIST.Count);
    FriendsCatalogOfBlock.Instance.AddInfos(rec_msg, true);
    // The no-block placeholder follows the block catalog's count after the reply's list is added.
    if (FriendsCatalogOfBlock.Instance.GetBlockCount() > 0)
    {
      FriendsInterface.Instance.SetNoBlockInfo(false);
    }
    else
    {
      FriendsInterface.Instance.SetNoBlockInfo(true);
    }
  }

  //-------------------------------------------------------------------------
  public void PP_BlockFriend(int nIsFriend, stINFO_LISTPROFILE stPROFILE, stINFO_FRIENDTYPE stFRIENDTYPE, int HIdx, int LIdx, int blockType)
  {
    // Null profile or friend-type data is logged, and the call ends before any saved block field
    // is overwritten.
    if (stPROFILE == null)
    {
      Debug.Log("FriendsSocketProcess:PP_BlockFriend, #ERROR stPROFILE == null");
      return;
    }
    if (stFRIENDTYPE == null)
    {
      Debug.Log("FriendsSocketProcess:PP_BlockFriend, #ERROR stFRIENDTYPE == null");
      return;
    }

    blockFriendIsFriend = nIsFriend;
    if (blockFriendInfo == null) blockFriendInfo = new stINFO_BLOCKFRIEND();
    blockFriendInfo.stPROFILE = stPROFILE;
    blockFriendInfo.stFRIENDTYPE = stFRIENDTYPE;
    blockFriendInfo.nHIDX = HIdx;
    blockFriendInfo.nLIDX = LIdx;
    // The block type goes out in the request and returns as nBLOCKTYPE. A value of 0 takes the
    // friend-removal path in _rec_Info_BlockFriend; any other value takes the block-list removal
    // path.
    blockFriendType = blockType;

    if (isReadyConnection())
    {
      connectedForBlockFriend(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForBlockFriend);
    OnQA_BlockFriend(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_BlockFriend(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForBlockFriend);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_BlockFriend);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForBlockFriend(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForBlockFriend, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForBlockFriend);

    S_INFO_BLOCKFRIEND msg = new S_INFO_BLOCKFRIEND();
    msg.szID    = gPTBuffer.szLoginID;
    msg.szSID   = gPTBuffer.szLoginPW;
    msg.nLANG   = (int)gPTBuffer.curLanguage;
    msg.nISFRIEND = blockFriendIsFriend;
    msg.stBLOCKFRIEND = blockFriendInfo;
    msg.nBLOCKTYPE = blockFriendType;
    msg.send();
    Debug.Log("Send S_INFO_BLOCKFRIEND, nBLOCKTYPE=" + msg.nBLOCKTYPE + ", HIDX=" + blockFriendInfo.nHIDX + ", LIDX=" + blockFriendInfo.nLIDX);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_BlockFriend()
  {
    R_INFO_BLOCKFRIEND rec_msg = new R_INFO_BLOCKFRIEND(m_bytebuffer);
    
    // The result text is shown even on failure; the lists change only when nISSUCCESS is 1.
    PANEL_ScrollMessage.Instance.ShowMessage(rec_msg.szRESULTMSG);
    PANLoading.Instance.EnableWindow(false);

    if (rec_msg.nISSUCCESS == 1)
    {
      // Type 0 removes the user from the friends catalog only while that catalog has focus, then
      // sets the no-friends placeholder from the count that remains.
      if (rec_msg.nBLOCKTYPE == 0)
      {
        if (FriendsCatalogOfFriends.Instance.isFocus())
        {
          FriendsCatalogOfFriends.Instance.DeleteItem(rec_msg.stBLOCKFRIEND.stPROFILE.szID);
          if (FriendsCatalogOfFriends.Instance.GetFriendCount() == 0)
          {
            FriendsInterface.Instance.SetNoFriendInfo(true);
          }
          else
          {
            FriendsInterface.Instance.SetNoFriendInfo(false);
          }
        }
        else if (FriendsCatalogOfMessage.Instance.isFocus())
        {
        }
      }
      else
      {
        // Any other type removes the ID from the block catalog when it has entries, then sets the
        // no-block placeholder from the block count.
        if (FriendsCatalogOfBlock.Instance.GetBlockListCount() > 0)
        {
          Debug.Log("R_INFO_BLOCKFRIEND, unblock name = " + rec_msg.stBLOCKFRIEND.stPROFILE.szID);
          FriendsCatalogOfBlock.Instance.DeleteItem(rec_msg.stBLOCKFRIEND.stPROFILE.szID);
        }
        if (FriendsCatalogOfBlock.Instance.GetBlockCount() == 0)
        {
          FriendsInterface.Instance.SetNoBlockInfo(true);
        }
        else
        {
          FriendsInterface.Instance.SetNoBlockInfo(false);
        }

      }
    }
  }

  //-------------------------------------------------------------------------
  public void PP_FindFriend(string searchName)
  {
    // Search runs in two steps: this request sends the nickname, and the reply handler asks for
    // the profile of the first match.
    searchNickName = searchName;
    if (isReadyConnection())
    {
      connectedForFindFriend(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForFindFriend);
    OnQA_FindFriend(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_FindFriend(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForFindFriend);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_FindFriend);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForFindFriend(bool bReleaseEvent)
  {
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForFindFriend);

    S_INFO_FINDFRIEND msg = new S_INFO_FINDFRIEND();
    msg.szID = gPTBuffer.szLoginID;
    msg.szSID   = gPTBuffer.szLoginPW;
    msg.nLANG   = (int)gPTBuffer.curLanguage;
    msg.szSEARCHNICK = searchNickName;
    msg.send();
    Debug.Log("Send S_INFO_FINDFRIEND szSEARCHNICK = " + searchNickName);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_FindFriend()
  {
    R_INFO_FINDFRIEND rec_msg = new R_INFO_FINDFRIEND(m_bytebuffer);
    
    PANLoading.Instance.EnableWindow(false);
    // ResetConnection drops all pending subscribers and ends the socket before the follow-up
    // profile request for the first match is made. With no matches, nothing follows, and the
    // loader is already hidden.
    ResetConnection();
    if (rec_msg.lRESULTPROFILE.Count > 0)
      PP_UserInfoReq(rec_msg.lRESULTPROFILE[0].szID);
  }

  //-------------------------------------------------------------------------
  public void PP_SendLikeReq(string toID)
  {
    // Saves the target for connectedForSendLikeReq, which sends nothing while it is null.
    sendLikeToID = toID;

    if (isReadyConnection())
    {
      connectedForSendLikeReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForSendLikeReq);
    OnQA_SendLikeReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_SendLikeReq(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForSendLikeReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_SendLikeReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForSendLikeReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForSendLikeReq, call event ...");
    if (sendLikeToID == null)
    {
      Debug.Log("FriendsSocketProcess:connectedForSendLikeReq, #ERROR sendLikeToID == null");
      return;
    }
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForSendLikeReq);

    S_INFO_SENDUSERLIKE msg = new S_INFO_SENDUSERLIKE();
    msg.szID = gPTBuffer.szLoginID;
    msg.szSID = gPTBuffer.szLoginPW;
    msg.nLANG = (int)gPTBuffer.curLanguage;
    msg.szREQID = sendLikeToID;
    msg.send();
    Debug.Log("Send S_INFO_SENDUSERLIKE szReqID = " + sendLikeToID);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_SendUserLike()
  {
    R_INFO_SENDUSERLIKE rec_msg = new R_INFO_SENDUSERLIKE(m_bytebuffer);
    Debug.Log("R_INFO_SENDUSERLIKE, nISSUCCESS=" + rec_msg.nISSUCCESS);

    PANLoading.Instance.EnableWindow(false);
    PANEL_ScrollMessage.Instance.ShowMessage(rec_msg.szRESULTMSG);
    // On success the profile's like count is raised locally; the profile is not fetched again.
    if (rec_msg.nISSUCCESS == 1)
    {
      PANEL_UserProfile.Instance.LikeCountInc();
    }
  }

  //-------------------------------------------------------------------------
  public void PP_MyPageReq()
  {
    // Same connect-or-send pattern; the request adds the game code to the login fields.
    if (isReadyConnection())
    {
      connectedForMyPageReq(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForMyPageReq);
    OnQA_MyPageReq(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_MyPageReq(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForMyPageReq);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MyPageReq);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForMyPageReq(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForMyPageReq, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForMyPageReq);

    S_INFO_MYPAGEREQ msg = new S_INFO_MYPAGEREQ();
    msg.szID   = gPTBuffer.szLoginID;
    msg.szSID  = gPTBuffer.szLoginPW;
    msg.nLANG  = (int)gPTBuffer.curLanguage;
    msg.szGAMECODE = gPTBuffer.GetGameCode();
    msg.send();
    Debug.Log("Send S_INFO_MYPAGEREQ ...");
  }

  //-------------------------------------------------------------------------
  void _rec_Info_MyPageReq()
  {
    R_INFO_MYPAGEREQ rec_msg = new R_INFO_MYPAGEREQ(m_bytebuffer);

    PANLoading.Instance.EnableWindow(false);
    // Stores the reply for MyInfoInterface and copies its option block into the connect info. It
    // then marks the my-info scene to load when the server ends the connection.
    MyInfoInterface.MYINFO = rec_msg;
    gPTBuffer.INFO_CONNECT.stMYOPTION = rec_msg.stMYOPTION;

    ActiveSceneChange |= ActiveMyInfoScene;
  }

  //-------------------------------------------------------------------------
  public void PP_ChannelCheckIn(int nChNo)
  {
    // Channel number saved for connectedForChannelCheckIn, which sends it with the game code.
    nCheckChannelNo = nChNo;

    if (isReadyConnection())
    {
      connectedForChannelCheckIn(false);
      return;
    }

    OnConnectedEvent += new ConnectedEventHandler(connectedForChannelCheckIn);
    OnQA_ChannelCheckIn(QA_ACK.YES);
  }

  //-------------------------------------------------------------------------
  void OnQA_ChannelCheckIn(QA_ACK ack)
  {
    if (ack != QA_ACK.YES)
    {
      OnConnectedEvent -= new ConnectedEventHandler(connectedForChannelCheckIn);
      return;
    }

    if (!ReadyConnection())
    {
      PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_ChannelCheckIn);
    }
  }

  //-------------------------------------------------------------------------
  void connectedForChannelCheckIn(bool bReleaseEvent)
  {
    Debug.Log("FriendsSocketProcess:connectedForChannelCheckIn, call event ...");
    if (bReleaseEvent) OnConnectedEvent -= new ConnectedEventHandler(connectedForChannelCheckIn);

    S_INFO_CHECKINCHANNEL msg = new S_INFO_CHECKINCHANNEL();
    msg.szID = gPTBuffer.szLoginID;
    msg.szSID = gPTBuffer.szLoginPW;
    msg.nLANG = (int)gPTBuffer.curLanguage;
    msg.szGAMECODE = gPTBuffer.GetGameCode();
    msg.nCHNO = nCheckChannelNo;
    msg.send();
    Debug.Log("Send connectedForChannelCheckIn chNo = " + msg.nCHNO);
  }

  //-------------------------------------------------------------------------
  void _rec_Info_CheckInChannel()
  {
    R_INFO_CHECKINCHANNEL rec_msg = new R_INFO_CHECKINCHANNEL(m_bytebuffer);
    // On success the reply's address, port and channel go to reConnection, which shows the
    // connecting window briefly. On failure the loader is hidden and szERRMSG is shown.
    if (rec_msg.nISSUCCESS == 1)
    {
      reConnection(rec_msg.szIP, rec_msg.nPORT, rec_msg.nCHNO);
    }
    else
    {
      PANLoading.Instance.EnableWindow(false);
      PANEL_ScrollMessage.Instance.ShowMessage(rec_msg.szERRMSG);
    }
  }

  //-------------------------------------------------------------------------
  private void OnApplicationPause(bool bPause)
  {
    // Acts only when Unity reports a resume (false). On Android it calls the activity's callTest
    // method through JavaCallTest with the text "screen set".
    if (bPause) return;
    if (gPTBuffer.isPlatformAndroid())
    {
      JavaCallTest.Instance.activity.Call("callTest", "screen set");
    }
    else if (gPTBuffer.isPlatformIOS())
    {
    }
  }

  //-------------------------------------------------------------------------
}
