using UnityEngine;

/// <summary>
/// Asks the player to confirm the phone number before something that needs it. On confirm it closes
/// and calls the after-event: the method named in SetAfterEvent on the given object.
/// </summary>
public class PANEL_PhoneConfirm : MonoBehaviour
{
    public static PANEL_PhoneConfirm Instance = null;

    public UILabel ulMessage = null;
    public UILabel ulOk = null;
    public UILabel ulCancel = null;

    private GameObject goAfterTarget = null;
    private string szAfterMethod = null;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulMessage.text = LTEXTMSG.get(LTEXTMSGIDX.HEART_AUTH_INFO);
        ulOk.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK);
        ulCancel.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL);
        EnableWindow(false);
    }

    public void SetAfterEvent(GameObject target, string method)
    {
        goAfterTarget = target;
        szAfterMethod = method;
    }

    public void EnableWindow(bool onOff)
    {
        gameObject.SetActive(onOff);
    }

    void OnOk()
    {
        EnableWindow(false);
        goAfterTarget.SendMessage(szAfterMethod);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
