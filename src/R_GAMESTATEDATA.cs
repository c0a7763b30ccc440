using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reconnect packet. It carries what the client needs to rebuild the current game.
/// </summary>
public class R_GAMESTATEDATA {
	/*
	#define		CMD_GAMESTATEDATA		1585	// 재접속시 필요 데이타(R_GAMESTATEDATA)
	{
		char			cSTEP;			// 재 시작지점
		int			nTIME;			// 카드돌리기 단계에서 남은 시간
		FSTR_SUNID		szSUNID;		// 서도방일때 누가 선이지 ID 전달
		FCARDDATA		lUSERCARD[4];	// 인원만큼
	};
	*/
	public int nSTEP;
	public int nTIME;
	public string szSUNID;
	public List<stCARDDATA> lUSERCARD;
	public R_GAMESTATEDATA(ByteBuffer[] bBuffer) {
		// The restart step is one byte, read before the four-byte remaining time.
		nSTEP			= PKMAKER.get_Byte(bBuffer);
		// nTIME is the time left in the card-dealing step.
		nTIME			= PKMAKER.get_Long(bBuffer);
		szSUNID			= PKMAKER.get_String(bBuffer);

		int num = 0;
		lUSERCARD		= new List<stCARDDATA>();
		// The card data is preceded by its count, one entry per player.
		num				= PKMAKER.get_Long(bBuffer);
		for(int i=0; i<num; i++) {
			stCARDDATA unit = new stCARDDATA();
			// Each stCARDDATA reads its own fields, in order.
			unit.set(bBuffer);
			lUSERCARD.Add(unit);
		}
	}
	
	~R_GAMESTATEDATA()
	{
		clear();
	}
	public void clear() 
	{
		nSTEP			= 0;
		nTIME			= 0;
		szSUNID			= string.Empty;
		for(int i=0; i<lUSERCARD.Count; i++) {
			lUSERCARD[i].clear();
		}
		lUSERCARD.Clear();
	}
}
