using UnityEngine;

/// <summary>
/// Incoming kick-out notice. It holds only the nickname of the user who was removed.
/// </summary>
public class R_KICKOUT {
	/*
	#define		CMD_KICKOUT			1547	// 강제키짐블러 유저 아이템 사용 (R_KICKOUT)
	{	
		FSTR_ID		szSZID;	// 추방당한 사람 NickName
	};*/
	public string szID;
	public R_KICKOUT(ByteBuffer[] bBuffer) 
	{
		szID			= PKMAKER.get_String(bBuffer);
	}
	
	~R_KICKOUT()
	{
		clear();
	}
	public void clear() 
	{
		szID			= string.Empty;
	}
}
