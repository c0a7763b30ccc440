using UnityEngine;

/// <summary>
/// The top layer of a scene's panels. Popups push it back (PANEL_GameRankUp) to draw in front.
/// </summary>
public class PANEL_LayerTop : MonoBehaviour
{
    public static PANEL_LayerTop Instance;

    void Awake()
    {
        Instance = this;
    }
}
