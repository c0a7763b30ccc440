using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The friend list tab of the friends screen. A row opens the friend's profile.
/// </summary>
public class FriendsCatalogOfFriends : MonoBehaviour
{
    public static FriendsCatalogOfFriends Instance;

    public GameObject pfITEM;
    public UIGrid ugRoot;

    private List<stINFO_FRIENDINFO> lINFO = new List<stINFO_FRIENDINFO>();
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

    /// <summary>
    /// The whole list: the rows so far are replaced, in the list's order.
    /// </summary>
    public void AddInfos(R_INFO_FRIENDLISTREQ info, bool bReposition)
    {
        for (int i = lITEM.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(lITEM[i]);
        }
        lITEM.Clear();
        lINFO.Clear();

        for (int i = 0; i < info.lFRIENDLIST.Count; i++)
        {
            AddInfo(info.lFRIENDLIST[i], false);
        }
        if (bReposition) ugRoot.Reposition();
    }

    /// <summary>
    /// One row, named after the friend's ID; its second line says whether the friend is online.
    /// </summary>
    public void AddInfo(stINFO_FRIENDINFO info, bool bReposition)
    {
        GameObject child = NGUITools.AddChild(ugRoot.gameObject, pfITEM);
        child.GetComponent<UIButtonMessage>().target = gameObject;
        child.name = info.stFRIENDPROFILE.szID;
        child.GetComponent<FriendsListItem>().SetItemData(info.stFRIENDPROFILE.szNICK,
            LTEXTUI.get(info.stCONNECTINFO.nISCONNECTED == 1 ? LTEXTUIIDX.COMMON_T_ON : LTEXTUIIDX.COMMON_T_OFF));
        lINFO.Add(info);
        lITEM.Add(child);
        if (bReposition) ugRoot.Reposition();
    }

    public int GetFriendCount()
    {
        return lINFO.Count;
    }

    public void DeleteItem(string szID)
    {
        for (int i = 0; i < lINFO.Count; i++)
        {
            if (lINFO[i].stFRIENDPROFILE.szID == szID)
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
        FriendsSocketProcess.Instance.PP_UserInfoReq(lINFO[idx].stFRIENDPROFILE.szID);
    }
}
