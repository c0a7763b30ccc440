using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Outgoing kick-out item packet. The nicknames are written as a counted list, then the item
/// sequence and item code.
/// </summary>
public class S_KICKOUT {
	/*
	#define		CMD_KICKOUT			1547	// 강제키짐블러 유저 아이템 사용 (S_KICKOUT)
	{
		int		pl_count;	// 카운트
		FSTR_ID		szSZID[pl_count];	// 추방당하는 사람 NickName. 카운트는 3~4명에 대하여
		int		nITEMSEQ;		// 아이템 SEQ
		int             nITEMCODE;		// 아이템 코드
	};

	*/
	public List<stUSERIDLIST> lUID;
	public int nITEMSEQ;
	public int nITEMCODE;
	public S_KICKOUT() {
		lUID = new List<stUSERIDLIST>();
		nITEMSEQ = 0;
		nITEMCODE = 0;
	}
	
	/// <summary>
	/// The count is written before the IDs so the server knows how many to read.
	/// </summary>
	public void send() {
		ByteBuffer	stream = new ByteBuffer();
		int num = lUID.Count;
		PKMAKER.make_Long(stream, num);
		for(int i=0; i<num; i++) {
			// get writes each entry into the stream.
			lUID[i].get(stream);
		}
		PKMAKER.make_Long(stream, nITEMSEQ);
		PKMAKER.make_Long(stream, nITEMCODE);
		// Command 1547. The length sent is the number of bytes written so far.
		GameSocket.WritePacket(1547, stream.array(), stream._nAddPos);
	}
	
	~S_KICKOUT()
	{
		clear();
	}
	public void clear() {
		for(int i=0; i<lUID.Count; i++) {
			lUID[i].clear();
		}
		lUID.Clear();
		nITEMSEQ = 0;
		nITEMCODE = 0;
	}
}
