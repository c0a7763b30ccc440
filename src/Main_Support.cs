using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ButtonInfo
{
	public         float         nHandle;					// 버튼 Key 값
	public         Texture       tTexture;
	public         int           nLayer;
	public         int           nPosX;
	public         int           nPosY;
	public         bool          bShow;						// 보인/안보인 표시
	public         bool          bDown;						// 누른상태 여부
}

[System.Serializable]
public class ImageInfo
{
	public         int           nIndex;						// Index
	public         Texture       tTexture;
	public         int		     nLayer;						// Layer Level (0 ~ 4) (첫 번째 숫자는 Type - 0 - label, 1 - button) (두 번째는 Level)
	public         int           nPosX;
	public         int           nPosY;
	public         int           nFrameSX;
	public         int           nFrameSY;
	public         int           nFrameCnt;					// 소스 프레임 수 (1 ~ )
	public         bool          bShow;						// 보였는지 / 안보였는지
}

[System.Serializable]
public class ListInfo
{
	public        Vector2       ptListPos;					// 좌표
	public        Vector2       ptListSize;					// Size
	public        Vector2[]     ptColSize;					// Col Size
	public		  bool		    bComboMode;					// Combo true : Combobox Mode (SAFIE용)
	public        string        szColImg;					// Image 이름. ~01.png 는 앞에 이름
	public        string        szCurColImg;					// Image 이름. ~01.png 는 앞에 이름
}

/*
 * Custom Combo Box 정보 입니다.
 * 
 */
[System.Serializable]
public class CustomListInfo
{
	public        Vector2       ptListPos;		// 좌표
	public        Vector2       ptListSize;		// Size
	public        Rect[]		rtColPos;		// Col Size
}
[System.Serializable]
public class RoomListData
{
	
		public int nIndex;
		public string szId1;
		public string szMoney1;
		public string szPicture1;
		public string szId2;
		public string szMoney2;
		public string szPicture2;
		public string szId3;
		public string szMoney3;
		public string szPicture3;
		public string szId4;
		public string szMoney4;
		public string szPicture4;
		public string szAnte;
		public int nRule1;
		public int nRule2;
		public int nRule3;
		public int nRule4;
		public int nRule5;

		private RoomListData(int Index)
		{
			nIndex		= Index;
			szId1		= string.Empty;
			szMoney1	= string.Empty;
			szPicture1	= string.Empty;
			szId2 		= string.Empty;
			szMoney2	= string.Empty;
			szPicture2	= string.Empty;
			szId3		= string.Empty;
			szMoney3	= string.Empty;
			szPicture3	= string.Empty;
			szId4		= string.Empty;
			szMoney4	= string.Empty;
			szPicture4	= string.Empty;
			szAnte		= string.Empty;
			nRule1		= 0;
			nRule2		= 0;
			nRule3		= 0;
			nRule4		= 0;
			nRule5 		= 0;
		
	}
}

[System.Serializable]
public class stPATTERN
{
	public int nPattern;

	public stPATTERN()
	{
		nPattern = 0;
	}
}

public struct stRoomListPt
{
	public Rect rtBack;
	public Rect rtId;
	public Rect rtPicture;
	public Rect rtMoney;

	public stRoomListPt(Rect Back, Rect Id, Rect Pic, Rect Money)
	{
		rtBack		= Back;
		rtId		= Id;
		rtPicture	= Pic;
		rtMoney		= Money;
	}
}
public class ListLine
{
	public int   nIndex;
	public stCol[] stCol;

	/// <summary>
	/// Every column starts with empty strings instead of null.
	/// </summary>
	public ListLine(int Index, int ColSize)
	{
		nIndex 		= Index;
		stCol		= new stCol[ColSize];
		for(int i = 0; i < ColSize; i++)
		{
			stCol[i].szContent	= string.Empty;
			stCol[i].szImg		= string.Empty;
		}
	}
}
/// <summary>
/// Point with a marker that tells a constructed value apart from default.
/// </summary>
public struct Point
	{

		private bool _isSet;

		public float x;
		public float y;

		public Point(float x1,float y1)
		{
			// Set only by this constructor, so default(Point) has it false.
			_isSet = true;
			this.x = x1;
			this.y = y1;
		}
		
		public override string ToString()
		{
			return string.Format("{0},{1}", x, y);
		}
		
		/// <summary>
		/// Empty is default, so IsNothing is true for it. Zero has IsNothing false.
		/// </summary>
		public static Point Empty {
			get {
				return default(Point);
			}
		}
		public static Point Zero {
			get {
				return new Point(0f,0f);
			}
		}
		/// <summary>
		/// True only for a Point that did not come from the constructor.
		/// </summary>
		public bool IsNothing {
			get {
				return !_isSet;
			}	
		}
		/// <summary>
		/// Keeps only the position of the Rect and drops its size.
		/// </summary>
		public static explicit operator Point (Rect val) {
				return new Point(val.x,val.y);
			
		}
		
}
public class stGAMEINFO
{
	public int	nNo;
	public string szTitle;
	public string szPwd;
	public int	nCurUserCnt;
	public int	nMaxUser;
	public int	nRule1;
	public int	nRule2;
	public int	nRule3;
	public int	nRule4;
	public int	nRule5;
	public int	nCurObsCnt;
	public int	nMaxObsCnt;
	public bool	bPrivate;
	public long nLimit_MIN;
	public long nPanMoney;

