using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Overall settlement packet. It holds only a counted list of per-player totals.
/// </summary>
public class R_RESULTSUM {
	/*
	 #define		CMD_RESULTSUM			1531	// 종합 정산 결과 (R_RESULTSUM)
	 {
		int 		nPlayerCnt;
		PlayerSum	lRESULT[nPlayerCnt];	// 유저정보 (struct PlayerSum참조)
	 };
	 	struct PlayerSum {
		FSYN_ID 	szId;					// 유저의ID
		FCharPos 	cPos;					// 유저가앉은위치 (0~3)
		int 		nTotalMoney;			// 유저의 총재산
		int			nAddpoint;				// 추가 포인트 (보드킹 & Mega Time 정산시 포인트를 지급 받는다.)
		int			nPlatinum;				// 플레티넘 (현금) 점수
		int			nPlatinumP;				// Mega Time  정산시 지급 받는 포인트
		int			nPlatinumAP;			// 누적된 플레티넘(현금)점수
		int			nPlatinumResult;		// 플레티넘 경기결과(0=승자, 1=패자, 2=죽은유저, 3=폴딩, 4=공석)
		long long	n64Platinum;			// 누적 플레티넘의 long long  (패자의 nPlatinumResult는 -1을 해줘서 계산해 저장)

	 };
	 */
	public List<stRESULTSUM> lRESULT;
	public R_RESULTSUM(ByteBuffer[] bBuffer) 
	{
		int num = 0;
		lRESULT			= new List<stRESULTSUM>();
		// The count read first sets how many stRESULTSUM entries follow. Zero gives an empty list.
		num				= PKMAKER.get_Long(bBuffer);
		for(int i=0; i<num; i++) {
			stRESULTSUM unit = new stRESULTSUM();
			// The entries are read in sequence, so their order has to match the server's order.
			unit.set(bBuffer);
			lRESULT.Add(unit);
		}
	}
	
	~R_RESULTSUM()
	{
		clear();
	}
	/// <summary>
	/// Clears every entry and then empties the list. The list stays usable afterwards.
	/// </summary>
	public void clear() 
	{
		for(int i=0; i<lRESULT.Count; i++) {
			lRESULT[i].clear();
		}
		lRESULT.Clear();
	}
}
