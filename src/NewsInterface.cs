/*
 * Shows one news or event item at a time, with a row of page dots, and lets the user step between
 * items and switch between the two lists. Awake creates two empty lists and sets Instance. Start
 * blanks the page and asks NewsSocketProcess for news. The reply handlers in NewsSocketProcess
 * push items through AddNews or AddEvent and then call SetNewsMode or SetEventMode, which set
 * bNewsMode, swap the title and toggle sprites, and render the focused item. Each list keeps its
 * own focus index, so switching modes returns to the item last shown in that list, and the dots
 * are rebuilt on every render.
 */
using UnityEngine;

using System.Collections.Generic;

public class NewsInterface : MonoBehaviour {

	// ------------------------------
	// Attribute
	// ------------------------------
	public	static NewsInterface Instance = null;

	/// <summary>
	/// Prefab cloned once per item under upRoot as a page dot; it must carry the NewsPagePosItem
	/// component that SetCheckPage reads.
	/// </summary>
	public	GameObject	pfITEM;
	public	UIPanel		upRoot;

	public	UISprite	usBtnEvent;
	/// <summary>
	/// Resized by SetBodyMessage to the rendered height of ulBodyMessage.
	/// </summary>
	public	BoxCollider	ubcBodyArea;
	public	UILabel		ulBodyMessage;
	public	UILabel		ulTitle;
	public	UILabel		ulDate;

	public	UISprite	usSceneTitle;

	/// <summary>
	/// Items are only ever appended, by AddNews, so the list grows for the life of this screen.
	/// </summary>
	private	List<stINFO_NEWS>	listNews;
	/// <summary>
	/// Index of the news item on show, kept apart from eventFocus so each mode returns to its own
	/// item.
	/// </summary>
	private	int					newsFocus;
	private	List<stINFO_NEWS>	listEvent;
	private	int					eventFocus;

	/// <summary>
	/// Dots in item order: entry ii is the dot for item ii.
	/// </summary>
	private List<GameObject> pageFlag;

	private bool	bImageLoading;
	private UITexture utCheckImage;

	/// <summary>
	/// Chooses which list OnLeft, OnRight and OnPicture act on; only SetNewsMode and SetEventMode
	/// change it.
	/// </summary>
	private bool	bNewsMode = true;
	/// <summary>
	/// Stays true until the user toggles mode; NewsSocketProcess reads it through GetIsFirst to
	/// decide whether an empty news reply falls through to events.
	/// </summary>
	private	bool	bIsFirst = true;

	// ------------------------------
	// MonoBehaviour Override
	// ------------------------------
	void		Awake() {

		Instance	= this;

		listNews	= new List<stINFO_NEWS>();
		newsFocus	= 0;
		listEvent	= new List<stINFO_NEWS>();
		eventFocus	= 0;

		pageFlag	= new List<GameObject>();
	}

	void		Start() {

		bIsFirst = true;
		// No data has arrived yet, so UpdateNews takes its empty branch and blanks the title, date
		// and body.
		SetUIText();
		UpdateNews();

		PANEL_LayerBottom.Instance.SetNoticeNewMark(false);

		// requesting from server
		NewsSocketProcess.Instance.PP_NewsReq();
	}

	private void		SetUIText() {

		// The tests differ: the title uses _V only for Vietnamese, while the button uses the
		// unsuffixed sprite only for English.
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
			usSceneTitle.spriteName = "t_notice_V";
		} else {
			usSceneTitle.spriteName = "t_notice_E";
		}
		usSceneTitle.MakePixelPerfect();

