/*
 * Carries the options screen's server traffic over the shared GameSocket. Awake builds a 1024-slot
 * table of handlers keyed by packet id, and Update takes at most one packet every 0.05 s and
 * dispatches it. Each request (version info, my page, push setting) either sends at once when the
 * socket is up, or subscribes its sender to OnConnectedEvent, connects, and sends when the
 * CONNECTED packet arrives. Replies update OptionInterface and Config. Scene changes flagged while
 * connected wait in a bit mask until the server ends the connection.
 */
using UnityEngine;

public class OptionSocketProcess : MonoBehaviour
{
	public static OptionSocketProcess Instance	= null;
	/// <summary>
	/// Handler table size: packet ids from IK.CONNECTED up to IK.CONNECTED + 1023 fit.
	/// </summary>
	private const int eventMaxLimited	= 1024;
	private ProtocolEventCall[] ptFunc	= null;
	/// <summary>
	/// Filled by GameSocket.GetPacket. Element 0 holds the packet id used for dispatch.
	/// </summary>
	private int[] m_iData				= null;
	/// <summary>
	/// A single payload buffer, reused for every packet and handed to each reply constructor.
	/// </summary>
	private ByteBuffer[] m_bytebuffer	= null;	
	/// <summary>
	/// Version string kept by PP_VersionInfoReq until the sender runs, which may be after a later
	/// connect.
	/// </summary>
	private string szThisVersion		= null;
	/// <summary>
	/// Single-bit flags, ORed into ActiveSceneChange.
	/// </summary>
	private const uint ActiveMainHomeScene	= 0x00010000;
	private const uint ActiveMyInfoScene	= 0x00000001;
	private const uint ActiveFriendsScene	= 0x00000002;
	private const uint ActiveShopScene		= 0x00000004;
	private const uint ActiveNewsScene		= 0x00000008;
	private const uint ActiveOptionScene	= 0x00000010;
	private const uint ActiveOtherGamesScene= 0x00000020;
	private const uint ActiveLoginScene		= 0x00000040;
	/// <summary>
	/// Pending scene switches, ORed in while connected and carried out in _rec_ConnectEnd once the
	/// server ends the session.
	/// </summary>
	private uint ActiveSceneChange			= 0;
	private bool bSocketProcessEnable		= false;
	

	//delegate declaration
	public delegate void ConnectedEventHandler(bool bRelease);

	//event declaration    
	public event ConnectedEventHandler OnConnectedEvent;


