using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Incoming card-check data: the user ID, the check step, then a counted card list.
/// </summary>
public class R_CARDINFO {
	/*
	#define		CMD_CARDINFO			1550	// 인디언포커 방에서 바닥카드 확인시 필요한 정보
	{
		FSTR_ID			szSZID;			// 앞에 상대가 체크를 한 유저의 아이디(닉네임)
		int				nSTEP;			// 몇번째 체크인가 (0은 세선체크, 1은첫번재 2는 두번째)
		int				nCnt;			// 4장 오픈을 넘어간 후 부터 len 1면서 카드가 옴
		FINDIANCARDINFO cBitData[nCnt];	// 카드 정보
	};*/
	public string szUSERID;
	public int nSTEP;
	public List<stCARDINFO> lCARD;
	public R_CARDINFO(ByteBuffer[] bBuffer) 
	{
		int num = 0;
		lCARD			= new List<stCARDINFO>();
		szUSERID		= PKMAKER.get_String(bBuffer);
		nSTEP			= PKMAKER.get_Long(bBuffer);
		// The card count is read next, and that many stCARDINFO entries follow.
		num				= PKMAKER.get_Long(bBuffer);
		for(int i=0; i<num; i++) {
			stCARDINFO unit = new stCARDINFO();
			unit.set(bBuffer);
			lCARD.Add(unit);
		}
	}
	
	~R_CARDINFO()
	{
		clear();
	}
	public void clear() 
	{
		szUSERID = string.Empty;
		nSTEP = 0;
		for(int i=0; i<lCARD.Count; i++) {
			lCARD[i].clear();
		}
		lCARD.Clear();
	}
}