		if(gPTBuffer.curLanguage == LANGUAGE.ENGLISH)
			usBtnEvent.spriteName = "img_ButtonEvent";
		else
			usBtnEvent.spriteName = "img_ButtonEvent_V";
		usBtnEvent.MakePixelPerfect();
	}

	void		Update() {

		// The back key leaves the screen the same way the back button does.
		if(Input.GetKeyUp(KeyCode.Escape)) {
			OnBack();
		}
	}

	// ------------------------------
	// Private
	// ------------------------------

	private void		ResetPageShowFlags() {
		
		if(pageFlag.Count == 0)	return;
		
		// Destroys the dots from last to first, then replaces the list rather than clearing it.
		for(int ii=0; ii<pageFlag.Count; ii++) {
			GameObject.DestroyImmediate(pageFlag[pageFlag.Count - 1 - ii]);
		}
		
		pageFlag = new List<GameObject>();
	}

	private void		SetCheckPage(int nPage) {

		for(int ii=0; ii<pageFlag.Count; ii++) {

			NewsPagePosItem	npfItem = pageFlag[ii].GetComponent<NewsPagePosItem>();
			// Only the dot whose index equals nPage is checked; a page outside 0..Count-1 leaves
			// every dot unchecked.
			if(nPage == ii) {
				npfItem.EnableCheck(true);
			}
			else {
				npfItem.EnableCheck(false);
			}
		}
	}

	private void		UpdatePageShow(int entry, int focus) {

		// Old dots go first, so repeated renders never stack indicators.
		ResetPageShowFlags();

		if(entry <= 0)	return;

		// Centres the row with 50 units between dots: for 3 items the start is -(2*50)/2 = -50,
		// which places the dots at -50, 0 and 50.
		float fStartPos	= -(((entry - 1) * 50f) / 2f);
		for(int ii=0; ii<entry; ii++) {

			GameObject goNew	= NGUITools.AddChild(upRoot.gameObject, pfITEM);
			goNew.transform.localPosition	= new Vector3(fStartPos, 0f, 0f);
			fStartPos += 50f;

			pageFlag.Add(goNew);
		}

		SetCheckPage(focus);
	}

	// ------------------------------
	// Public
	// ------------------------------
	public	void		SetMode(bool	bNews) {

		// An empty list sends a server request, and the reply handler fills the list and switches
		// the mode; otherwise the switch uses the cached items at once.
		if(bNews) {
			if(listNews.Count == 0) {
				NewsSocketProcess.Instance.PP_NewsReq();
			}
			else {
				SetNewsMode();
			}
		}
		else {
			if(listEvent.Count == 0) {
				NewsSocketProcess.Instance.PP_EventReq();
			}
			else {
				SetEventMode();
			}
		}
	}

	private void		SetBodyMessage(string	message) {

		ulBodyMessage.text = message;

		// Height is the label's y scale times its relative size: scale 20 and relativeSize.y 5
		// give 100, and a centre of -50 makes the box span 0 to -100 in local space.
		float	fTextScale = ulBodyMessage.transform.localScale.y;
		float	fRelaScale = fTextScale * ulBodyMessage.relativeSize.y;

		ubcBodyArea.size = new Vector3(ubcBodyArea.size.x, fRelaScale, ubcBodyArea.size.z);
		ubcBodyArea.center = new Vector3(ubcBodyArea.center.x, -(fRelaScale / 2f), ubcBodyArea.center.z);
	}

	private string	GetDate(string	szDateAndTime) {

		string	szResult = string.Empty;
		// Copies characters up to the first space, so "abc def" yields "abc", a string without a
		// space comes back whole, and an empty one stays empty.
		for(int ii=0; ii<szDateAndTime.Length; ii++) {

			if(szDateAndTime[ii] == ' ')	break;
			szResult += szDateAndTime[ii];
		}

		return szResult;
	}

	private void		UpdateNews() {

		// Covers both an empty list and a stale focus index; in that case the page dots are left
		// as they were.
		if (listNews.Count <= 0 || newsFocus >= listNews.Count) {

			ulTitle.text = string.Empty;
			ulDate.text = string.Empty;
			SetBodyMessage(string.Empty);

			return;
		}

		ulTitle.text = listNews[newsFocus].szNEWSTITLE;
		ulDate.text = GetDate(listNews[newsFocus].szSTARTDATE);
		SetBodyMessage(listNews[newsFocus].szNEWSCONTENT);

		UpdatePageShow(listNews.Count, newsFocus);
	}

	private void		UpdateEvent() {

		if(listEvent.Count <= 0 || eventFocus >= listEvent.Count) {

			ulTitle.text = string.Empty;
			ulDate.text = string.Empty;
			SetBodyMessage(string.Empty);

			return;
		}

		ulTitle.text = listEvent[eventFocus].szNEWSTITLE;
		// Events show a start ~ end range, each part cut off at its first space.
		ulDate.text = GetDate(listEvent[eventFocus].szSTARTDATE) + " ~ " + GetDate(listEvent[eventFocus].szENDDATE);
		SetBodyMessage(listEvent[eventFocus].szNEWSCONTENT);

		UpdatePageShow(listEvent.Count, eventFocus);
	}

	private void		OnBack() {
		// Routed through NewsSocketProcess so that, on an open connection, the scene change waits
		// for the connection to close.
		NewsSocketProcess.Instance.GotoSceneMainHome();
	}

	private void		OnChangeMode() {

		// Any manual toggle ends the first-visit state.
		bIsFirst = false;
		SetMode(!bNewsMode);
	}

	private void		OnLeft() {

		if(bNewsMode) {

			#region NEWS
			if(listNews.Count > 0) {

				// Wraps around: moving left from item 0 of 4 lands on item 3.
				if(newsFocus > 0) {
					newsFocus--;
				}
				else {
					newsFocus = listNews.Count - 1;
				}

				UpdateNews();
			}
			#endregion
		}
		else {
			#region EVENT
			if(listEvent.Count > 0) {

				if(eventFocus > 0) {
					eventFocus--;
				}
				else {
					eventFocus = listEvent.Count - 1;
				}

				UpdateEvent();
			}
			#endregion
		}
	}

	private void		OnRight() {

		if(bNewsMode) {

			#region NEWS
			if(listNews.Count > 0) {

				// Wraps around: moving right from the last item returns to item 0.
				if(newsFocus < listNews.Count - 1) {
					newsFocus++;
				}
				else {
					newsFocus = 0;
				}

				UpdateNews();
			}
			#endregion
		}
		else {
			#region EVENT
			if(listEvent.Count > 0) {

				if(eventFocus < listEvent.Count - 1) {
					eventFocus++;
				}
				else {
					eventFocus = 0;
				}

				UpdateEvent();
			}
			#endregion
		}
	}

	private void		OnPicture() {
		
		string URLString = string.Empty;
		
		if(bNewsMode) {

			#region NEWS
			// Opens the focused item's link; does nothing on an empty list.
			if(listNews.Count == 0)	return;
			URLString = listNews[newsFocus].szNEWSLINKURL;
			#endregion
		}
		else {

			#region EVENT
			if(listEvent.Count == 0)	return;
			URLString = listEvent[eventFocus].szNEWSLINKURL;
			#endregion
		}
		
		Application.OpenURL(URLString);
	}

	public	void		AddNews(stINFO_NEWS info) {

		// Null entries are dropped, so UpdateNews never indexes into a null item.
		if(info == null)	return;
		listNews.Add(info);
	}

	public	void		AddEvent(stINFO_NEWS info) {

		if(info == null)	return;
		listEvent.Add(info);
	}

	/// <summary>
	/// Same sprite choice as SetUIText; the toggle button then offers the event list.
	/// </summary>
	public	void		SetNewsMode() {

		bNewsMode = true;
		
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
			usSceneTitle.spriteName = "t_notice_V";
		} else {
			usSceneTitle.spriteName = "t_notice_E";
		}
		usSceneTitle.MakePixelPerfect();

		if(gPTBuffer.curLanguage == LANGUAGE.ENGLISH)
			usBtnEvent.spriteName = "img_ButtonEvent";
		else
			usBtnEvent.spriteName = "img_ButtonEvent_V";
		usBtnEvent.MakePixelPerfect();

		UpdateNews();
	}

	public	void		SetEventMode() {

		bNewsMode = false;

		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
			usSceneTitle.spriteName = "t_event_V";
		} else {
			usSceneTitle.spriteName = "t_event_E";
		}
		usSceneTitle.MakePixelPerfect();

		// In event mode the toggle shows the notice sprite, as the way back to news.
		if(gPTBuffer.curLanguage == LANGUAGE.ENGLISH)
			usBtnEvent.spriteName = "img_ButtonNotice";
		else
			usBtnEvent.spriteName = "img_ButtonNotice_v";
		usBtnEvent.MakePixelPerfect();

		UpdateEvent();
	}

	public	bool		GetIsFirst() {
		return bIsFirst;
	}
}
