/*
 * Reads a received emoticon message: a sender ID string, then one byte stored as an int index;
 * clear resets both fields.
 */
using UnityEngine;

public class R_EMOTICONSEND {
	/*
	#define		CMD_EMOTICONSEND		1551	//보낸이,이모티콘(R_EMOTICONSEND)
	{
		FSTR_ID		szID;
		u_char		nEINDEX;
	};
	*/
	public string szID;
	public int nEINDEX;
	public R_EMOTICONSEND(ByteBuffer[] bBuffer) 
	{	
		szID			= PKMAKER.get_String(bBuffer);
		nEINDEX			= PKMAKER.get_Byte(bBuffer);
	}
	
	~R_EMOTICONSEND()
	{
		clear();
	}
	public void clear() 
	{
		szID = string.Empty;
		nEINDEX = 0;
	}
}
