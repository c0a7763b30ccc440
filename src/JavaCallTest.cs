using UnityEngine;

/// <summary>
//  JavaCallTest.cs: the door to the phone's Android activity (kept across scenes). Its GameObject must be
//  named JavaCallTest: the activity answers by sending messages to that name.
/// </summary>

public class JavaCallTest : MonoBehaviour
{
    public static JavaCallTest Instance;

    public AndroidJavaObject activity;

    /// <summary>
    /// One call per contact, "#N:name#P:number", after activity.Call("GetContactDatas", "SetPhoneBookDB").
    /// </summary>
    public delegate void CallBackPhoneBookDB(string szData);
    public CallBackPhoneBookDB OnCallBackPhoneBookDB;

    void Awake()
    {
        Instance = this;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Called by the activity by name.
    void SetPhoneBookDB(string szData)
    {
        if ( OnCallBackPhoneBookDB != null )
            OnCallBackPhoneBookDB(szData);
    }

    public void RegPushMsg(bool onOff)
    {
        activity.Call("RegPushMsg", onOff);
    }

    /// <summary>
    /// Called by the activity by name once RegPushMsg(true) has registered the phone for push messages:
    /// the device id, which the options screen then sends to the game server.
    /// </summary>
    void SetPushDeviceId(string szId)
    {
        gPTBuffer.szPushDeviceId = szId;
        OptionSocketProcess.Instance.PP_SetPushMessage();
    }

    /// <summary>
    /// Dials the number.
    /// </summary>
    public void JavaCALL(string szNumber)
    {
        activity.Call("JavaCALL", szNumber);
    }

    /// <summary>
    /// Opens the SMS composer with the message.
    /// </summary>
    public void JavaSMS(string szMsg)
    {
        activity.Call("JavaSMS", szMsg);
    }
}
