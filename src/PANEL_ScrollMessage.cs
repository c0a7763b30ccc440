using UnityEngine;

/// <summary>
//  PANEL_ScrollMessage.cs: a one-line notice at the top of every screen that goes away by itself (kept across scenes).
/// </summary>

public class PANEL_ScrollMessage : MonoBehaviour
{
    public static PANEL_ScrollMessage Instance;

    public UILabel ulMessage;

    const float fShowTime = 3.0f;
    float fRemainTime;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if ( fRemainTime <= 0 )
        {
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        fRemainTime -= Time.deltaTime;
        if ( fRemainTime <= 0 )
        {
            this.gameObject.SetActive(false);
        }
    }

    public void ShowMessage(string msg)
    {
        ulMessage.text = msg;
        fRemainTime = fShowTime;
        this.gameObject.SetActive(true);
    }
}
