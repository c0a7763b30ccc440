/*
 * Polls the login socket and sends each incoming packet to a handler chosen by packet ID. Awake
 * builds a 1024-slot handler table, indexed by packet ID minus IK.CONNECTED, and registers four
 * handlers. While GameSocket is active and processing is enabled, Update fetches at most one
 * packet every 0.05 s into shared buffers, and the handler parses those buffers. A Connected
 * packet triggers the login request built from saved settings. ConnectRequest records the server's
 * reply and marks the login as done. ConnectEnd closes the socket and, if the login is done, stops
 * processing and moves to the main home scene.
 */
using UnityEngine;

/// <summary>
/// LoginSocketProcess.cs
/// </summary> 
 
public class LoginSocketProcess : MonoBehaviour 
{
    /// <summary>
    /// Table size; only IDs from IK.CONNECTED to IK.CONNECTED + 1023 can be dispatched.
    /// </summary>
    const int eventMaxLimited = 1024;

    public static LoginSocketProcess Instance;
    private ProtocolEventCall [] ptFunc;
    /// <summary>
    /// GetPacket writes the packet ID into m_iData[0], which SocketProcess reads.
    /// </summary>
    private int[]                m_iData;
    /// <summary>
    /// One buffer is shared by every packet; a handler must parse it inside its own call, before
    /// the next poll overwrites it.
    /// </summary>
    private ByteBuffer[]         m_bytebuffer;

    /// <summary>
    /// Cleared once the login finishes, so no packets are handled after the scene change starts.
    /// </summary>
    private bool bSocketProcessEnable; 

//  ************************************************************************************************ 
	void Awake() 
    {
        Instance = this;

        ptFunc       = new ProtocolEventCall[eventMaxLimited]; 
        m_iData      = new int              [2]; 
        m_bytebuffer = new ByteBuffer       [1]; 
        m_bytebuffer[0] = new ByteBuffer(); 

        InitializeDelegate();
        bSocketProcessEnable = true; 
    }


	// Use this for initialization
	void Start () 
    {

	}

// 컨텐츠에서 사용하는 델리게이트 
//  ************************************************************************************************
    //  등록함수 
	private bool SetPEHandler( int index, ProtocolEventCall pEvent )
	{	
		// IDs are stored relative to IK.CONNECTED; for example, IK.CONNECTED + 3 maps to slot 3.
		index -= (int)IK.CONNECTED; //  서버분기 값임을 나타낸다. 
        // Out-of-range IDs are logged and refused with false; InitializeDelegate ignores the
        // return value.
        if ( index < 0 || index >= eventMaxLimited )
        {
            Debug.Log("LoginSocketProcess:SetPEHandler, #ERROR index = " + index); 
            return false; 
        }
		// Registering the same ID twice keeps only the later handler.
		ptFunc[index] = pEvent;
		return true;
	}

	//  package library 함수 등록 모음
	//  ***********************************/
	private void InitializeDelegate()
	{
		//  **********************
		//   2. 4000 번대 ( 데이타 계 ) 
		//  **********************

		//	  Base
		for(int i=0; i<eventMaxLimited; i++)
		{			
			// Every slot starts null, so only the IDs registered below are dispatched.
			ptFunc[i] = null;
		}

        SetPEHandler((int)IK.CONNECTED		        ,new ProtocolEventCall(_rec_Connected	        ));	
        SetPEHandler((int)IK.CONNECTEDEND	        ,new ProtocolEventCall(_rec_ConnectEnd	        ));	
        SetPEHandler((int)IK.CONNECTREQ	        ,new ProtocolEventCall(_rec_ConnectRequest	    ));	
        SetPEHandler((int)IK.REQERR		        ,new ProtocolEventCall(_rec_ReqError	        ));	
    }

    //  차후 패킷을 받아 처리할때 사용 
	void Update () 
	{
        // 패킷을 받아 처리
        if ( GameSocket.isActive && bSocketProcessEnable )
		{
			SocketProcess();
		}
	}


	void SocketProcess()
	{
		// The timer adds up frame times; at 60 fps (about 0.0167 s per frame) it reaches 0.05
		// after roughly three frames, so at most about 20 packets are handled per second.
		GameSocket.timer+=Time.deltaTime;

		if(GameSocket.timer < 0.05f) //  CPU 자원을 아끼기 위해 0.05초 단위로 패킷을 처리한다.
		{
			return;
		}
		
		GameSocket.counter++;
		// The timer is reset to zero rather than reduced by 0.05, so any time left over from this
		// frame is dropped.
		GameSocket.timer = 0; 

		if ( !GameSocket.GetPacket(m_iData, m_bytebuffer) ) return;//  가져올 패킷이 없으면 리턴 

		// Uses the same offset as SetPEHandler, so registration and dispatch agree on slots.
		int index = m_iData[0] - (int)IK.CONNECTED;
		
		if( index < 0 || index >= eventMaxLimited )
		{
			Debug.Log("LoginSocketProcess:SocketProcess, #ERROR ID=" + m_iData[0]); 
			return; 
		}

		if( ptFunc[index] != null)
		{
			ptFunc[index]();
		}
		else 
		{
			// Unregistered IDs are logged by enum name and the packet is dropped.
			IK code = (IK)m_iData[0]; 
			Debug.Log("SOCKET : IK.CODE = " + code + ",  have no func"); 
		}
	}
// 패킷 처리 델리게이트
//  **************************[ #1. 인증 #100 ]*********************************
    void _rec_Connected()
	{
		R_INFO_CONNECTED rec_packet = new R_INFO_CONNECTED(m_bytebuffer); 

        // Sends the login with gPTBuffer.szLoginID and szLoginPW, so both must be set before the
        // connection reaches this point.
        _req_InfoLogin( gPTBuffer.szLoginID, gPTBuffer.szLoginPW);  
	}

