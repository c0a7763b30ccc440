using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
//  webServerSet.cs: asks the web server for the server state (game server address and port, support
//  address and phone number). Kept across scenes.
/// </summary>

public class webServerSet : MonoBehaviour
{
    public static webServerSet Instance;

    string[] szUrls = new string[(int)WEBURL.MAX_COUNT];

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The web server's base address: the setting GAME_WEB_URL.
    /// </summary>
    public static string GetWebUrl()
    {
        string url = System.Environment.GetEnvironmentVariable("GAME_WEB_URL");
        if ( string.IsNullOrEmpty(url) )
        {
            url = "http://127.0.0.1:18080/";
        }
        return url;
    }

    /// <summary>
    /// The answer's "key=value" lines; none when the request failed.
    /// </summary>
    public static Dictionary<string, string> ParseAnswer(WWW www)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        if ( www.error != null )
        {
            return values;
        }
        foreach ( string line in www.text.Split('\n') )
        {
            int n = line.IndexOf('=');
            if ( n > 0 )
            {
                values[line.Substring(0, n).Trim()] = line.Substring(n + 1).Trim();
            }
        }
        return values;
    }

    /// <summary>
    /// Also the answer of PANEL_QAReconnect when the state could not be had: YES plays as a guest,
    /// NO asks again.
    /// </summary>
    public void Get_ServerState(QA_ACK ack)
    {
        if ( ack == QA_ACK.YES )
        {
            LoginInterface.Instance.OnGuestStartFromQA();
            return;
        }

        StartCoroutine(ReqServerState());
    }

    IEnumerator ReqServerState()
    {
        WWW www = new WWW(GetWebUrl() + "serverstate");
        yield return www;

        PANLoading.Instance.EnableWindow(false);

        Dictionary<string, string> values = ParseAnswer(www);
        string result;
        if ( !values.TryGetValue("result", out result) || result != "1" )
        {
            Debug.Log("webServerSet:ReqServerState, #ERROR " + www.error);
            PANEL_QAReconnect.Instance.SetMode(true, null);
            PANEL_QAReconnect.Instance.EnableWindow(true, Get_ServerState);
            yield break;
        }

        gPTBuffer.serverIP   = values["ip"];
        gPTBuffer.serverPort = int.Parse(values["port"]);
        values.TryGetValue("support_url",   out szUrls[(int)WEBURL.REQ_SUPPORT_URL]);
        values.TryGetValue("support_phone", out szUrls[(int)WEBURL.REQ_SUPPORT_PHONENUMBER]);

        ServerSetProcess.bChecked = true;
        webAppInfos.Instance.ReqAppInfos();
    }

    public string Get_Url(WEBURL kind)
    {
        return szUrls[(int)kind];
    }
}
