using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
//  webChangePassword.cs: asks the web server to change the account's password (PANChangePW polls isDone). Kept
//  across scenes.
/// </summary>

public class webChangePassword : MonoBehaviour
{
    public static webChangePassword Instance;

    /// <summary>
    /// The web server's result: 0 = refused. Kept over Reset, with its message.
    /// </summary>
    public int iResultCode;
    public string sReturnMsg;

    bool bDone;

    void Awake()
    {
        Instance = this;
    }

    public void Reset()
    {
        bDone = false;
    }

    public bool isDone()
    {
        return bDone;
    }

    public void ReqChangePassword(string id, string curPwd, string newPwd)
    {
        StartCoroutine(ReqChange(id, curPwd, newPwd));
    }

    IEnumerator ReqChange(string id, string curPwd, string newPwd)
    {
        WWW www = new WWW(webServerSet.GetWebUrl() + "changepassword?id=" + System.Uri.EscapeDataString(id)
            + "&pw=" + System.Uri.EscapeDataString(curPwd) + "&newpw=" + System.Uri.EscapeDataString(newPwd));
        yield return www;

        PANLoading.Instance.EnableWindow(false);

        iResultCode = 0;
        Dictionary<string, string> values = webServerSet.ParseAnswer(www);
        string result;
        if ( values.TryGetValue("result", out result) )
        {
            int.TryParse(result, out iResultCode);
        }
        if ( !values.TryGetValue("msg", out sReturnMsg) )
        {
            sReturnMsg = www.error;
        }
        bDone = true;
    }
}
