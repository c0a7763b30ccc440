/*
 * Shows one row of the friend-invite list. SetItemData binds a LinkRecommendInfo, fills the name
 * and an optional data label, sets the check mark from the info's isSelected, and adjusts the
 * layout by item type. OnSelectedItem flips both the row's own flag and isSelected on the shared
 * info, so the choice stays in the info object.
 */
using UnityEngine;

/// <summary>
//  2. 친구초대  : public class RecommendFriendItem : MonoBehaviour
/// </summary>
 
public class RecommendFriendItem : MonoBehaviour
{
    public UISprite usCheckMark; // 체크마크 스프라이트

    public UITexture utPhoto;
    public UISprite  usPhotoBox;
    public UILabel   ulID   ;
    public UILabel   ulData ;

    /// <summary>
    /// A reference is kept so that toggling writes the selection back to the same info.
    /// </summary>
    private LinkRecommendInfo INFO;  
    private bool bSelected;
    void Start()
    {
        
    }

    public void SetItemData(LinkRecommendInfo info)
    {
        INFO = info;

        ulID.text   = INFO.szName;
        // ulData may be left unassigned, so it is written only when present.
        if ( ulData != null )
            ulData.text = INFO.szData;
        // The check mark is set before the switch, so it is correct even when the FACEBOOK case
        // returns early.
        SetFocusCheckMark(INFO.isSelected);

        switch ( INFO.itemType )
        {
            case RecommendListType.SMS:
                // SMS and EMAIL rows move the name label to x = -240 and keep its y and z.
                ulID.   transform.localPosition = new Vector3(-240, ulID.   transform.localPosition.y, ulID.   transform.localPosition.z); 
                break;
            case RecommendListType.FACEBOOK:
                // A FACEBOOK row without ulData is logged and left as is; otherwise its data label
                // is hidden.
                if ( ulData == null )
                {
                    Debug.Log("RecommendFriendItem:SetItemData, #ERROR fbID == null, name=" + INFO.szName);
                    return;
                }
                ulData.enabled  = false; 
                break;
            case RecommendListType.EMAIL:
                ulID.transform.localPosition = new Vector3(-240, ulID.transform.localPosition.y, ulID.transform.localPosition.z); 
                break;
        }
        
    }

    public bool isSelected()
    {
        return bSelected; 
    }

    void SetFocusCheckMark(bool onOff)
    {
        // Visibility and bSelected always change together, so isSelected matches what is shown.
        usCheckMark.enabled = onOff; 
        bSelected = onOff;
    }

    void OnSelectedItem()
    {
        // Before SetItemData, INFO is null and only the row's own state toggles.
        if ( INFO != null )
            INFO.isSelected = !bSelected;
        
        SetFocusCheckMark(!bSelected);
    }
} 
