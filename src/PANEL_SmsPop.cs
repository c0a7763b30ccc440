/*
 * Shows the store's SMS offers. Set_Info opens the popup, replaces every row in the grid with one
 * StoreSmsItem per entry of the list, and lays the rows out again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The SMS offers popup of the store: a row (StoreSmsItem) per offer, giving hearts or coins.
/// </summary>
public class PANEL_SmsPop : MonoBehaviour
{
    public static PANEL_SmsPop Instance;

    public UIGrid ugItems;
    public GameObject pfSmsItem;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
    }

    public void Set_Info(List<stINFO_SMSONCASH> lInfo, SHOP_ITEM eItem)
    {
        EnableWindow(true);

        Transform t = ugItems.transform;
        // Walks backwards because each destroy shifts the later child indices; the immediate
        // destroy removes the old rows before Reposition lays out the grid.
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(t.GetChild(i).gameObject);
        }

        // Any item other than eHEART is labelled COIN.
        string szItemType = eItem == SHOP_ITEM.eHEART ? "HEART" : "COIN";
        for (int i = 0; i < lInfo.Count; i++)
        {
            GameObject go = NGUITools.AddChild(ugItems.gameObject, pfSmsItem);
            go.GetComponent<StoreSmsItem>().Set_Info(lInfo[i], szItemType);
        }
        ugItems.Reposition();
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
