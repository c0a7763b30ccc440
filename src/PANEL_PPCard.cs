using UnityEngine;

/// <summary>
/// The prepaid-card window of the store, opened from the SMS page (StorePPCardSMS.OnPPCard).
/// </summary>
public class PANEL_PPCard : MonoBehaviour
{
    public static PANEL_PPCard Instance;

    public UILabel ulTitle;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulTitle.text = LTEXTUI.get(LTEXTUIIDX.STORE_B_PPCARD);
        EnableWindow(false);
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
