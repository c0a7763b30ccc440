using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Outgoing card-check packet: user ID, check step, then a counted card list.
/// </summary>
public class S_CARDINFO {
	/*
	#define		CMD_CARDINFO			1550	// 인디언포커 방에서 바닥카드 확인시 필요한 정보
	{
		FSTR_ID			szSZID;			// 앞에 상대가 체크를 한 유저의 아이디(닉네임)
		int				nSTEP;			// 몇번째 체크인가 (0은 세선체크, 1은첫번재 2는 두번째)
		int				nCnt;			// 4장 오픈을 넘어간 후 부터 len 1면서 카드가 옴
		FINDIANCARDINFO cBitData[nCnt];	// 카드 정보
	};
	*/
	public string szUSERID;
	public int nSTEP;
	public List<stCARDINFO> lCARD;
	public S_CARDINFO ()
	{
		szUSERID = string.Empty;
		nSTEP = 0;
		lCARD = new List<stCARDINFO>();
	}
	public void send() {
		ByteBuffer	stream = new ByteBuffer();
		PKMAKER.make_String(stream, szUSERID);
		// nSTEP is an int: 0 is the first check, then 1 and 2.
		PKMAKER.make_Long(stream, nSTEP);

		int num = lCARD.Count;
		// The card count goes before the cards. It can be zero.
		PKMAKER.make_Long(stream, num);
		for(int i=0; i<num; i++) {
			lCARD[i].get(stream);
		}

		// Command 1550, sent with the number of bytes written.
		GameSocket.WritePacket(1550, stream.array(), stream._nAddPos);
	}
	~S_CARDINFO()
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
