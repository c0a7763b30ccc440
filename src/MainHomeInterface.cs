/*
 * Runs the main home screen: it draws the heart (play-count) row, counts the recharge timer down
 * once per second, plays a short animation that flies a heart to the start button and then loads
 * the game scene, and sends button presses to the item, gold box, store and quit windows. The
 * heart state lives in the shared gPTBuffer.GameHeartInfo. The countdown changes it, and
 * UpdateGameHeartInfo redraws the row and decides whether the countdown keeps running. Starting
 * the animation sets bButtonLock, which then blocks most button handlers, and nothing in this
 * class clears it.
 */
using UnityEngine;

public class MainHomeInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static MainHomeInterface Instance = null;

    public UISprite usGiftBoxCnt = null;
    public UILabel ulGiftBoxCnt = null;
    public UISprite[] usHeart = null;
    public UILabel ulHeartMax = null;
    public UILabel ulBtnStart = null;

    public UISprite usHeartAuthInfo = null;
    public UILabel ulHeartAuthInfo = null;

    public UISprite usRankTitle = null;
    public UISprite usRankResetBox = null;
    public UILabel ulRankResetCount = null;

    public UISprite usStartApple = null;

    public UILabel ulListLoading = null;

    public static bool bAutoGameStartClick = false;
    public static bool bAutoGiftBoxClick = false;

    /// <summary>
    /// Cleared while the gold box window is open, and OnGameStart ignores presses during that time.
    /// </summary>
    private bool bRankingMode = true;
    private uint actionMode = 0;
    /// <summary>
    /// Count shown on the gift box badge; zero hides the badge.
    /// </summary>
    private int newGiftBoxCount = 0;

    private bool bCheckHeartTime = false;
    /// <summary>
    /// Seconds gathered since the last one-second countdown tick.
    /// </summary>
    private float fCheckHeartTime = 0.0f;

    private bool bStartAppleAni = false;
    /// <summary>
    /// Per-step position offsets for the start animation, computed in ShowStartApple.
    /// </summary>
    private float fStartAppleAniSx = 0.0f;
    private float fStartAppleAniSy = 0.0f;
    private float fStartAppleTick = 0.0f;
    /// <summary>
    /// Animation step counter; steps 0 to 42 each do something, the others are waits.
    /// </summary>
    private int iStartAppleFrame = 0;
    private bool bButtonLock = false;

	void Awake()
    {
        Instance = this;
    }

	void Start()
    {
        usStartApple.enabled = false;
        bStartAppleAni = false;

        SetUIText();

        SoundBGM.Instance.PlayBGM();

        // The free all-in failure message is shown once and the flag is cleared, so it is not
        // shown again the next time the screen loads.
        if (gPTBuffer.countryCode.Length == 0)
        {
            if( gPTBuffer.freeAllinFlag )
            {
                gPTBuffer.freeAllinFlag = false;

                // 프리 올인 구매실패.
                PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.IAP_FAILED_LOAD_STORE));
            }
        }
        else
        {
        }

        UpdateGameHeartInfo();
    }

    void SetUIText()
    {
        usGiftBoxCnt.enabled = false;
        ulGiftBoxCnt.enabled = false;
        ulBtnStart.text = LTEXTUI.get(LTEXTUIIDX.MAINHOME_B_START);

        usHeartAuthInfo.enabled = false;
        ulHeartAuthInfo.enabled = false;
        ulHeartAuthInfo.text = LTEXTMSG.get(LTEXTMSGIDX.HEART_AUTH_INFO);

        // MakePixelPerfect resizes the sprite to fit the swapped title image.
        if (gPTBuffer.curLanguage == LANGUAGE.VIETNAM)
        {
            usRankTitle.spriteName = "t_weeklyranking_V";
            usRankTitle.MakePixelPerfect();
        }

        ulListLoading.text = LTEXTMSG.get(LTEXTMSGIDX.LOADING_LISTINFO);
        ulListLoading.enabled = false;
    }

	void Update()
    {
        // Returns early, so the heart timer and the animation skip the frame in which Escape opens
        // the quit window.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnQUIT();
            return;
        }

        if (bCheckHeartTime)
        {
            UpdateCheckHeartTime();
        }

        if (bStartAppleAni)
        {
            UpdateShowStartApple();
        }
    }

    void UpdateCheckHeartTime()
    {
        fCheckHeartTime += Time.deltaTime;

        if (fCheckHeartTime < 1.0f)
        {
            return;
        }

        // Subtracting one second, instead of resetting to zero, keeps the extra time: 1.03 leaves
        // 0.03. A long frame's surplus carries into the next frames, so the countdown does not
        // drift.
        fCheckHeartTime -= 1.0f;

        // While time remains, one second is removed and only the label is redrawn.
        int timeRemainSec = gPTBuffer.GameHeartInfo.iChargeTime;
        if (timeRemainSec > 0)
        {
            gPTBuffer.GameHeartInfo.iChargeTime = timeRemainSec - 1;
            UpdateGameHeartCreateTime();
            return;
        }

        // When the timer reaches zero, one heart is granted up to the max. If still below the max,
        // the timer restarts. Example with max 5 and reset 600: 3 hearts become 4 and the timer
        // restarts at 600. With 4 hearts, the count becomes 5, the time stays 0, and
        // UpdateGameHeartInfo shows the max text and stops the timer.
        if (gPTBuffer.GameHeartInfo.iCurGameCount < gPTBuffer.GameHeartInfo.iMaxGameCount)
        {
            gPTBuffer.GameHeartInfo.iCurGameCount += 1;
        }

        if (gPTBuffer.GameHeartInfo.iCurGameCount < gPTBuffer.GameHeartInfo.iMaxGameCount)
        {
            gPTBuffer.GameHeartInfo.iChargeTime = gPTBuffer.GameHeartInfo.iChargeResetTime;
        }

        UpdateGameHeartInfo();
    }

    void UpdateShowStartApple()
    {
        fStartAppleTick += Time.deltaTime;

        // One step every 0.025 seconds, so the 42 steps take about 1.05 seconds.
        if (fStartAppleTick < 0.025f)
        {
            return;
        }

        fStartAppleTick -= 0.025f;

        if (iStartAppleFrame < 20)
        {
            Vector3 pos = usStartApple.transform.localPosition;

            // Steps 0 to 18 add the offsets and step 19 snaps to the end point, which absorbs the
            // error in the offsets.
            if (iStartAppleFrame == 19)
            {
                // 최종위치
                pos.x = 0.0f;
                pos.y = -308.0f;
            }
            else
            {
                pos.x += fStartAppleAniSx;
                pos.y += fStartAppleAniSy;
            }

            usStartApple.transform.localPosition = pos;
            Vector3 scale = usStartApple.transform.localScale;
            // The scale rises, then falls: step 0 gives 75x71, step 9 gives 108.75, step 10 peaks
            // at 112.5 and step 19 falls back to 78.75.
            if (iStartAppleFrame < 10)
            {
                scale.x = 75f + 75f * (iStartAppleFrame / 20f);
                scale.y = 71f + 71f * (iStartAppleFrame / 20f);
            }
            else
            {
                scale.x = 75f + 75f * ((20 - iStartAppleFrame) / 20f);
                scale.y = 71f + 71f * ((20 - iStartAppleFrame) / 20f);
            }

            usStartApple.transform.localScale = scale;
        }
        else if (iStartAppleFrame == 30)
        {
            usStartApple.spriteName = "ap_0";
            usStartApple.MakePixelPerfect();
        }
        else if (iStartAppleFrame == 33)
        {
            usStartApple.spriteName = "ap_1";
            usStartApple.MakePixelPerfect();
        }
        else if (iStartAppleFrame == 36)
        {
            usStartApple.spriteName = "ap_2";
            usStartApple.MakePixelPerfect();
        }
        else if (iStartAppleFrame == 39)
        {
            usStartApple.spriteName = "ap_3";
            usStartApple.MakePixelPerfect();
        }
        else if (iStartAppleFrame == 42)
        {
            usStartApple.enabled = false;
            bStartAppleAni = false;
            MainHomeSocketProcess.Instance.GotoSceneGame();
        }

        // The counter also moves on steps that do nothing, which is how the waits are timed.
        iStartAppleFrame++;
    }

    public void EnableListInfoLoading(bool onOff)
    {
        ulListLoading.enabled = onOff;
    }

    public void ShowStartApple()
    {
        // With no hearts, nothing starts and the buttons stay unlocked.
        if (gPTBuffer.GameHeartInfo.iCurGameCount <= 0)
        {
            return;
        }

        bButtonLock = true;

        // The heart flies from the rightmost visible slot, capped at the five slots. With 3
        // hearts: -260 + 2*72 = -116.
        int curGameCount = (gPTBuffer.GameHeartInfo.iCurGameCount > 5) ? 5 : gPTBuffer.GameHeartInfo.iCurGameCount;

        float posX = -260.0f + (curGameCount - 1) * 72;

        LogicHelper.SetXYtoLocalPosition(usStartApple.transform, posX, 314.0f);

        usStartApple.spriteName = "heart";
        usStartApple.MakePixelPerfect();

        Debug.Log("usStartApple width = " + usStartApple.transform.localScale.x.ToString());

        usStartApple.enabled = true;

        // The x step is -posX/20. With posX -116 each step adds 5.8, and after 19 steps x is -5.8
        // before the snap to 0. y falls 31.1 per step from 314 to -276.9, then snaps to -308.
        fStartAppleAniSx = -(posX / 20.0f);
        fStartAppleAniSy = -31.1f;

        // Reset so that a second call replays the animation from the start.
        iStartAppleFrame = 0;
        fStartAppleTick = 0.0f;

        bStartAppleAni = true;

        SOUND.Instance.play(SOUNDCH.SYSTEM_VOICE, SOUNDIDX.NS_START_GAME, 0.0f, false);
    }

    public bool isRankingMode()
    {
        return bRankingMode;
    }

    public void ChangeGoldBoxMode(bool bEnable)
    {
        // Ranking mode and gold box mode are two sides of one flag.
        bRankingMode = !bEnable;

        MainHomeGoldBox.Instance.EnableWindow(bEnable);
    }

    public void UpdateGameHeartInfo()
    {
        HEART_INFO heartInfo = gPTBuffer.GameHeartInfo;

        // Always walks five slots, so usHeart needs at least five entries. A slot shows a heart
        // only if its index is below both the current and the max count.
        for (int i = 0; i < 5; ++i)
        {
            if (i < heartInfo.iCurGameCount && i < heartInfo.iMaxGameCount)
            {
                usHeart[i].spriteName = "heart";
                usHeart[i].enabled = true;
            }
            else
            {
                usHeart[i].enabled = false;
            }
        }

        // The timer stays off unless the count is below the max and charge time remains.
        bCheckHeartTime = false;
        if (heartInfo.iCurGameCount == heartInfo.iMaxGameCount)
        {
            ulHeartMax.text = LTEXTUI.get(LTEXTUIIDX.COMMON_T_HEART_MAX);
        }
        else if (heartInfo.iCurGameCount > heartInfo.iMaxGameCount)
        {
            // Hearts above the max are shown as a bonus: 7 of 5 gives "+2".
            int plusCount = heartInfo.iCurGameCount - heartInfo.iMaxGameCount;
            ulHeartMax.text = "+" + plusCount.ToString();
        }
        else
        {
            if (heartInfo.iChargeTime > 0)
            {
                bCheckHeartTime = true;
                fCheckHeartTime = 0.0f;
            }

            UpdateGameHeartCreateTime();
        }
    }

    void UpdateGameHeartCreateTime()
    {
        // Formats as m:ss with the seconds zero-padded: 125 gives "2:05" and 600 gives "10:00".
        int minutes = gPTBuffer.GameHeartInfo.iChargeTime / 60;
        int seconds = gPTBuffer.GameHeartInfo.iChargeTime % 60;

        ulHeartMax.text = minutes.ToString() + ":";

        if (seconds < 10)
        {
            ulHeartMax.text += "0" + seconds.ToString();
        }
        else
        {
            ulHeartMax.text += seconds.ToString();
        }
    }

    public void ShowHeartAuthInfo(bool onOff)
    {
        if (onOff)
        {
            usHeartAuthInfo.enabled = true;
            ulHeartAuthInfo.enabled = true;

            // Hides the notice after 5 seconds. The callback is named by string, so it must match
            // OnShowHeartAuthInfoOff.
            AniTickMgr.Instance.UTIL_TimeCallBack(gameObject, "OnShowHeartAuthInfoOff", 0, 5.0f);

            return;
        }

        OnShowHeartAuthInfoOff(0);
    }

    void OnShowHeartAuthInfoOff(int id)
    {
        usHeartAuthInfo.enabled = false;
        ulHeartAuthInfo.enabled = false;
    }

    public void EnableRankTitleResetCount(bool onOff)
    {
        usRankTitle.enabled = onOff;
        usRankResetBox.enabled = onOff;
        ulRankResetCount.enabled = onOff;
    }

    void OnQUIT()
    {
        PANExit.Instance.EnableWindow(true, OUT_TYPE.QUIT);
    }
    /// <summary>
    /// The first press opens the item selection window. A press while that window has focus sends
    /// the start request, unless a socket request is active.
    /// </summary>
    void OnGameStart()
    {
        if (bRankingMode == false)
        {
            return;
        }

        if( bButtonLock == true )
        {
            return;
        }

        if (MainHomeSelectItem.Instance.isFocus() == false)
        {
            if (GameSocket.isActive == false)
            {
                MainHomeSelectItem.Instance.EnableWindow(true);
            }
            return;
        }

        if (GameSocket.isActive == true)
        {
            return;
        }

        MainHomeSocketProcess.Instance.PP_GameStartReq();
    }

    /// <summary>
    /// Public entry that runs the same checks as the start button.
    /// </summary>
    public void SyncGameStart()
    {
        OnGameStart();
    }

    void OnGiftBox()
    {
        if( bButtonLock == true )
        {
            return;
        }

        // Closes the item window first, so the two windows are not open together.
        if (MainHomeSelectItem.Instance.isFocus() == true)
        {
            MainHomeSelectItem.Instance.EnableWindow(false);
        }

        ChangeGoldBoxMode(true);
    }

    public void SyncGiftBox()
    {
        OnGiftBox();
    }

    void OnHeartPlus()
    {
        if( bButtonLock == true )
        {
            return;
        }

        PANEL_LayerTop.Instance.ChangeStoreScene(SHOP_ITEM.eHEART);
    }

    void OnGoldBoxAllReceive()
    {
        if( bButtonLock == true )
        {
            return;
        }

        // Acts only with no socket request active and at least one gold box listed. Players
        // without a confirmed phone number get the confirm panel, which gets a follow-up event
        // instead of the request being sent.
        if (GameSocket.isActive == false)
        {
            if (MainHomeGoldBox.Instance.INFOs != null && MainHomeGoldBox.Instance.INFOs.Count > 0)
            {
                if (gPTBuffer.INFO_CONNECT.stMYOPTION.nISCONFIRMPHONENUM == 0)
                {
                    PANEL_PhoneConfirm.Instance.SetAfterEvent(gameObject, "GoldBoxReceiveAllReq");
                    PANEL_PhoneConfirm.Instance.EnableWindow(true);

                    return;
                }

                // create, c_index, all
                MainHomeSocketProcess.Instance.PP_GoldBoxRec(0, 0, 1);
            }
        }
    }

    void OnGoldBoxClose()
    {
        if( bButtonLock == true )
        {
            return;
        }

        ChangeGoldBoxMode(false);
    }

    void OnItemClose()
    {
        if( bButtonLock == true )
        {
            return;
        }

        MainHomeSelectItem.Instance.EnableWindow(false);
    }

    void UpdateGoldBoxCount()
    {
        if (newGiftBoxCount == 0)
        {
            usGiftBoxCnt.enabled = false;
            ulGiftBoxCnt.enabled = false;
        }
        else
        {
            usGiftBoxCnt.enabled = true;
            ulGiftBoxCnt.enabled = true;
            ulGiftBoxCnt.text = newGiftBoxCount.ToString();
        }
    }

    public void SetGiftBoxCount(int count)
    {
        newGiftBoxCount = count;
        UpdateGoldBoxCount();
    }

    public void DecGiftBoxCount()
    {
        // Kept from going below zero, so extra calls leave the badge hidden.
        if (newGiftBoxCount > 0)
        {
            newGiftBoxCount -= 1;
        }
        UpdateGoldBoxCount();
    }

    void DirectCallShopScene()
    {
        MainHomeSocketProcess.Instance.GotoSceneShop();
    }

    void DirectCallShopFailed()
    {
        PANMsgBox.Instance.MessageBox(string.Empty, LTEXTMSG.get(LTEXTMSGIDX.IAP_FAILED_LOAD_STORE));
    }

    public void OnChangeShopScene()
    {
        // A known country code goes straight to the shop. Otherwise the code is looked up, and the
        // outcome is reported through the two callbacks named by string.
        if (gPTBuffer.countryCode.Length > 0)
        {
            MainHomeSocketProcess.Instance.GotoSceneShop();
        }
        else
        {
            webContryCode.Instance.Get_ContryCode(gameObject, "DirectCallShopScene", "DirectCallShopFailed", gPTBuffer.stMyInfo.szIp, true);
        }
    }
}
