/*
 * Holds a received message with no fields; nothing is read from the buffer.
 */
using UnityEngine;

public class R_CHANGENORMALROOM  {
	/*
	#define		CMD_CHANGENORMALROOM	1546		// 일반룸으로 변경(3오9룸변경)(R_CHANGENORMALROOM)
	{
	};
	*/
	public R_CHANGENORMALROOM(ByteBuffer[] bBuffer) 
	{
	}
	
	~R_CHANGENORMALROOM()
	{
		clear();
	}
	public void clear() {
	}
}
