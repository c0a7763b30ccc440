using UnityEngine;
using System.Collections;

/// <summary>
//  webContryCode.cs: asks the web server for the country of an IP address (the store needs it). Kept
//  across scenes.
/// </summary>

public class webContryCode : MonoBehaviour
{
    public static webContryCode Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// On success gPTBuffer.countryCode holds the code and okFunc is sent to target; otherwise
    /// failFunc. bLoading shows the loading circle meanwhile.
    /// </summary>
    public void Get_ContryCode(GameObject target, string okFunc, string failFunc, string ip, bool bLoading)
    {
        if ( bLoading )
        {
            PANLoading.Instance.EnableShow(LOADING_TYPE.CONNECTING, true);
        }
        StartCoroutine(ReqContryCode(target, okFunc, failFunc, ip));
    }

    IEnumerator ReqContryCode(GameObject target, string okFunc, string failFunc, string ip)
    {
        WWW www = new WWW(webServerSet.GetWebUrl() + "countrycode?ip=" + System.Uri.EscapeDataString(ip));
        yield return www;

        PANLoading.Instance.EnableWindow(false);

        string code;
        webServerSet.ParseAnswer(www).TryGetValue("code", out code);

        if ( string.IsNullOrEmpty(code) )
        {
            Debug.Log("webContryCode:ReqContryCode, #ERROR " + www.error);
            target.SendMessage(failFunc);
            yield break;
        }

        gPTBuffer.countryCode = code;
        target.SendMessage(okFunc);
    }
}