	public stGAMEINFO(){
		nNo = 0;
		szTitle = string.Empty;
		szPwd = string.Empty;
		nCurUserCnt = 0;
		nMaxUser = 0;
		nRule1 = 0;
		nRule2 = 0;
		nRule3 = 0;
		nRule4 = 0;
		nRule5 = 0;
		nCurObsCnt = 0;
		nMaxObsCnt = 0;
		bPrivate = false;
		nLimit_MIN = 0;
		nPanMoney = 0;
	}
	public void clear (){
		nNo = 0;
		szTitle = string.Empty;
		szPwd = string.Empty;
		nCurUserCnt = 0;
		nMaxUser = 0;
		nRule1 = 0;
		nRule2 = 0;
		nRule3 = 0;
		nRule4 = 0;
		nRule5 = 0;
		nCurObsCnt = 0;
		nMaxObsCnt = 0;
		bPrivate = false;
		nLimit_MIN = 0;
		nPanMoney = 0;
}
}

public class stGAMESTATE
{
	public GSTEP		nStep;				// 게임상태
	/// <summary>
	/// Can hold -1 or other values that are not a seat index.
	/// </summary>
	public int			nCurrentTurn;		// 현재 진행중인 유저 :  -1, 또는 다른 수를 목적으로 표시하는 경우도 있음.
	public int			nGameCnt;			// 게임중(1), 대기중(0), 등등 확인용
	public int			nPlayerCnt;			// 게임을 진행하는 유저 수
	public int			nSunSerial;			// 선 카운터
	public int			nOpenFirst;			// 첫째오픈 (선발생?)
	public bool			bReq_Start;			// 자동시작을 위해서 시작 신호를 보냈느냐?
	public float		fAutoStart;			// 자동시작 대기 시간
	public int			nMyJokbo;			// 족보
	public bool			bLight;				// 2.7 Add toung 맞추기 애니
	
	public stGAMESTATE(){
		nStep			= GSTEP.IS_STOP;
		fAutoStart		= 0.0f;
		nGameCnt		= 0;
		bReq_Start		= false;
		nSunSerial		= 0;
		nCurrentTurn	= 0;
		nPlayerCnt		= 0;
		nOpenFirst		= 0;
		// -1 means no hand has been set yet.
		nMyJokbo		= -1;
		bLight			= false;
	}
	public void clear (){
		nStep			= GSTEP.IS_STOP;
		fAutoStart		= 0.0f;
		nGameCnt		= 0;
		bReq_Start		= false;
		nSunSerial		= 0;
		nCurrentTurn	= 0;
		nPlayerCnt		= 0;
		nOpenFirst		= 0;
		nMyJokbo		= -1;
		bLight			= false;
	}
}

public class stJACKPOT
{
	public bool bIsJackpot;
	public float fTime;
	public long nMoney;
	
	public stJACKPOT() {
		bIsJackpot = false;
		fTime = 0.0f;
		nMoney = 0;
	}
}

public class stROOODATA
{
	public bool		bDataEmpty;		// 빈 데이타도 있음 (y)
	public bool		bIsPlay;		// 방정보가 변경됨..
	public int		nNo;			// 방번호
	public string	szRoomName;		// 방제목
	public string	szPwd;			// 비밀번호
	public string	szLimitMoney;	// 입장제한금액 구간
	public int		nopt;
	public int		nState;			// 0: wait, 1: play
	public int		nHost;
	public long		nMoney;
	public long		nMaxMoney;
	public int		nBetMoney;
	public bool		bIP_block;
	public int		nPrivate;
	public int		nCurUserCnt;	// 현재 인원
	public int		nMaxUser;		// 10명별로 한줄로 끊어지기 때매
	public int		nCurWatcher;	// 현재 참관 인원
	public int		nMaxWatcher;
	public int		nRule1;
	public int		nRule2;
	public int		nRule3;
	public int		nRule4;
	public int		nRule5;
	public string	szId1;	//3
	public string	szId2;	// 한게임에는 안사용.. 궁합처럼 여러정보를 일단 짤까쓰기..
	public string	szId3;
	public string	szId4;
	public string	szName1;	//3
	public string	szName2;	// 한게임에는 안사용.. 궁합처럼 여러정보를 일단 짤까쓰기..
	public string	szName3;
	public string	szName4;
	public int		nSex1;
	public int		nSex2;
	public int		nSex3;
	public int		nSex4;
	public int		nAVTIDX1;	//3
	public int		nAVTIDX2;	// 한게임에는 안사용.. 궁합처럼 여러정보를 일단 짤까쓰기..
	public int		nAVTIDX3;
	public int		nAVTIDX4;
	public int		nHiMoney1;
	public int		nLoMoney1;
	public long		n64Money1;
	public int		nHiMoney2;
	public int		nLoMoney2;
	public long		n64Money2;
	public int		nHiMoney3;
	public int		nLoMoney3;
	public long		n64Money3;
	public int		nHiMoney4;
	public int		nLoMoney4;
	public long		n64Money4;
	public int		nEHiMoney;
	public int		nELoMoney;
	public long		n64EntryMoney;
	public long		nTableMoney;
	public long		n64LimitMoney;
	public long		nAnteMoney;
	public int		nFrame;
	public Rect		rtRect;

