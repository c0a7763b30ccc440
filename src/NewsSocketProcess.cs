/*
 * Handles the client side of the news, event and my-page requests over GameSocket. Awake builds a
 * table of receive handlers indexed by packet ID minus IK.CONNECTED, and Update polls the socket
 * every 0.05 s and dispatches at most one packet per poll. Each PP_*Req either sends at once on an
 * open connection, or subscribes a send callback to OnConnectedEvent and connects, retrying
 * through a yes/no dialog when the connect fails; the CONNECTED packet then fires the callback.
 * Replies fill NewsInterface or MyInfoInterface. Scene changes asked for meanwhile are kept as bit
 * flags in ActiveSceneChange and carried out when the CONNECTEDEND packet closes the socket.
 */
using UnityEngine;
using System;

public class NewsSocketProcess : MonoBehaviour	{
	
	// ------------------------------
	// Define Const
	// ------------------------------
	private const int		eventMaxLimited = 1024;

	/// <summary>
	/// Single-bit flags OR-ed into ActiveSceneChange; several can be set at once, and
	/// _rec_ConnectEnd loads a scene for each set flag it checks.
	/// </summary>
	private const uint		ActiveMainHomeScene		= 0x00010000;
	private const uint		ActiveMyInfoScene		= 0x00000001;
	private const uint		ActiveFriendsScene		= 0x00000002;
	private const uint		ActiveShopScene			= 0x00000004;
	private const uint		ActiveNewsScene			= 0x00000008;
	private const uint		ActiveOptionScene		= 0x00000010;
	private const uint		ActiveOtherGamesScene	= 0x00000020;
	private const uint		ActiveLoginScene		= 0x00000040;
	
	
	// ------------------------------
	// Define delegate
	// ------------------------------
	public	delegate	void	ConnectedEventHandler(bool bRelease);
	
	// ------------------------------
	// Attribute
	// ------------------------------
	public	static NewsSocketProcess	Instance = null;
	
	public	event	ConnectedEventHandler	OnConnectedEvent;
	
	/// <summary>
	/// Slot i handles packet ID IK.CONNECTED + i; an ID with a null slot is logged and skipped.
	/// </summary>
	private	ProtocolEventCall[]		ptFunc;	// 프로토콜 이벤트함수 배열
	/// <summary>
	/// Filled by GameSocket.GetPacket; element 0 holds the packet ID used for dispatch.
	/// </summary>
	private	int[]					m_iData;
	/// <summary>
	/// Payload of the current packet, parsed by the R_INFO_* constructors inside the handlers.
	/// </summary>
	private	ByteBuffer[]			m_bytebuffer;
	
	private uint					ActiveSceneChange;
	
	/// <summary>
	/// Gates polling in Update; set to true in Awake and again in _rec_ConnectEnd.
	/// </summary>
	private	bool					bSocketProcessEnable;

	// ------------------------------
	// MonoBehaviour Override
	// ------------------------------
	void Awake() {
		
		Instance = this;
		
		ActiveSceneChange		= 0;
		bSocketProcessEnable	= true;
		
		ptFunc			= new ProtocolEventCall[eventMaxLimited];
		m_iData			= new int[2];
		m_bytebuffer	= new ByteBuffer[1];
		m_bytebuffer[0] = new ByteBuffer();
		
		InitializeDelegate();
	}
	
	void Start() {
	}

	private bool SetPEHandler(int index, ProtocolEventCall pEvent) {

		// IDs are stored relative to IK.CONNECTED; an ID below it, or 1024 or more above it, is
		// logged and rejected.
		index -= (int)IK.CONNECTED;	
		if (index < 0 || index >= eventMaxLimited) {
			Debug.Log("NewsSocketProcess:SetPEHandler, #ERROR index = " + index);
			return false;	
		}
		
		ptFunc[index] = pEvent;
		
		return true;	
	}

