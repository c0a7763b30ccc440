using UnityEngine;

/// <summary>
//  PANLoading.cs: the loading / connecting circle over every screen (kept across scenes).
/// </summary>

public class PANLoading : MonoBehaviour
{
    public static PANLoading Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        EnableWindow(false);
    }

    /// <summary>
    /// The kinds differ only in their art; here each one just shows or hides the window.
    /// </summary>
    public void EnableShow(LOADING_TYPE type, bool onOff)
    {
        EnableWindow(onOff);
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
    }
}
