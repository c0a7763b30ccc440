using UnityEngine;

/// <summary>
//  PANRegister.cs: the new-account window that LoginInterface.OnJoin opens.
/// </summary>

public class PANRegister : MonoBehaviour
{
    public static PANRegister Instance;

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
        this.gameObject.SetActive(onOff);
    }

    void OnClose()
    {
        EnableWindow(false);
    }
}
