/*
 * Builds an outgoing emoticon message: send writes the ID string and then the index as one byte
 * into a new buffer, and passes it to GameSocket as command 1551.
 */
using UnityEngine;

public class S_EMOTICONSEND {
	/*
	#define		CMD_EMOTICONSEND		1551		//보낸이,이모티콘(S_EMOTICONSEND)
	{
		FSTR_ID		szID;
		u_char		nEINDEX;
	};
	*/
	public string szID;
	public int nEINDEX;
	public S_EMOTICONSEND() 
	{	
		szID = string.Empty;
		nEINDEX = 0;
	}
	public void send() {
		ByteBuffer	stream = new ByteBuffer();
		PKMAKER.make_String(stream, szID);
		PKMAKER.make_Byte(stream, nEINDEX);
		GameSocket.WritePacket(1551, stream.array(), stream._nAddPos);
	}
	
	~S_EMOTICONSEND()
	{
		clear();
	}
	public void clear() 
	{
		szID = string.Empty;
		nEINDEX = 0;
	}
}
