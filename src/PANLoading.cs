using UnityEngine;

/// <summary>
//  PANLoading.cs: the loading / connecting circle over every screen (kept across scenes).
/// </summary>

public class PANLoading : MonoBehaviour
{
    public static PANLoading Instance;

    public UISprite usCircle;

    LOADING_TYPE loadingType;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    public void EnableShow(LOADING_TYPE type, bool onOff)
    {
        loadingType = type;
        EnableWindow(onOff);
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
    }
}
