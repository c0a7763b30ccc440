using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The block tab of the friends screen: the users the player blocked. A row unblocks its user.
/// </summary>
public class FriendsCatalogOfBlock : MonoBehaviour
{
    public static FriendsCatalogOfBlock Instance;

    public GameObject pfITEM;
    public UIGrid ugRoot;

    private List<stINFO_BLOCKFRIEND> lINFO = new List<stINFO_BLOCKFRIEND>();
    private List<GameObject> lITEM = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows this tab (true) or hides it.
    /// </summary>
    public void SetFocus(bool onOff)
    {
        gameObject.SetActive(onOff);
    }

    /// <summary>
    /// The whole list: the rows so far are replaced. A row is named after the user's ID.
    /// </summary>
    public void AddInfos(R_INFO_BLOCKLISTREQ info, bool bReposition)
    {
        for (int i = lITEM.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(lITEM[i]);
        }
        lITEM.Clear();
        lINFO.Clear();

        for (int i = 0; i < info.lBLOCKLIST.Count; i++)
        {
            stINFO_BLOCKFRIEND block = info.lBLOCKLIST[i];
            GameObject child = NGUITools.AddChild(ugRoot.gameObject, pfITEM);
            child.GetComponent<UIButtonMessage>().target = gameObject;
            child.name = block.stPROFILE.szID;
            child.GetComponent<FriendsListItem>().SetItemData(block.stPROFILE.szNICK, block.stPROFILE.szID);
            lINFO.Add(block);
            lITEM.Add(child);
        }
        if (bReposition) ugRoot.Reposition();
    }

    /// <summary>
    /// The blocked users known.
    /// </summary>
    public int GetBlockCount()
    {
        return lINFO.Count;
    }

    /// <summary>
    /// The rows of the list (one per blocked user, so the same as GetBlockCount).
    /// </summary>
    public int GetBlockListCount()
    {
        return lITEM.Count;
    }

    public void DeleteItem(string szID)
    {
        for (int i = 0; i < lINFO.Count; i++)
        {
            if (lINFO[i].stPROFILE.szID == szID)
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
        stINFO_BLOCKFRIEND block = lINFO[idx];
        FriendsSocketProcess.Instance.PP_BlockFriend(0, block.stPROFILE, block.stFRIENDTYPE,
            block.nHIDX, block.nLIDX, 1);
    }
}
