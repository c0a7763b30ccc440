/*
 * Fills the other-games screen with one prefab item per entry in webAppInfos.appList, laid out by
 * the grid. Start subscribes to icon downloads, removes existing items, records the open-app count
 * in Config and clears the bottom panel's new mark. When an icon arrives, the item with that game
 * code attaches it, or a new item is added if none has that code.
 */
using UnityEngine;

public class OtherGamesInterface : MonoBehaviour
{
	public static OtherGamesInterface Instance	= null;
	public GameObject		pfITEM;
	public UIGrid			ugRoot;
	public UISprite usSceneTitle;
	void Awake()
	{
		Instance	= this;
	}
	void Start ()
	{
		webAppInfos.Instance.onDownloadedAppIconImageHandler	+= OnDownloadedAppIconImageHandler;

		ResetGameItems();

		SetUIText();

		Config.setInt(CONFIGIDX.OTHER_GAMES, webAppInfos.Instance.GetOpenAppCount());
		PANEL_LayerBottom.Instance.SetOtherGamesNewMark(false);
		
		for(int i=0; i<webAppInfos.appList.Count; i++) {
			AddInfos(webAppInfos.appList[i]);
		}
	}
	void SetUIText()
	{
		if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM) {
            usSceneTitle.spriteName = "t_recommend_V";
            usSceneTitle.MakePixelPerfect();
        }
	}

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) {
			OnBack();
		}
	}
	
	private void ResetGameItems()
	{
		OtherGamesItem[] items	= ugRoot.gameObject.GetComponentsInChildren<OtherGamesItem>();
		// Destroys the items from the last one back to the first.
		for(int i = items.Length, j = 0; j<i; j++) {
			DestroyImmediate(items[i-1-j].gameObject);
		}
	}
	private OtherGamesItem FindItem(int nGameCode)
	{
		OtherGamesItem[] items	= ugRoot.gameObject.GetComponentsInChildren<OtherGamesItem>();
		for(int i=items.Length, j=0; j<i; j++) {
			// Linear search that returns the first item with the game code, or null.
			if(items[j].GetAppGameCode() == nGameCode) {
				return items[j];
			}
		}
		return null;
	}
	private void OnDownloadedAppIconImageHandler(APP_STATE info)
	{
		OtherGamesItem findItem	= FindItem(info.nGameCode);
		if(findItem == null) {
			AddInfos(info);
		} else {
			findItem.AttachAppIcon();
		}
	}

	public void AddInfos(APP_STATE info)
	{
		if(info == null) {
			Debug.Log("OtherGamesInterface:AddInfos, #ERROR info == null");
			return;
		}
		// Each call adds one grid child and then repositions the grid.
		GameObject child	= NGUITools.AddChild(ugRoot.gameObject, pfITEM);
		OtherGamesItem item	= child.GetComponent<OtherGamesItem>();
		item.UpdateInfo(info);

		ugRoot.Reposition();
	}
	

	private void OnBack()
	{
		OtherGamesSocketProcess.Instance.GotoSceneMainHome();
	}
}