	private void InitializeDelegate() {
		
		// Clears the table so that unregistered IDs reach the "have no func" log.
		for (int i=0; i<eventMaxLimited; i++) { ptFunc[i] = null; }
		
		SetPEHandler((int)IK.CONNECTED, _rec_Connected);
		SetPEHandler((int)IK.CONNECTEDEND, _rec_ConnectEnd);
		SetPEHandler((int)IK.REQERR, _rec_ReqError);
		SetPEHandler((int)IK.NEWSREQ, _rec_Info_NewsReq);
		SetPEHandler((int)IK.EVENTREQ, _rec_Info_EventReq);
		SetPEHandler((int)IK.INFO_MYPAGEREQ, _rec_Info_MyPageReq);
	}
	
	void Update() {
		
		if(GameSocket.isActive == true && bSocketProcessEnable == true) {
			SocketProcess();
		}
	}
	
	// ------------------------------
	// Private
	// ------------------------------
	private	void	SocketProcess() {
		
		// Time builds up until it reaches 0.05 s, after which at most one packet is read, so no
		// more than about 20 packets a second are handled.
		GameSocket.timer += Time.deltaTime;
		if(GameSocket.timer < 0.05f)	return;
		
		GameSocket.counter++;
		GameSocket.timer = 0f;
		
		if (GameSocket.GetPacket(m_iData, m_bytebuffer) == false) return;
		
		// Uses the same offset as SetPEHandler; an ID outside the table is logged and dropped.
		int	index = m_iData[0] - (int)IK.CONNECTED;
		if (index < 0 || index >= eventMaxLimited) {
			Debug.Log("NewsSocketProcess:SocketProcess, #ERROR ID=" + m_iData[0]);
			return;	
		}
		
		if (ptFunc[index] != null) {
			ptFunc[index]();
		}
		else {
			IK	ik = (IK)(m_iData[0]);
			Debug.Log("SOCKET : IK.CODE = " + ik + ",  have no func");
		}
		
	}

	private	void	_rec_Connected() {
		Debug.Log("R_INFO_CONNECTED...");
		// Passes true so that each subscribed send callback unsubscribes itself before it sends.
		if(OnConnectedEvent != null)	OnConnectedEvent(true);
	}
	
	private	void	_rec_ConnectEnd() {
		Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
		
		// The socket is closed before any scene loads; with no pending flag nothing else happens.
		GameSocket.End();
		
		if (ActiveSceneChange != 0) {
			bSocketProcessEnable = true;
			if((ActiveSceneChange & ActiveMainHomeScene) != 0) {
				gPTBuffer.SceneMainHome();
			}
			if((ActiveSceneChange & ActiveMyInfoScene) != 0) {
				gPTBuffer.SceneMyInfo();
			}
			if((ActiveSceneChange & ActiveFriendsScene) != 0) {
				gPTBuffer.SceneFriends();
			}
			if((ActiveSceneChange & ActiveShopScene) != 0) {
				gPTBuffer.SceneStore();
			}
			if((ActiveSceneChange & ActiveOptionScene) != 0) {
				gPTBuffer.SceneOption();
			}
			if((ActiveSceneChange & ActiveOtherGamesScene) != 0) {
				gPTBuffer.SceneOtherGames();
			}
			if((ActiveSceneChange & ActiveLoginScene) != 0) {
				gPTBuffer.SceneLogin();
			}
		}
	}
	
	private	void	_rec_ReqError() {
		
		R_INFO_REQERR	rinfo = new R_INFO_REQERR(m_bytebuffer);

		PANLoading.Instance.EnableWindow(false);
		// Error code 2 switches the message box to the login network type before the error text is
		// shown.
		if(rinfo.nERRCODE == 2) {
			PANMsgBox.Instance.Set_NetMsg(MSG_TYPE.LOGIN);
		}
		PANMsgBox.Instance.MessageBox(string.Empty, rinfo.szERRMSG);
	}

	public	void	DestroyConnect() {

		GameSocket.End();
	}

	public	bool	isReadyConnection() {
		return GameSocket.isActive;
	}

	public	bool	ReadyConnection() {
		
		if (GameSocket.isActive == true) {
			return true;
		}
		
		// After a connect starts, the loading circle stays up until a reply handler hides it.
		PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
		
		if (GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort) == false) {
			PANLoading.Instance.EnableWindow(false);
			return false;
		}
		
