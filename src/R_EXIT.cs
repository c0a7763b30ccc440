using UnityEngine;

/// <summary>
/// Packet sent when a user leaves. It carries only the ID of the user who left.
/// </summary>
public class R_EXIT {
	/*
	#define		CMD_EXIT				1516				// 유저퇴장
	{
		FSTR_ID			szSZID;					// 나간 유저 ID
	};
	*/
	public string szSZID;
	public R_EXIT(ByteBuffer[] bBuffer) {
		szSZID = PKMAKER.get_String(bBuffer);
	}
	
	~R_EXIT()
	{
		clear();
	}
	public void clear() 
	{
		szSZID = string.Empty;
	}
}
