/*
 * A new-account window that Start hides at first. Each time EnableWindow shows it, the title and
 * the close button's label are first set from LTEXTUI, and OnClose only hides it again.
 */
using UnityEngine;

/// <summary>
//  PANRegister.cs: the new-account window that LoginInterface.OnJoin opens: its title and close button.
/// </summary>

public class PANRegister : MonoBehaviour
{
    public static PANRegister Instance;

    public UILabel ulTitle;
    public UILabel ulClose;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    void SetUIText()
    {
        ulTitle .text = LTEXTUI.get(LTEXTUIIDX.LOGIN_B_JOIN     );
        ulClose .text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL  );
    }

    public void EnableWindow(bool onOff)
    {
        if ( onOff )
        {
            SetUIText();
        }
        this.gameObject.SetActive(onOff);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