    void _rec_ConnectEnd()
	{
		// The socket is ended on every ConnectEnd; the scene changes only if _rec_ConnectRequest
		// has already set bInfoLogin.
		GameSocket.End();

        if ( gPTBuffer.bInfoLogin)
        {
            // Processing is disabled before the scene change, so later Update calls stop
            // dispatching.
            bSocketProcessEnable = false; 
            gPTBuffer.SceneMainHome(); 
        }
	}

	void _rec_ConnectRequest()
	{
		Debug.Log("LoginSocketProcess:R_INFO_CONNECTREQ.."); 

		// Keeps the parsed reply in gPTBuffer and copies the user IP from its notice info into
		// stMyInfo.
		gPTBuffer.INFO_CONNECT = new R_INFO_CONNECTREQ(m_bytebuffer);

        gPTBuffer.bInfoLogin = true;

        gPTBuffer.stMyInfo.szIp = gPTBuffer.INFO_CONNECT.stNOTICEINFO.szUSERIP;
	}

    void _rec_ReqError()
    {
        R_INFO_REQERR rec_packet = new R_INFO_REQERR(m_bytebuffer); 
        // Hides the loading panel, shows the error text with its packet number, and reopens the
        // login panel.
        PANLoading.Instance.EnableWindow(false);

        PANMsgBox.Instance.MessageBox("packet No. " + rec_packet.nPACKETNUM, rec_packet.szERRMSG); 
        PANLogin.Instance.EnableWindow(true); 
    }

    void _req_InfoLogin(string szID, string szPwd)
	{
        stMYINFO stResult = gPTBuffer.stMyInfo; 
        // Each setting counts as true only when the stored value is exactly 1; every other value,
        // including 0, gives false.
        stResult.bFullScreen         = Config.getInt(CONFIGIDX.FULLSCREEN    ) == 1 ? true : false; 
        stResult.bDisInvite          = Config.getInt(CONFIGIDX.DIS_INVITE    ) == 1 ? true : false; 
        stResult.bDisAllMsg          = Config.getInt(CONFIGIDX.DIS_ALLMSG    ) == 1 ? true : false; 
        stResult.bDisGameMsg         = Config.getInt(CONFIGIDX.DIS_GAMEMSG   ) == 1 ? true : false; 
        stResult.bSound              = Config.getInt(CONFIGIDX.SOUND         ) == 1 ? true : false; 
        stResult.bVoice              = Config.getInt(CONFIGIDX.VOICE         ) == 1 ? true : false; 
        stResult.nCharacterNum       = Config.getInt(CONFIGIDX.CHARACTERNUM  );  
        stResult.bAutoShow           = Config.getInt(CONFIGIDX.AUTOSHOW      ) == 1 ? true : false; 

        // The updated settings are stored back into gPTBuffer.stMyInfo before the request is sent.
        gPTBuffer.stMyInfo = stResult; 
   
		S_INFO_CONNECTREQ send_packet = new S_INFO_CONNECTREQ(); 
		send_packet.szID       = szID; 
		// The password travels in the szSID field.
		send_packet.szSID      = szPwd; 
		send_packet.nDEVICETYPE = gPTBuffer.GET_DEVICETYPE_CODE();
		send_packet.szGAMECODE = gPTBuffer.GetGameCode();
		// The version is "S", the game code, a dot and thisVer; for example, game code "X" and
		// thisVer "1.2" give "SX.1.2".
		send_packet.szVERSION  = "S" + gPTBuffer.GetGameCode() + "." + gPTBuffer.thisVer; 
		send_packet.szPROVIDEID= gPTBuffer.partnerID;
        send_packet.nLANG      = (int)gPTBuffer.curLanguage; 

		send_packet.send();
        Debug.Log("S_INFO_CONNECTREQ...");
	}

    void OnApplicationPause(bool bPause)
    {
        // Only resuming (bPause false) is handled; pausing returns at once.
        if ( bPause )
        {
            return; 
        }

        if( gPTBuffer.isPlatformAndroid())
        {
            // On Android this calls the Java method "callTest" with "screen set" through the
            // activity; the iOS branch does nothing.
            JavaCallTest.Instance.activity.Call("callTest", "screen set");
        }
        else if ( gPTBuffer.isPlatformIOS() )
        {
        }
    }

}