	void Awake()
	{
		Instance			= this;
		ActiveSceneChange	= 0x00000000;
		bSocketProcessEnable	= true;
		ptFunc				= new ProtocolEventCall[eventMaxLimited];
		m_iData				= new int[2];
		m_bytebuffer		= new ByteBuffer[1];
		m_bytebuffer[0]		= new ByteBuffer();
		
		InitializeDelegate();
	}
	void Start()
	{
	}
	private bool SetPEHandler(int index, ProtocolEventCall pEvent)
	{
		// Handlers are stored relative to IK.CONNECTED, which itself goes to slot 0. Ids below it,
		// or 1024 or more past it, are rejected and logged.
		index	-= (int)IK.CONNECTED;
		if(index < 0 || index >= eventMaxLimited) {
			Debug.Log("OptionSocketProcess:SetPEHandler, #ERROR index = "+index);
			return false;
		}
		ptFunc[index]	= pEvent;
		
		return true;
	}
	private void InitializeDelegate()
	{
		//clear
		for(int i=0; i<eventMaxLimited; i++) {
			ptFunc[i]	= null;
		}
		//register
		SetPEHandler((int)IK.CONNECTED,	new ProtocolEventCall(_rec_Connected));
		SetPEHandler((int)IK.CONNECTEDEND,	new ProtocolEventCall(_rec_ConnectEnd));
		SetPEHandler((int)IK.REQERR,	new ProtocolEventCall(_rec_ReqError));
		//command ok
		SetPEHandler((int)IK.VERSIONINFOREQ,	new ProtocolEventCall(_rec_Info_VersionInfoReq));
		SetPEHandler((int)IK.INFO_MYPAGEREQ,	new ProtocolEventCall(_rec_Info_MyPageReq));
		SetPEHandler((int)IK.SETPUSHMESSAGE,	new ProtocolEventCall(_rec_Info_SetPushMessage));
	}
	// Update is called once per frame
	void Update ()
	{
		// Polling needs both an open socket and the enable flag.
		if(GameSocket.isActive && bSocketProcessEnable) {
			SocketProcess();
		}
	}
	private void SocketProcess()
	{
		// GameSocket.timer and counter are static on GameSocket, not per instance, and they pace
		// the polling at no more than one packet per 0.05 s.
		GameSocket.timer	+= Time.deltaTime;
		if(GameSocket.timer < 0.05f) {
			return;
		}
		GameSocket.counter++;
		GameSocket.timer	= 0;

		if(!GameSocket.GetPacket(m_iData, m_bytebuffer)) {
			return;
		}

		// Uses the same offset as SetPEHandler. Ids outside the table are logged and dropped; ids
		// inside it with no handler are logged by name.
		int index		= m_iData[0] - (int)IK.CONNECTED;
		if(index < 0 || index >= eventMaxLimited) {
			Debug.Log("OptionSocketProcess:SocketProcess, #ERROR ID="+m_iData[0]);
			return;
		}

		if(ptFunc[index] != null) {
			ptFunc[index]();
		} else {
			IK ik	= (IK)m_iData[0];
			Debug.Log("SOCKET : IK.CODE = "+ik+",  have no func");
		}
	}
	private void _rec_Connected()
	{
		Debug.Log("R_INFO_CONNECTED...");
		// Each subscribed sender receives true and removes itself. The invocation list is fixed
		// when the event is raised, so these removals do not skip the other senders.
		if(OnConnectedEvent != null) {
			OnConnectedEvent(true);
		}
	}
	private void _rec_ConnectEnd()
	{
		Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
		// The server ending the session closes the socket here, and any scene flags gathered while
		// connected are then acted on. If several bits are set, each matching scene call runs in
		// the order listed.
		GameSocket.End();
		if(ActiveSceneChange != 0) {
			bSocketProcessEnable	= true;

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
			if((ActiveSceneChange & ActiveNewsScene) != 0) {
				gPTBuffer.SceneNews();
			}
			if((ActiveSceneChange & ActiveOtherGamesScene) != 0) {
				gPTBuffer.SceneOtherGames();
			}
			if((ActiveSceneChange & ActiveLoginScene) != 0) {
				gPTBuffer.SceneLogin();
			}
		}
	}
	private void _rec_ReqError()
	{
		R_INFO_REQERR PEData	= new R_INFO_REQERR(m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		// Error code 2 also marks the message box as a login-type network message before the
		// server's text is shown.
		if(PEData.nERRCODE == 2) {
			PANMsgBox.Instance.Set_NetMsg(MSG_TYPE.LOGIN);
		}
		PANMsgBox.Instance.MessageBox(string.Empty, PEData.szERRMSG);
	}
	public void DestroyConnect()
	{
		GameSocket.End();
	}

	public bool isReadyConnection()
	{
		return GameSocket.isActive;
	}
	/// <summary>
	/// Returns true if a socket is already active or Connect succeeds; in the second case the
	/// loading circle stays up for a reply to hide. A failed connect hides the circle and returns
	/// false. True does not mean the CONNECTED packet has arrived.
	/// </summary>
	public bool ReadyConnection()
	{
		if(GameSocket.isActive) {
			return true;
		}

		PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, true);
		if(!GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort)) {
			PANLoading.Instance.EnableWindow(false);
			return false;
		}
		return true;
	}
	public void ResetConnection()
	{
		// Drops every pending sender before closing, so none fires on a later connection.
		OnConnectedEvent	= null;
		if (GameSocket.isActive) {
			GameSocket.End();
		}
	}
	public void GotoSceneMainHome()
	{
		// Without a session the scene switches at once. With a session open, the switch waits for
		// _rec_ConnectEnd to see this flag.
		if(!isReadyConnection()) {
			gPTBuffer.SceneMainHome();
		}
		ActiveSceneChange	|= ActiveMainHomeScene;
		
	}
	public void PP_VersionInfoReq(string szVer)
	{
		szThisVersion	= szVer;
		// When connected, it sends now and passes false, because the sender was never subscribed.
		// Otherwise it subscribes first and then connects, so the CONNECTED reply finds the
		// sender.
		if(isReadyConnection()) {
			connectedForVersionInfoReq(false);
			return;
		}
		OnConnectedEvent	+= connectedForVersionInfoReq;
		OnQA_VersionInfoReq(QA_ACK.YES);
	}
	/// <summary>
	/// Retry loop: when a connect fails, the reconnector asks the user, and Yes calls back here to
	/// try again. Any other answer unsubscribes the pending sender. The other two OnQA methods work
	/// the same way.
	/// </summary>
	private void OnQA_VersionInfoReq(QA_ACK ack)
	{
		if(ack != QA_ACK.YES) {
			OnConnectedEvent	-= connectedForVersionInfoReq;
			return;
		}
		if(!ReadyConnection()) {
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_VersionInfoReq);
		}
	}
	private void connectedForVersionInfoReq(bool bReleaseEvent)
	{
		Debug.Log("OptionSocketProcess:connectedForVersionInfoReq, call event ...");
		// True only when raised from OnConnectedEvent. The sender then unsubscribes itself, so it
		// sends once per connection.
		if(bReleaseEvent) {
			OnConnectedEvent	-= connectedForVersionInfoReq;
		}
		S_INFO_VERSIONINFOREQ sData	= new S_INFO_VERSIONINFOREQ();
		sData.szID			= gPTBuffer.szLoginID;
		sData.szSID			= gPTBuffer.szLoginPW;
		sData.nLANG			= (int)gPTBuffer.curLanguage;
		sData.szVERSION		= szThisVersion;
		sData.send();
		Debug.Log("Send S_INFO_VERSIONINFOREQ ...  ver = "+szThisVersion);
	}
	private void _rec_Info_VersionInfoReq()
	{
		R_INFO_VERSIONINFOREQ PEData	= new R_INFO_VERSIONINFOREQ(m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		Debug.Log("R_INFO_VERSIONINFOREQ, index = "+PEData.nINDEX);
		// Index 1 from the server means a newer build, and OptionInterface then starts the
		// blinking version mark.
		if(PEData.nINDEX == 1) {
			OptionInterface.Instance.EnableVersionMark(true);
		}
	}
	private void OnApplicationPause(bool bPause)
	{
		// On resume only, Android builds call the Java activity's callTest method.
		if(bPause) return;
		if(gPTBuffer.isPlatformAndroid())
			JavaCallTest.Instance.activity.Call("callTest", "screen set");
	}

	/// <summary>
	/// Follows the same connect-or-send pattern as PP_VersionInfoReq.
	/// </summary>
	public void PP_MyPageReq()
	{
		if(isReadyConnection()) {
			connectedForMyPageReq(false);
			return;
		}
		OnConnectedEvent	+= connectedForMyPageReq;
		OnQA_MyPageReq(QA_ACK.YES);
	}
	private void OnQA_MyPageReq(QA_ACK ack)
	{
		if(ack != QA_ACK.YES) {
			OnConnectedEvent	-= connectedForMyPageReq;
			return;
		}
		if(!ReadyConnection()) {
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MyPageReq);
		}
	}
	private void connectedForMyPageReq(bool bReleaseEvent)
	{
		Debug.Log("OptionSocketProcess:connectedForMyPageReq, call event ...");
		if(bReleaseEvent) {
			OnConnectedEvent	-= connectedForMyPageReq;
		}
		S_INFO_MYPAGEREQ sData	= new S_INFO_MYPAGEREQ();
		sData.szID				= gPTBuffer.szLoginID;
		sData.szSID				= gPTBuffer.szLoginPW;
		sData.nLANG				= (int)gPTBuffer.curLanguage;
		sData.szGAMECODE		= gPTBuffer.GetGameCode();
		sData.send();
		Debug.Log("Send S_INFO_MYPAGEREQ ...");
	}
	private void _rec_Info_MyPageReq()
	{
		R_INFO_MYPAGEREQ PEData	= new R_INFO_MYPAGEREQ(m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		MyInfoInterface.MYINFO	= PEData;
		gPTBuffer.INFO_CONNECT.stMYOPTION	= PEData.stMYOPTION;
		// The reply is stored for the MyInfo screen, but the switch to that screen waits for the
		// connection end handled in _rec_ConnectEnd.
		ActiveSceneChange		|= ActiveMyInfoScene;
	}
	
	public void PP_SetPushMessage()
	{
		if(isReadyConnection()) {
			connectedForSetPushMessage(false);
			return;
		}
		OnConnectedEvent	+= connectedForSetPushMessage;
		OnQA_SetPushMessage(QA_ACK.YES);
	}
	private void OnQA_SetPushMessage(QA_ACK ack)
	{
		if(ack != QA_ACK.YES) {
			OnConnectedEvent	-= connectedForSetPushMessage;
			return;
		}
		if(!ReadyConnection()) {
			PANEL_NetReconnector.Instance.MessageYesNo(LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_SetPushMessage);
		}
	}
	private void connectedForSetPushMessage(bool bReleaseEvent)
	{
		Debug.Log("OptionSocketProcess:connectedForSetPushMessage, call event ...");
		if(bReleaseEvent) {
			OnConnectedEvent	-= connectedForSetPushMessage;
		}
		S_INFO_SETPUSHMESSAGE sData	= new S_INFO_SETPUSHMESSAGE();
		sData.szID				= gPTBuffer.szLoginID;
		sData.szSID				= gPTBuffer.szLoginPW;
		sData.nLANG				= (int)gPTBuffer.curLanguage;
		sData.szGAMECODE		= gPTBuffer.GetGameCode();
		// Device type is 1 for iOS and 2 for Android; on other platforms the field keeps its
		// default.
		if(gPTBuffer.isPlatformIOS()) {
			sData.nDEVICETYPE	= 1;
		} else if(gPTBuffer.isPlatformAndroid()) {
			sData.nDEVICETYPE	= 2;
		}	

		// Sends the value the caller already wrote to Config, so callers must set OPTION_PUSH
		// before calling PP_SetPushMessage.
		sData.nSETRECEIVE	= Config.getInt(CONFIGIDX.OPTION_PUSH);
		sData.szDEVICEID	= gPTBuffer.szPushDeviceId;

		sData.send();
		Debug.Log("Send S_INFO_SETPUSHMESSAGE ...");
	}
	private void _rec_Info_SetPushMessage()
	{
		R_INFO_SETPUSHMESSAGE PEData	= new R_INFO_SETPUSHMESSAGE(m_bytebuffer);
		// On success the server's value becomes both the stored setting and the switch state. A
		// confirmed off on Android also unregisters with the native push plugin.
		if(PEData.nISSUCCESS == 1) { 
			Config.setInt(CONFIGIDX.OPTION_PUSH, PEData.nSETVALUE);
			OptionInterface.Instance.SetSwitchPush(PEData.nSETVALUE==1?true:false);
			if(PEData.nSETVALUE == 0 && gPTBuffer.isPlatformAndroid()) {
				JavaCallTest.Instance.RegPushMsg(false);
			}
		} else { // ( on failure the value sent back is the inverse of the setting )
			// For example, a reply with nSETVALUE 0 leaves 1 stored. The switch is not repainted
			// in this branch.
			Config.setInt(CONFIGIDX.OPTION_PUSH, PEData.nSETVALUE==1?0:1);
		}
		if(PEData.nISSUCCESS == 0) {
			PANEL_ScrollMessage.Instance.ShowMessage(PEData.szRESULTMSG);
		}
		// The loading circle shown by the push handlers is hidden whatever the outcome.
		PANLoading.Instance.EnableShow(LOADING_TYPE.ONLY_CIRCLE, false);
	}
}