		return true;
	}
	
	public	void	ResetConnection() {
		
		// Drops every pending send callback, so the next CONNECTED fires none of them.
		OnConnectedEvent = null;
		
		if (GameSocket.isActive == true) {
			GameSocket.End();
		}
	}

	public	void	GotoSceneMainHome() {
		
		// Without a connection the scene loads at once. The flag is set in both cases, and on an
		// open connection the load waits for CONNECTEDEND.
		if(isReadyConnection() == false) {
			gPTBuffer.SceneMainHome();
		}
		
		ActiveSceneChange |= ActiveMainHomeScene;
	}

	void OnApplicationPause(bool bPause) 
	{
		// Only resuming, not pausing, calls into the Android activity.
		if (bPause == true)
			return;
		
		if (gPTBuffer.isPlatformAndroid() == true)
		{
			JavaCallTest.Instance.activity.Call("callTest", "screen set");
		}
		else if(gPTBuffer.isPlatformIOS() == true)
		{
		}
	}

	// ------------------------------
	// Public
	// ------------------------------
	public	void	PP_NewsReq() {
		
		// On an open socket the request goes out directly with false, because no callback was
		// subscribed.
		if(isReadyConnection() == true) {
			connectedForNewsReq(false);
			return;
		}
		
		OnConnectedEvent += connectedForNewsReq;
		// Starts the connect attempt as if the user had answered yes.
		OnQA_NewsReq(QA_ACK.YES);
		
	}
	private	void	OnQA_NewsReq(QA_ACK ack) {
		// A non-yes answer from the retry dialog withdraws the pending callback.
		if(ack != QA_ACK.YES) {
			OnConnectedEvent -= connectedForNewsReq;
			return;
		}

		if(ReadyConnection() == false) {
			// The connect failed, so the dialog calls this method again with the user's answer;
			// this repeats until a connect starts or the user declines.
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_NewsReq);
		}
	}
	
	private	void	connectedForNewsReq(bool bReleaseEvent) {
		
		Debug.Log("NewsSocketProcess:connectedForNewsReq, call event ...");
		
		// True only when fired through OnConnectedEvent; removing itself stops a later connection
		// from sending the request again.
		if(bReleaseEvent == true) {
			OnConnectedEvent -= connectedForNewsReq;
		}
		
		S_INFO_NEWSREQ	sinfo = new S_INFO_NEWSREQ();
		
		sinfo.szID		= gPTBuffer.szLoginID;
		sinfo.szSID		= gPTBuffer.szLoginPW;
		sinfo.nLANG		= (int)gPTBuffer.curLanguage;
		
		sinfo.send();
		
		Debug.Log("Send S_INFO_NEWSREQ ...");
	}

	private	void	_rec_Info_NewsReq() {
		
		R_INFO_NEWSREQ	rinfo = new R_INFO_NEWSREQ(m_bytebuffer);
		
		Debug.Log("R_INFO_NEWSREQ, count=" + rinfo.lNEWS.Count);

		for(int ii=0; ii<rinfo.lNEWS.Count; ii++) {
			NewsInterface.Instance.AddNews(rinfo.lNEWS[ii]);
		}

		// An empty reply closes the connection. On a first visit the screen falls through to the
		// event list, which reconnects; otherwise only the loader is hidden.
		if(rinfo.lNEWS.Count == 0) {
			PANEL_ScrollMessage.Instance.ShowMessage(LTEXTMSG.get(LTEXTMSGIDX.NO_NEWS_INFO));
			ResetConnection();
			if(NewsInterface.Instance.GetIsFirst()) {
				NewsInterface.Instance.SetMode(false);
			}
			else {
				PANLoading.Instance.EnableWindow(false);
			}
		}
		else {
			// Items are appended before SetNewsMode renders, so the focused index points at a real
			// item.
			NewsInterface.Instance.SetNewsMode();
			PANLoading.Instance.EnableWindow(false);
		}
	}
	
	// ------------------------------
	// Req EVENTREQ
	// ------------------------------
	public	void	PP_EventReq() {
		
		if(isReadyConnection() == true) {
			connectedForEventReq(false);
			return;
		}
		
		OnConnectedEvent += connectedForEventReq;
		OnQA_EventReq(QA_ACK.YES);
	}
	private	void	OnQA_EventReq(QA_ACK ack) {
		if(ack != QA_ACK.YES) {
			OnConnectedEvent -= connectedForEventReq;
			return;
		}
		
		if(ReadyConnection() == false) {
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_EventReq);
		}
	}
	
	private	void	connectedForEventReq(bool bReleaseEvent) {
		
		Debug.Log("NewsSocketProcess:connectedForEventReq, call event ...");
		
		if(bReleaseEvent == true) {
			OnConnectedEvent -= connectedForEventReq;
		}
		
		S_INFO_EVENTREQ	sinfo = new S_INFO_EVENTREQ();
		
		sinfo.szID		= gPTBuffer.szLoginID;
		sinfo.szSID		= gPTBuffer.szLoginPW;
		sinfo.nLANG		= (int)gPTBuffer.curLanguage;
		
		sinfo.send();
		
		Debug.Log("Send S_INFO_EVENTREQ ...");
	}

	private	void	_rec_Info_EventReq() {
		
		R_INFO_EVENTREQ	rinfo = new R_INFO_EVENTREQ(m_bytebuffer);
		
		Debug.Log("R_INFO_EVENTREQ, count=" + rinfo.lNEWS.Count);

		for(int ii=0; ii<rinfo.lNEWS.Count; ii++) {
			NewsInterface.Instance.AddEvent(rinfo.lNEWS[ii]);
		}

		// Unlike news, an empty event reply keeps the connection open, and the loader is hidden in
		// both cases.
		if(rinfo.lNEWS.Count == 0) {
			PANEL_ScrollMessage.Instance.ShowMessage(LTEXTMSG.get(LTEXTMSGIDX.NO_EVENT_INFO));
		}
		else {
			NewsInterface.Instance.SetEventMode();
		}

		PANLoading.Instance.EnableWindow(false);
	}

	// ------------------------------
	// Req Info MyPage
	// ------------------------------
	public	void	PP_MyPageReq() {
		
		if(isReadyConnection() == true) {
			connectedForMyPageReq(false);
			return;
		}
		
		OnConnectedEvent += connectedForMyPageReq;
		OnQA_MyPageReq(QA_ACK.YES);
	}
	private	void	OnQA_MyPageReq(QA_ACK ack) {
		if(ack != QA_ACK.YES) {
			OnConnectedEvent -= connectedForMyPageReq;
			return;
		}
		
		if(ReadyConnection() == false) {
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MyPageReq);
		}
	}
	
	private	void	connectedForMyPageReq(bool bReleaseEvent) {
		
		Debug.Log("NewsSocketProcess:connectedForMyPageReq, call event ...");
		
		if(bReleaseEvent == true) {
			OnConnectedEvent -= connectedForMyPageReq;
		}
		
		S_INFO_MYPAGEREQ	sinfo = new S_INFO_MYPAGEREQ();
		
		sinfo.szID		= gPTBuffer.szLoginID;
		sinfo.szSID		= gPTBuffer.szLoginPW;
		sinfo.nLANG		= (int)gPTBuffer.curLanguage;
		// Of the three requests, only the my-page request carries a game code.
		sinfo.szGAMECODE = gPTBuffer.GetGameCode();
		
		sinfo.send();
		
		Debug.Log("Send S_INFO_MYPAGEREQ ...");
	}
	
	private	void	_rec_Info_MyPageReq() {
		
		R_INFO_MYPAGEREQ	rinfo = new R_INFO_MYPAGEREQ(m_bytebuffer);

		PANLoading.Instance.EnableWindow(false);
		// Stores the reply for MyInfoInterface and sets the MyInfo flag; the scene itself loads
		// when CONNECTEDEND arrives.
		MyInfoInterface.MYINFO = rinfo;
		gPTBuffer.INFO_CONNECT.stMYOPTION = rinfo.stMYOPTION;
		ActiveSceneChange |= ActiveMyInfoScene;
	}
}
