/*
 * Shows or hides one page dot's check sprite, logging each call.
 */
using UnityEngine;

public class NewsPagePosItem : MonoBehaviour {

	public	UISprite	usCheck;

	public	void		EnableCheck(bool onOff) {

		Debug.Log("NewsPagePosItem:EnableCheck, onOff=" + onOff);

		usCheck.enabled = onOff;
	}
}
