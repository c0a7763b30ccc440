using UnityEngine;

/// <summary>
/// The top layer of a scene's panels. Popups push it back (PANEL_GameRankUp) to draw in front. Its
/// store buttons open the Store scene at a page (StoreOpenMode): from the main home once the country
/// code is known, elsewhere at once.
/// </summary>
public class PANEL_LayerTop : MonoBehaviour
{
    public static PANEL_LayerTop Instance;

    /// <summary>
    /// The store page the Store scene opens at.
    /// </summary>
    public static SHOP_ITEM StoreOpenMode = SHOP_ITEM.eCASH;

    void Awake()
    {
        Instance = this;
    }

    public void ChangeStoreScene(SHOP_ITEM eItem)
    {
        StoreOpenMode = eItem;

        if (MainHomeInterface.Instance)
        {
            MainHomeInterface.Instance.OnChangeShopScene();
        }
        else
        {
            gPTBuffer.SceneStore();
        }
    }

    /// <summary>
    /// The cash page (the store's "not enough cash" answers send it by name).
    /// </summary>
    void OnBuyCash()
    {
        ChangeStoreScene(SHOP_ITEM.eCASH);
    }
}
