/*
 * Routes store-related server traffic for a Unity scene. Each frame it polls GameSocket for at
 * most one packet, looks up a receive handler in a table indexed by packet ID, and lets that
 * handler parse the shared byte buffer and update UI or game state. Outgoing requests all follow
 * one pattern: a public PP_ method sends at once if the socket is active. Otherwise it subscribes
 * a send callback to OnConnectedEvent and opens a connection, retrying through a yes/no dialog on
 * failure. Scene-change flags set along the way are acted on when the server signals the
 * connection end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoreSocketProcess : MonoBehaviour {

	public delegate void ConnectedEventHandler (bool bRelease);
	/// <summary>
	/// Holds the pending send callbacks; several requests made while disconnected all fire on the
	/// same CONNECTED packet.
	/// </summary>
	public event ConnectedEventHandler OnConnectedEvent;

	/// <summary>
	/// Size of the handler table: packet IDs from IK.CONNECTED up to IK.CONNECTED + 1023 can have a
	/// handler, and any others are rejected and logged.
	/// </summary>
	private const int eventMaxLimited = 1024;
	//Update Event ID
	public static StoreSocketProcess Instance;
	/// <summary>
	/// Handler table indexed by packet ID minus IK.CONNECTED; a null slot means the packet is
	/// logged and dropped.
	/// </summary>
	private ProtocolEventCall [] ptFunc = null;

	/// <summary>
	/// Receive header filled by GameSocket.GetPacket; element 0 is read as the packet ID.
	/// </summary>
	private int [] m_iData = null;
	/// <summary>
	/// Single receive buffer overwritten by every GetPacket; each _rec_ handler parses its response
	/// object from it during dispatch, before the next packet is read.
	/// </summary>
	private ByteBuffer [] m_bytebuffer = null;
	
	/// <summary>
	/// Arguments for the save-transaction send are parked in fields because the connect callback
	/// only takes a bool; a second PP_SaveTransaction before the connection comes up overwrites
	/// them.
	/// </summary>
	private int saveTransactionType = 0;
	private string saveTransactionID = string.Empty;
	/// <summary>
	/// Item code held for connectedForPurchasingReq for the same reason.
	/// </summary>
	private string purchasingItemCode = string.Empty;
	//Active Scene attribute.
	private const uint ActiveMainHomeScene		= 0x00010000;
	private const uint ActiveMyInfoScene		= 0x00000001;
	private const uint ActiveFriendsScene		= 0x00000002;
	private const uint ActiveShopScene			= 0x00000004;
	private const uint ActiveNewsScene			= 0x00000008;
	private const uint ActiveOptionScene		= 0x00000010;
	private const uint ActiveOtherGamesScene	= 0x00000020;
	private const uint ActiveLoginScene			= 0x00000040;
	/// <summary>
	/// Bitwise OR of the Active*Scene flags; set by GotoSceneMainHome and the my-page response, and
	/// read by _rec_ConnectEnd to pick which scenes to open after the socket closes.
	/// </summary>
	private uint ActiveSceneChange = 0;
	/// <summary>
	/// Gates SocketProcess; set true in Awake and again in _rec_ConnectEnd.
	/// </summary>
	private bool bSocketProcessEnable = false;
	
	/// <summary>
	/// Publishes the singleton and builds the handler table in Awake, so other objects' Start
	/// methods can already use Instance and its PP_ methods.
	/// </summary>
	void Awake ()
	{
		Instance	= this;
		ActiveSceneChange = 0;
		bSocketProcessEnable = true;

		ptFunc = new ProtocolEventCall [eventMaxLimited];
		//Allocate ReceiveBuffer
		m_iData = new int[2];
		m_bytebuffer = new ByteBuffer [1];
		m_bytebuffer[0] = new ByteBuffer();

		InitializeDelegate();
	}
	// Use this for initialization
	void Start () {
	}
	
	// Event Handler : Various event handling is done here.
	bool SetPEHandler(int index, ProtocolEventCall pEvent)
	{
		// Converts the packet ID to a table slot, so IK.CONNECTED itself maps to slot 0.
		// Out-of-range IDs are logged and the call returns false without touching the table.
		index -= (int)IK.CONNECTED;
		if ( index<0 || index>=eventMaxLimited ) {
			Debug.Log("StoreSocketProcess:SetPEHandler, #ERROR index = "+index);
			return false;
		}
		
		ptFunc[index] = pEvent;
		return true;
	}
	
	/// <summary>
	/// Callback Function for Protocol Event Handler
	/// </summary>
	void InitializeDelegate ()
	{
		// Clears every slot first so unregistered IDs stay null and fall through to the "have no
		// func" log in SocketProcess.
		for (int i = 0; i < eventMaxLimited; i++) ptFunc[i] = null;
		//socket
		SetPEHandler( (int)IK.CONNECTED, new ProtocolEventCall(_rec_Connected));
		SetPEHandler( (int)IK.CONNECTEDEND, new ProtocolEventCall(_rec_ConnectEnd));
		SetPEHandler( (int)IK.REQERR, new ProtocolEventCall(_rec_ReqError));
		
		SetPEHandler( (int)IK.INFO_SHOPINFOREQ, new ProtocolEventCall(_rec_Info_ShopInfo));
		SetPEHandler( (int)IK.INFO_REFRESHMINIUSERINFO, new ProtocolEventCall(_rec_RefreshMiniUserInfo));
		SetPEHandler( (int)IK.INFO_MYPAGEREQ, new ProtocolEventCall(_rec_Info_MyPageReq));
		SetPEHandler( (int)IK.INFO_PURCHASINGREQ, new ProtocolEventCall(_rec_Info_PurchasingReq));
		SetPEHandler( (int)IK.INFO_PLAYITEMINFOREQ, new ProtocolEventCall(_rec_Info_PlayItemInfoReq));
		SetPEHandler( (int)IK.INFO_IABPENDINGCHECK, new ProtocolEventCall(_rec_Info_IABPendingCheck));
	}

	void Update()
	{
		// Polling stops entirely while no socket is open, so the throttle timer does not advance
		// between connections either.
		if ( GameSocket.isActive==false ) return;
		if ( !bSocketProcessEnable ) return;
		SocketProcess();
	}
	
	// Socket Data Handling
	void SocketProcess ()
	{
		// Throttle: at most one packet is dispatched per 0.05 s of accumulated frame time. At 60
		// fps that is about every third frame, so roughly 20 packets per second at most.
		GameSocket.timer += Time.deltaTime;
		if (GameSocket.timer < 0.05f) {
			return;
		}
		GameSocket.counter++;
		GameSocket.timer = 0.0f;
		// When no packet is waiting, the call ends here; the timer has already been reset, so the
		// next poll is another 0.05 s away.
		if ( !GameSocket.GetPacket(m_iData, m_bytebuffer) ) return;
		
		// Same slot mapping as SetPEHandler; an ID out of range is logged and discarded.
		int index = m_iData[0]-(int)IK.CONNECTED;
		if ( index>=eventMaxLimited || index<0 ) {
			Debug.Log("StoreSocketProcess:SocketProcess, #ERROR ID="+m_iData[0]);
			return;
		}
		else if ( ptFunc[ index ]!=null ) { 
			ptFunc[ index ]();
		} else {
			// Cast back to IK only for the log, so the name of the unhandled code is printed.
			IK k = (IK)m_iData[0];
			Debug.Log("SOCKET : IK.CODE = " + k + ",  have no func");
		}
	}

	#region S(send server), R(receive server) CALLBACK MESSAGE FROM SERVER
	void _rec_Connected ()
	{
		Debug.Log("R_INFO_CONNECTED...");
		// Raises the event with true so each pending send callback removes itself after sending;
		// without that it would fire again on the next connection.
		if ( this.OnConnectedEvent!=null ) this.OnConnectedEvent(true);
	}
	
	void _rec_ConnectEnd()
	{
		Debug.Log("R_INFO_CONNECTEDEND.. : socket close");
		// Closes the socket before acting on the scene flags.
		GameSocket.End();
		//If active scene change playing, redirect active scene.
		if ( ActiveSceneChange!=0 ) {
			bSocketProcessEnable = true;	//Re-enable receive event
			
			if ( (ActiveSceneChange&ActiveMainHomeScene)!=0 ) gPTBuffer.SceneMainHome();
			if ( (ActiveSceneChange&ActiveMyInfoScene)!=0 ) gPTBuffer.SceneMyInfo();
			if ( (ActiveSceneChange&ActiveFriendsScene)!=0 ) gPTBuffer.SceneFriends();
			if ( (ActiveSceneChange&ActiveNewsScene)!=0 ) gPTBuffer.SceneNews();
			if ( (ActiveSceneChange&ActiveOptionScene)!=0 ) gPTBuffer.SceneOption();
			if ( (ActiveSceneChange&ActiveOtherGamesScene)!=0 ) gPTBuffer.SceneOtherGames();
			if ( (ActiveSceneChange&ActiveLoginScene)!=0 ) gPTBuffer.SceneLogin();
		}
	}
	
	void _rec_ReqError()
	{
		// Any request error hides the loading indicator. Code 2 switches the message box to the
		// login message type, and code 30 sets OnBuyCash on the top panel as the box's next event;
		// every code then shows the server's error text.
		R_INFO_REQERR r = new R_INFO_REQERR(m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		if ( r.nERRCODE==2 ) {
			PANMsgBox.Instance.Set_NetMsg( MSG_TYPE.LOGIN );
		} else if ( r.nERRCODE==30 ) {
			PANMsgBox.Instance.SetNextEvent(PANEL_LayerTop.Instance.gameObject, "OnBuyCash");
		}
		PANMsgBox.Instance.MessageBox(string.Empty, r.szERRMSG);
	}
	#endregion
	
	
	
	//#########################################################################
	//#########################################################################
	//#########################################################################
	public void DestroyConnect()
	{
		GameSocket.End();
	}

	public bool isReadyConnection()
	{
		return GameSocket.isActive;
	}
	
	/// <summary>
	/// Returns true when already connected or when Connect succeeds. Success only means the
	/// connection was opened; the send itself happens later, when the CONNECTED packet raises
	/// OnConnectedEvent. The loading circle stays up until a response handler hides it, and is
	/// hidden here only on failure.
	/// </summary>
	public bool ReadyConnection()
	{
		if ( GameSocket.isActive ) return true;
		
		PANLoading.Instance.EnableShow( LOADING_TYPE.ONLY_CIRCLE, true );
		if ( GameSocket.Connect(gPTBuffer.serverIP, gPTBuffer.serverPort) == false ) {
			PANLoading.Instance.EnableWindow(false);
			return false;
		}
		return true;
	}
	
	public void ResetConnection()
	{
		// Drops every pending send callback before closing, so requests queued while disconnected
		// are never sent.
		OnConnectedEvent = null;
		if ( GameSocket.isActive ) GameSocket.End();
	}

	public void GotoSceneMainHome ()
	{
		// Without a connection the main home scene opens at once. The flag is set either way, so
		// it is acted on again when a CONNECTEDEND packet reaches _rec_ConnectEnd.
		if ( isReadyConnection()==false ) {
			gPTBuffer.SceneMainHome ();
		}
		ActiveSceneChange |= ActiveMainHomeScene;
	}

	public void PP_StoreInfo ()
	{
		// This pattern is shared by every PP_ method: send immediately if connected; otherwise
		// subscribe the send callback, then try to connect.
		if ( isReadyConnection() ) {
			connectedForStoreInfo ( false );
			return;
		}
		
		OnConnectedEvent += connectedForStoreInfo;
		OnQA_StoreInfo ( QA_ACK.YES );
	}
	void OnQA_StoreInfo ( QA_ACK ack )
	{
		// A No in the reconnect dialog unsubscribes and falls back to the main home scene; the
		// other OnQA_ methods only unsubscribe.
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForStoreInfo;
			GotoSceneMainHome ();
			return;
		}
		if ( ReadyConnection()==false ) {
			// A failed connect shows a yes/no reconnect dialog whose answer calls this method
			// again, so Yes retries and No takes the branch above.
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_StoreInfo );
		}
	}
	/// <summary>
	/// bReleaseEvent is true when called from OnConnectedEvent, so the handler removes itself and
	/// runs once per connection; direct calls pass false.
	/// </summary>
	void connectedForStoreInfo (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForStoreInfo, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForStoreInfo;
		
		S_INFO_SHOPINFO2 s = new S_INFO_SHOPINFO2 ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		s.nDEVICEID = gPTBuffer.GET_DEVICETYPE_CODE();
		s.send();
		Debug.Log("Send S_INFO_SHOPINFO ... ");
	}
	void _rec_Info_ShopInfo ()
	{
		R_INFO_SHOPINFO r = new R_INFO_SHOPINFO (m_bytebuffer);
		Debug.Log("R_INFO_SHOPINFO ... GameItem coutn = "+r.lGAMEITEM.Count );
		// Hides the loading circle that ReadyConnection may have shown, then passes the parsed
		// shop data to the store UI.
		PANLoading.Instance.EnableWindow(false);
		StoreInterface.Instance.UpdateShopInfo( r );
	}

	public void PP_SaveTransaction ( int nTYPE, string tID )
	{
		saveTransactionType		= nTYPE;
		saveTransactionID		= tID;
		if ( isReadyConnection() ) {
			connectedForSaveTransaction ( false );
			return;
		}
		
		OnConnectedEvent += connectedForSaveTransaction;
		OnQA_SaveTransaction ( QA_ACK.YES );
	}
	void OnQA_SaveTransaction ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForSaveTransaction;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_SaveTransaction );
		}
	}
	void connectedForSaveTransaction(bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForSaveTransaction, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForSaveTransaction;
		
		S_INFO_SAVETRANSACTION s = new S_INFO_SAVETRANSACTION ();
		s.szID				= gPTBuffer.szLoginID;
		s.szSID				= gPTBuffer.szLoginPW;
		s.nLANG				= (int)gPTBuffer.curLanguage;
		s.nTYPE				= saveTransactionType;
		s.szTRANSACTIONID	= saveTransactionID;
		s.send();
		Debug.Log("Send S_INFO_SAVETRANSACTION ... szTRANSACTIONID="+s.szTRANSACTIONID );
	}

	public void PP_RefreshMiniUserInfo()
	{
		if ( isReadyConnection() ) {
			connectedForRefreshMiniUserInfo ( false );
			return;
		}
		
		OnConnectedEvent += connectedForRefreshMiniUserInfo;
		OnQA_RefreshMiniUserInfo ( QA_ACK.YES );
	}
	void OnQA_RefreshMiniUserInfo ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForRefreshMiniUserInfo;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_RefreshMiniUserInfo );
		}
	}
	void connectedForRefreshMiniUserInfo (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForRefreshMiniUserInfo, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForRefreshMiniUserInfo;
		
		S_INFO_REFRESHMINIUSERINFO s = new S_INFO_REFRESHMINIUSERINFO ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		s.send();
		Debug.Log("Send S_INFO_REFRESHMINIUSERINFO ... ");
	}
	void _rec_RefreshMiniUserInfo ()
	{
		R_INFO_REFRESHMINIUSERINFO r = new R_INFO_REFRESHMINIUSERINFO (m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		// Coin and game money arrive as high and low halves and are passed to the store UI
		// unchanged. Heart counts and charge time go into the shared GameHeartInfo, and only the
		// focused panel is refreshed, with the heart shop taking precedence.
		StoreInterface.Instance.SetCoinGameMoney ( r.stUSERINFO.nCOIN_H, r.stUSERINFO.nCOIN_L, r.stUSERINFO.nGAMEMONEY_H, r.stUSERINFO.nGAMEMONEY_L );
		gPTBuffer.GameHeartInfo.iMaxGameCount	= r.nMAXGAMECNT;
		gPTBuffer.GameHeartInfo.iCurGameCount	= r.nCURGAMECNT;
		gPTBuffer.GameHeartInfo.iChargeTime		= r.nCHARGETIME;
		if ( StoreHeartShop.Instance.isFocus () ) StoreHeartShop.Instance.UpdateGameHeartInfo ();
		else if ( StorePPCardSMS.Instance.isFocus () ) StorePPCardSMS.Instance.UpdateGameHeartInfo ();
	}

	public void PP_MyPageReq()
	{
		if ( isReadyConnection() ) {
			connectedForMyPageReq ( false );
			return;
		}
		
		OnConnectedEvent += connectedForMyPageReq;
		OnQA_MyPageReq ( QA_ACK.YES );
	}
	void OnQA_MyPageReq ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForMyPageReq;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_MyPageReq );
		}
	}
	void connectedForMyPageReq (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForMyPageReq, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForMyPageReq;
		
		S_INFO_MYPAGEREQ s = new S_INFO_MYPAGEREQ ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		s.send();
		Debug.Log("Send S_INFO_MYPAGEREQ ... ");
	}
	void _rec_Info_MyPageReq ()
	{
		R_INFO_MYPAGEREQ r = new R_INFO_MYPAGEREQ (m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		// Stores the page data for MyInfoInterface and flags the MyInfo scene, which opens only
		// once the server's CONNECTEDEND packet reaches _rec_ConnectEnd.
		MyInfoInterface.MYINFO = r;
		gPTBuffer.INFO_CONNECT.stMYOPTION = r.stMYOPTION;
		ActiveSceneChange |= ActiveMyInfoScene;
	}
	
	//OnApplicationPause(true)일때 백그라운드 상태이고, OnApplicationPause(false) 일대 포어그라운드 상태이다.
	void OnApplicationPause(bool bPause)
	{
		// Only a resume refreshes the play-item info, which goes through the same
		// connect-if-needed path as the other requests.
		if ( bPause==true ) return;
		
		PP_PlayItemInfoReq ();

		if ( gPTBuffer.isPlatformAndroid() )
			JavaCallTest.Instance.activity.Call( "callTest", "screen set");
	}

	public void PP_PurchasingReq ( string szItemCode )
	{
		purchasingItemCode = szItemCode;
		if ( isReadyConnection() ) {
			connectedForPurchasingReq ( false );
			return;
		}
		
		OnConnectedEvent += connectedForPurchasingReq;
		OnQA_PurchasingReq ( QA_ACK.YES );
	}
	void OnQA_PurchasingReq ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForPurchasingReq;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_PurchasingReq );
		}
	}
	void connectedForPurchasingReq (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForPurchasingReq, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForPurchasingReq;
		
		S_INFO_PURCHASINGREQ s = new S_INFO_PURCHASINGREQ ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		s.szITEMCODE = purchasingItemCode;
		s.send();
		Debug.Log("Send S_INFO_PURCHASINGREQ ... item code="+purchasingItemCode );
	}
	void _rec_Info_PurchasingReq ()
	{
		R_INFO_PURCHASINGREQ r = new R_INFO_PURCHASINGREQ (m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		// Shows the server's result text whatever the outcome of the purchase; no state is changed
		// here.
		PANMsgBox.Instance.MessageBox(string.Empty, r.szRESULTMSG);
	}

	public void PP_PlayItemInfoReq ()
	{
		if ( isReadyConnection() ) {
			connectedForPlayItemInfoReq ( false );
			return;
		}
		
		OnConnectedEvent += connectedForPlayItemInfoReq;
		OnQA_PlayItemInfoReq ( QA_ACK.YES );
	}
	void OnQA_PlayItemInfoReq ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForPlayItemInfoReq;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_PlayItemInfoReq );
		}
	}
	void connectedForPlayItemInfoReq (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForPlayItemInfoReq, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForPlayItemInfoReq;
		
		S_INFO_PLAYITEMINFOREQ s = new S_INFO_PLAYITEMINFOREQ ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		s.send();
		Debug.Log("Send S_INFO_PLAYITEMINFOREQ ... ");
	}
	void _rec_Info_PlayItemInfoReq ()
	{
		R_INFO_PLAYITEMINFOREQ r = new R_INFO_PLAYITEMINFOREQ (m_bytebuffer);
		// Same heart-info update as _rec_RefreshMiniUserInfo, but without the money fields and
		// with the loading circle hidden last.
		gPTBuffer.GameHeartInfo.iMaxGameCount	= r.nMAXGAMECNT;
		gPTBuffer.GameHeartInfo.iCurGameCount	= r.nCURGAMECNT;
		gPTBuffer.GameHeartInfo.iChargeTime		= r.nCHARGETIME;
		if ( StoreHeartShop.Instance.isFocus () ) StoreHeartShop.Instance.UpdateGameHeartInfo ();
		else if ( StorePPCardSMS.Instance.isFocus () ) StorePPCardSMS.Instance.UpdateGameHeartInfo ();
		PANLoading.Instance.EnableWindow(false);
	}

	public void PP_IABPendingCheck ()
	{
		if ( isReadyConnection() ) {
			connectedForIABPendingCheck ( false );
			return;
		}
		
		OnConnectedEvent += connectedForIABPendingCheck;
		OnQA_IABPendingCheck ( QA_ACK.YES );
	}
	void OnQA_IABPendingCheck ( QA_ACK ack )
	{
		if ( ack!=QA_ACK.YES ) {
			OnConnectedEvent -= connectedForIABPendingCheck;
			return;
		}
		if ( ReadyConnection()==false ) {
			PANEL_NetReconnector.Instance.MessageYesNo(
				LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT), OnQA_IABPendingCheck );
		}
	}
	void connectedForIABPendingCheck (bool bReleaseEvent)
	{
		Debug.Log("StoreSocketProcess:connectedForIABPendingCheck, call event ...");
		if ( bReleaseEvent ) OnConnectedEvent -= connectedForIABPendingCheck;
		
		S_INFO_IABPENDINGCHECK s = new S_INFO_IABPENDINGCHECK ();
		s.szID = gPTBuffer.szLoginID;
		s.szSID = gPTBuffer.szLoginPW;
		s.nLANG = (int)gPTBuffer.curLanguage;
		s.szGAMECODE = gPTBuffer.GetGameCode();
		// Sends the single pending order ID currently held by StoreAppleIAP; the reply is read as
		// a list of IDs.
		s.lORDERID = StoreAppleIAP.Instance.lIABPendingOrderid;
		s.send();
		Debug.Log("Send S_INFO_IABPENDINGCHECK ... ");
	}
	void _rec_Info_IABPendingCheck ()
	{
		R_INFO_IABPENDINGCHECK r = new R_INFO_IABPENDINGCHECK (m_bytebuffer);
		PANLoading.Instance.EnableWindow(false);
		
		// Rebuilds the consume list from scratch on each reply. For each pending order ID the
		// server returns, the first local purchase whose orderId contains that ID as a substring
		// moves from purchasesList to the consume list; IDs with no match are skipped. For
		// example, two IDs of which one matches leave one purchase to consume and one fewer in
		// purchasesList.
		StoreAppleIAP.Instance.lNeedConsumePurchase.Clear();
		for ( int i=0; i<r.lPENDINGORDERID.Count; i++ ) {
			GooglePurchase purchase = null;
			for ( int n=0; n<GoogleIABEventListener.purchasesList.Count; n++ ) {
				if ( GoogleIABEventListener.purchasesList[n].orderId.Contains( r.lPENDINGORDERID[i].szVALUE ) ) {
					purchase = GoogleIABEventListener.purchasesList[n];
					StoreAppleIAP.Instance.lNeedConsumePurchase.Add( purchase );
					break;
				}
			}
			
			// Removal waits until the inner loop has ended, so purchasesList is not modified while
			// it is being indexed.
			if ( purchase!=null ) {
				GoogleIABEventListener.purchasesList.Remove( purchase );
			}
		}

		// Set even when nothing matched, so the next IAB step runs with a possibly empty consume
		// list.
		StoreAppleIAP.eIABStep = IAB_STEP.IAB_PENDING_BILLING_CONSUME_REQ;
	}

}
