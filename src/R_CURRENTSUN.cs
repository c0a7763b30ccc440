using UnityEngine;

/// <summary>
/// Packet giving the ID of the current starting player.
/// </summary>
public class R_CURRENTSUN {
	/*
	#define		CMD_CURRENTSUN			1536			// 현재 선수(서도 운문에서만 사용)
	{
		FSTR_SUNID		szSUNID;		//운문의ID
	};
	*/
	public string szSUNID;
	public R_CURRENTSUN(ByteBuffer[] bBuffer) 
	{
		// The only field is a string, so nothing else is read from the stream.
		szSUNID			= PKMAKER.get_String(bBuffer);
	}
	
	~R_CURRENTSUN()
	{
		clear();
	}
	public void clear() 
	{
		szSUNID			= string.Empty;
	}
}
