using UnityEngine;

/// <summary>
//  APP_STATE.cs: one game of the web server's app list (webAppInfos.appList): its code, name, whether it is
//  open (in the store), its store address and its icon, once downloaded.
/// </summary>

public class APP_STATE
{
    public int nGameCode;
    public string szGameCode;
    public string szName;
    public bool bOpen;
    public string szAndroidUrl;
    public string szIconUrl;
    public Texture texIcon;
}
