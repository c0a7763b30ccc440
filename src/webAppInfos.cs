using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
//  webAppInfos.cs: the web server's list of the maker's games (this one included), asked for once the web
//  server has given its state; then each icon is downloaded in turn. Kept across scenes.
/// </summary>

public class webAppInfos : MonoBehaviour
{
    public static webAppInfos Instance;

    public static List<APP_STATE> appList = new List<APP_STATE>();

    /// <summary>
    /// Raised as each icon arrives (info.texIcon is set).
    /// </summary>
    public delegate void DownloadedAppIconImageHandler(APP_STATE info);
    public DownloadedAppIconImageHandler onDownloadedAppIconImageHandler;

    void Awake()
    {
        Instance = this;
        appList = new List<APP_STATE>();
    }

    /// <summary>
    /// Called by webServerSet when the server state has come.
    /// </summary>
    public void ReqAppInfos()
    {
        StartCoroutine(ReqAppList());
    }

    /// <summary>
    /// The games of the list that are open in the store.
    /// </summary>
    public int GetOpenAppCount()
    {
        int count = 0;
        for ( int i = 0; i < appList.Count; i++ )
        {
            if ( appList[i].bOpen )
                count++;
        }
        return count;
    }

    /// <summary>
    /// The answer: "count=N", then "appI=code|open|name|store address|icon address" for I from 0 to N-1.
    /// </summary>
    IEnumerator ReqAppList()
    {
        WWW www = new WWW(webServerSet.GetWebUrl() + "applist");
        yield return www;

        Dictionary<string, string> values = webServerSet.ParseAnswer(www);
        string szCount;
        values.TryGetValue("count", out szCount);
        int nCount;
        int.TryParse(szCount, out nCount);
        for ( int i = 0; i < nCount; i++ )
        {
            string[] fields = values["app" + i].Split('|');
            APP_STATE info = new APP_STATE();
            info.nGameCode      = int.Parse(fields[0]);
            info.szGameCode     = fields[0];
            info.bOpen          = fields[1] == "1";
            info.szName         = fields[2];
            info.szAndroidUrl   = fields[3];
            info.szIconUrl      = fields[4];
            appList.Add(info);
        }

        for ( int i = 0; i < appList.Count; i++ )
        {
            APP_STATE info = appList[i];
            WWW icon = new WWW(info.szIconUrl);
            yield return icon;

            if ( icon.error != null )
                continue;
            info.texIcon = icon.texture;
            if ( onDownloadedAppIconImageHandler != null )
                onDownloadedAppIconImageHandler(info);
        }
    }
}
