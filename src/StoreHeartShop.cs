using UnityEngine;

/// <summary>
/// The hearts page of the store: the player's hearts and the countdown to the next one, above the
/// heart rows (StoreInterface). Shown by StoreInterface in heart mode.
/// </summary>
public class StoreHeartShop : MonoBehaviour
{
    public static StoreHeartShop Instance;

    public UISprite[] usHeart;
    public UILabel ulHeartCount;

    private bool bFocusActive;
    private bool bCheckHeartTime;
    private float fCheckHeartTime;

    void Awake()
    {
        Instance = this;
    }

    public void EnableWindow(bool onOff)
    {
        this.gameObject.SetActive(onOff);
        bFocusActive = onOff;
        if (onOff)
        {
            UpdateGameHeartInfo();
        }
        else
        {
            bCheckHeartTime = false;
        }
    }

    public bool isFocus()
    {
        return bFocusActive;
    }

    void Update()
    {
        if (!bCheckHeartTime) return;

        fCheckHeartTime += Time.deltaTime;
        if (fCheckHeartTime < 1.0f) return;
        fCheckHeartTime -= 1.0f;

        HEART_INFO info = gPTBuffer.GameHeartInfo;
        if (info.iChargeTime > 0)
        {
            info.iChargeTime--;
            UpdateGameHeartCreateTime();
            return;
        }
        // A heart comes back; the next countdown starts while still below max.
        if (info.iCurGameCount < info.iMaxGameCount) info.iCurGameCount++;
        if (info.iCurGameCount < info.iMaxGameCount) info.iChargeTime = info.iChargeResetTime;
        UpdateGameHeartInfo();
    }

    /// <summary>
    /// A sprite per heart (up to max), then MAX, the hearts above max ("+2") or the m:ss countdown.
    /// </summary>
    public void UpdateGameHeartInfo()
    {
        HEART_INFO info = gPTBuffer.GameHeartInfo;
        for (int i = 0; i < usHeart.Length; i++)
        {
            usHeart[i].spriteName = "heart";
            usHeart[i].enabled = i < info.iCurGameCount && i < info.iMaxGameCount;
        }

        bCheckHeartTime = false;
        if (info.iCurGameCount == info.iMaxGameCount)
        {
            ulHeartCount.text = LTEXTUI.get(LTEXTUIIDX.COMMON_T_HEART_MAX);
        }
        else if (info.iCurGameCount > info.iMaxGameCount)
        {
            ulHeartCount.text = "+" + (info.iCurGameCount - info.iMaxGameCount);
        }
        else
        {
            bCheckHeartTime = info.iChargeTime > 0;
            fCheckHeartTime = 0.0f;
            UpdateGameHeartCreateTime();
        }
    }

    void UpdateGameHeartCreateTime()
    {
        int nTime = gPTBuffer.GameHeartInfo.iChargeTime;
        ulHeartCount.text = (nTime / 60) + ":" + (nTime % 60).ToString("00");
    }
}
