using UnityEngine;

/// <summary>
/// One row of the friends screen's lists (friends, messages, blocks): the nickname and a second
/// line. The row's UIButtonMessage sends OnSelectItem with the row to its catalog.
/// </summary>
public class FriendsListItem : MonoBehaviour
{
    public UILabel ulNick;
    public UILabel ulData;

    public void SetItemData(string szNick, string szData)
    {
        ulNick.text = szNick;
        ulData.text = szData;
    }
}
