using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settlement result packet. The fields are read in the same order the server writes them, so a new
/// field must be read at its exact wire position.
/// </summary>
public class R_RESULTINFO {
	/*
	 #define		CMD_RESULTINFO			1528			// 정산 결과		(R_RESULTINFO)
	 {
	 int			nSETSTATE;
	 FSTR_SUNID		szSUNID;
	 int			nSPECIALGAME;
	 PlayerResult	lRESULT[nPlayerCnt];	// 유저정보 (struct PlayerResult참조)
	 };
	 
	 	struct PlayerResult {
		char		cState;				// 유저의포지션 (0:승자,1:패자,2:죽은유저,3:폴딩, 4: 자동폴딩)
		int 		nMoney;				// 돈
		int 		nMakeJokbo;			// 족보
		char		cCardCnt;			// 카드갯수
		char		cCard[5];			// 카드
		FTIME		tFtime;				// 누적 게임 시간
	 };
	 nSETSTATE			: 정산초기상태값 (게임불가능요소있는경우 (카드갯수부족,맞는족보없음(mask97)))
	 */
	public int nSETSTATE;
	public string szSUNID;
	public int nSPECIALGAME; // 게임진행 모드  0: 일반; 1: 스페셜타임; 2: 릴레이게임; 3: 보드킹 4: 버스터; 5: 찬스
	public List<stRESULTPART> lRESULT;
	public R_RESULTINFO(ByteBuffer[] bBuffer) 
	{
		// nSETSTATE is the starting state of the settlement, used when the game could not be
		// played.
		nSETSTATE		= PKMAKER.get_Long(bBuffer);
		szSUNID			= PKMAKER.get_String(bBuffer);
		nSPECIALGAME	= PKMAKER.get_Long(bBuffer);

		int num = 0;
		lRESULT			= new List<stRESULTPART>();
		// The player count comes before the entries. A count of zero leaves lRESULT empty but not
		// null.
		num				= PKMAKER.get_Long(bBuffer);
		for(int i=0; i<num; i++) {
			stRESULTPART unit = new stRESULTPART();
			// Each entry reads its own fields from the stream, so the entries must be parsed one
			// after another.
			unit.set(bBuffer);
			lRESULT.Add(unit);
		}
	}
	
	/// <summary>
	/// The finalizer clears the fields and empties the list.
	/// </summary>
	~R_RESULTINFO()
	{
		clear();
	}
	public void clear() 
	{
		nSETSTATE		= 0;
		szSUNID			= string.Empty;
		nSPECIALGAME	= 0;
		
		// Each entry is cleared before the list itself is emptied.
		for(int i=0; i<lRESULT.Count; i++) {
			lRESULT[i].clear();
		}
		lRESULT.Clear();
	}
}
