using UnityEngine;

/// <summary>
/// One row of the other-games list: the game's name and icon; tapping it opens the game's store page.
/// </summary>
public class OtherGamesItem : MonoBehaviour
{
    public UILabel ulName;
    public UITexture utIcon;

    APP_STATE info;

    public void UpdateInfo(APP_STATE appInfo)
    {
        info = appInfo;
        ulName.text = info.szName;
        AttachAppIcon();
    }

    /// <summary>
    /// Shows the icon once it has arrived.
    /// </summary>
    public void AttachAppIcon()
    {
        if ( info.texIcon != null )
            utIcon.mainTexture = info.texIcon;
    }

    public int GetAppGameCode()
    {
        return info.nGameCode;
    }

    void OnItemClick()
    {
        if ( !info.bOpen )
        {
            PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_PRE_SERVICE));
            return;
        }
        Application.OpenURL(info.szAndroidUrl);
    }
}
