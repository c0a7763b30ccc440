using UnityEngine;
using System.Collections;

/// <summary>
//  webFindPassword.cs: asks the web server to send an account's password to its e-mail. Kept across scenes.
/// </summary>

public class webFindPassword : MonoBehaviour
{
    public static webFindPassword Instance;

    /// <summary>
    /// The web server's result: 0 = failed. Kept over Reset.
    /// </summary>
    public int iResultCode;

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

    public void ReqFindPassword(string id)
    {
        StartCoroutine(ReqFind(id));
    }

    IEnumerator ReqFind(string id)
    {
        WWW www = new WWW(webServerSet.GetWebUrl() + "findpassword?id=" + System.Uri.EscapeDataString(id));
        yield return www;

        iResultCode = 0;
        string result;
        if ( webServerSet.ParseAnswer(www).TryGetValue("result", out result) )
        {
            int.TryParse(result, out iResultCode);
        }
        bDone = true;
    }
}
