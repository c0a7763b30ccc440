using UnityEngine;

/// <summary>
//  PANMsgBox.cs: the message box over every screen (kept across scenes).
/// </summary>

public class PANMsgBox : MonoBehaviour
{
    public static PANMsgBox Instance;

    public UILabel ulTitle;
    public UILabel ulMsg;

    MSG_TYPE   msgType;
    GameObject nextTarget;
    string     szNextFunc;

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
        // In front of the screens' own dialogs.
        this.transform.localPosition = new Vector3(0, 0, onOff ? -200 : 10);
        this.gameObject.SetActive(onOff);
    }

    public void MessageBox(string title, string msg)
    {
        ulTitle.text = title;
        ulMsg.text   = msg;
        EnableWindow(true);
    }

    public void MessageBox(string title, string msg, GameObject target, string func)
    {
        SetNextEvent(target, func);
        MessageBox(title, msg);
    }

    /// <summary>
    /// LOGIN: closing the box goes back to the login scene.
    /// </summary>
    public void Set_NetMsg(MSG_TYPE type)
    {
        msgType = type;
    }

    /// <summary>
    /// Closing the box sends func to target.
    /// </summary>
    public void SetNextEvent(GameObject target, string func)
    {
        nextTarget = target;
        szNextFunc = func;
    }

    void OnOk()
    {
        EnableWindow(false);

        MSG_TYPE   type   = msgType;
        GameObject target = nextTarget;
        msgType    = MSG_TYPE.NORMAL;
        nextTarget = null;

        if ( type == MSG_TYPE.LOGIN )
        {
            gPTBuffer.SceneLogin();
        }
        else if ( target )
        {
            target.SendMessage(szNextFunc);
        }
    }
}