	public stROOODATA(){}
}

public class stITEM
{
	public string	szCode;
	public string	szName;
	public string	szDetail;
	public string	szLimitDate;
	public int		nID;
	public int		nCode;
	public int		nCount;
	public int		nHour;
	public int		nMin;
	public bool		bUse;
	public bool		bWeb;
	public int 		nPlatinum;

	public stITEM ()
	{
		szCode = string.Empty;
		szName = string.Empty;
		szDetail = string.Empty;
		szLimitDate = string.Empty;
		nID = 0;
		nCode = 0;
		nCount = 0;
		nHour = 0;
		nMin = 0;
		bUse = false;
		bWeb = false;
		nPlatinum = 0;
	}
}
public class stCHANNELDATA
{
	public string	szName;
	public string	szIp;
	public int		nPort;
	public int		nChannel;		// 몇 채널인지 체크용
	public int		nCurUser;
	public int		nMaxUser;
	public int		nState;			// 0: wait, 1: play

	public stCHANNELDATA(){}
}

public class stENTRY
{
	public int		nIndex;			// 몇번째 index냐 (실제 유저가 가지고 있음.)
	public bool		bEnable;
	public int		nChannel;		// 채널 번호
	public string	szText;
	public stENTRY(){}
}

public class stMAKEROOM
{		// ANTE info. & ITEM LIST
	public string	szName;
	public string	szPrivateNo;
	public bool		bOpen;
	public long		nMoney;		// 1500만점 기준
	public int		nMaxUser;
	public int		nMaxWatcher;
	public int		nRule1;
	public int		nRule2;
	public int		nRule3;
	public int		nRule4;
	public int		nRule5;
	public bool		bisCreated;
	public ANTE		csANTE;
	public List<stITEM>	lItemList;
	public bool		bIpblock;

	/// <summary>
	/// By default a new room has 4 players and 5 watchers.
	/// </summary>
	public stMAKEROOM(){
		szName = string.Empty;
		szPrivateNo = string.Empty;
		bOpen = false;
		nMoney = 0;
		nMaxUser = 4;
		nMaxWatcher = 5;
		nRule1 = 0;
		nRule2 = 0;
		nRule3 = 0;
		nRule4 = 0;
		nRule5 = 0;
		bisCreated = false;
		csANTE = new ANTE();
		lItemList = new List<stITEM>();
		bIpblock = false;
	}
	public void item_clear() {
		lItemList.Clear();
	}
	/// <summary>
	/// The ante and the item list are reset only when bAll is true. Otherwise they are kept for the
	/// next room.
	/// </summary>
	public void clear(bool bAll) 
	{
		szName = string.Empty;
		szPrivateNo = string.Empty;
		bOpen = false;
		nMoney = 0;
		nMaxUser = 4;
		nMaxWatcher = 5;
		nRule1 = 0;
		nRule2 = 0;
		nRule3 = 0;
		nRule4 = 0;
		nRule5 = 0;
		bisCreated = false;
		bIpblock = false;
		if(bAll) {
			csANTE.clear();
			item_clear();
		}
	}
}

public class stDELAY_TIME
{
	/// <summary>
	/// This wait should match the server's auto-start time.
	/// </summary>
	public float fGame_AutoStart = 2.0f; // 게임 자동 시작 (서버 타임과 동일)

	public float fMini_Toggle;	// 0.4f
	public float fMini_Blend;	// 2 * x / mini_toggle;

	public float fJ_Info_Move;	// 0.2f
	
	public float fCard_Move;	// 0.3f
	public float fCard_Div;		// 0.05f
	public float fCard_delay;	// 0.5f
	public float fCard_setupe;	// 0.3f
	public float fCard_sort;	// 0.5f
	public float fCard_select;	// 0.2
	public float fCard_swap;	// 0.3f
	public float fCard_blend;	// 0.3f

	public float fChip_Move;	// 0.2f
	public float fChip_Blend; 	// 1.0f sec

	public float fPlay_Betting; // 0.5f Sec
	public float fBet_Delay;	// 0.0f Sec
	public float fAutoBet_Delay;// 0.5f

	public float fCard_jokbo;	// 0.4f

	public float fR_Money;		// 1.0f
	public float fR_Money_Blend;
	public float fR_Money_Move; // test 0.1f
	
	public float fR_ChipMove;	// 0.2f
	public float fR_ChipBlend; //	0.3f
	public float fR_ChipDelay;	// 0.3f
	public float fR_ChipStay; //	0.1f

	public float fResultDelay;
}
