using UnityEngine;

/// <summary>
/// Sent to the remaining users when the board-king user leaves.
/// </summary>
public class R_EXITBOOTKING {
	/*
	#define		CMD_EXITBOOTKING		1584	// 상담원이 보드킹 나갔을때 나머지 유저에게 통보(R_EXITBOOTING)
	{
	FSTR_ID			szSZID;			// 보드킹유저 ID (닉네임)
	char			cExit;			// 보드킹유저 상태 (0:게임종료,1:중간퇴장)
	};
	*/
	public string szSZID;
	public int nEXIT;
	public R_EXITBOOTKING(ByteBuffer[] bBuffer) 
	{
		szSZID			= PKMAKER.get_String(bBuffer);
		// nEXIT is read as one byte: 0 means the game ended, 1 means the user left mid-game.
		nEXIT			= PKMAKER.get_Byte(bBuffer);
	}
	
	~R_EXITBOOTKING()
	{
		clear();
	}
	public void clear() 
	{
		szSZID			= string.Empty;
		nEXIT			= 0;
	}
}
