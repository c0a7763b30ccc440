using UnityEngine;

/// <summary>
/// Board-king event progress. All counters are read as longs, and nANI alone is read as a byte.
/// </summary>
public class R_EVENT {
	/*
	#define			CMD_EVENT				1540	// 보드킹 & 세이프점수 진행 상황
	{
		FSTR_ID			szSZID;					// 보드킹이벤트 totSZID	아이디(닉네임)
		int				nTOTAL;					// 보드킹이벤트 full_count 연속횟수
		int				nTODAY;					// 보드킹이벤트 one_count금일 연속횟수
		int				nTODAY_MAX;				// 보드킹이벤트 오늘 최대 연속횟수 (계난 상관없음)
		int				nGAME;					// 보드킹이벤트 game_count 게임횟수
		int				nGAME_MAX;				// 보드킹이벤트 게임동안 최대 연속횟수
		char			nANI;					// 보드킹이벤트 murph_xx.ani 몇번째 ani 파일을 플레이할 것인가
	};
	*/
	public string szSZID;
	public int nTOTAL;
	public int nTODAY;
	public int nTODAY_MAX;
	public int nGAME;
	public int nGAME_MAX;
	public int nANI;
	public R_EVENT(ByteBuffer[] bBuffer) {
		szSZID			= PKMAKER.get_String(bBuffer);
		nTOTAL			= PKMAKER.get_Long(bBuffer);
		nTODAY			= PKMAKER.get_Long(bBuffer);
		nTODAY_MAX		= PKMAKER.get_Long(bBuffer);
		nGAME			= PKMAKER.get_Long(bBuffer);
		nGAME_MAX		= PKMAKER.get_Long(bBuffer);
		// nANI picks which animation file to play.
		nANI			= PKMAKER.get_Byte(bBuffer);
	}
	
	~R_EVENT()
	{
		clear();
	}
	/// <summary>
	/// Resets all counters to zero and the ID to an empty string.
	/// </summary>
	public void clear() 
	{
		szSZID			= string.Empty;
		nTOTAL			= 0;
		nTODAY			= 0;
		nTODAY_MAX		= 0;
		nGAME			= 0;
		nGAME_MAX		= 0;
		nANI			= 0;
	}
}
