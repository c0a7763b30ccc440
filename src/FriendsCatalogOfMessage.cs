using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The message tab of the friends screen: the received messages, filled page by page. A row opens
/// the message in PANEL_MessageView.
/// </summary>
public class FriendsCatalogOfMessage : MonoBehaviour
{
    public static FriendsCatalogOfMessage Instance;

    public GameObject pfITEM;
    public UIGrid ugRoot;

    private List<stINFO_MESSAGE> lINFO = new List<stINFO_MESSAGE>();
    private List<GameObject> lITEM = new List<GameObject>();
    private bool bFocus;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows this tab (true) or hides it.
    /// </summary>
    public void SetFocus(bool onOff)
    {
        bFocus = onOff;
        gameObject.SetActive(onOff);
    }

    public bool isFocus()
    {
        return bFocus;
    }

    public void ResetContents(bool bReposition)
    {
        for (int i = lITEM.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(lITEM[i]);
        }
        lITEM.Clear();
        lINFO.Clear();
        if (bReposition) ugRoot.Reposition();
    }

    /// <summary>
    /// One page: its rows go after those of the pages before. A row is named "MSG" and the message's
    /// low index, and shows the sender and the text.
    /// </summary>
    public void AddInfos(R_INFO_MSGLISTREQ info, bool bReposition)
    {
        for (int i = 0; i < info.lMESSAGELIST.Count; i++)
        {
            stINFO_MESSAGE msg = info.lMESSAGELIST[i];
            GameObject child = NGUITools.AddChild(ugRoot.gameObject, pfITEM);
            child.GetComponent<UIButtonMessage>().target = gameObject;
            child.name = "MSG" + msg.nLMSGIDX;
            child.GetComponent<FriendsListItem>().SetItemData(msg.stPROFILE.szNICK, msg.szMSG);
            lINFO.Add(msg);
            lITEM.Add(child);
        }
        if (bReposition) ugRoot.Reposition();
    }

    public void DeleteItem(int nHIdx, int nLIdx)
    {
        for (int i = 0; i < lINFO.Count; i++)
        {
            if (lINFO[i].nHMSGIDX == nHIdx && lINFO[i].nLMSGIDX == nLIdx)
            {
                DestroyImmediate(lITEM[i]);
                lITEM.RemoveAt(i);
                lINFO.RemoveAt(i);
                ugRoot.Reposition();
                return;
            }
        }
    }

    void OnSelectItem(GameObject goItem)
    {
        int idx = lITEM.IndexOf(goItem);
        if (idx < 0) return;
        PANEL_MessageView.Instance.SetMessage(lINFO[idx]);
    }
}
