using UnityEngine;

/// <summary>
/// The player's own page: the my-page answer that opened the scene (MYINFO), and the buttons to change
/// the password, log out and go back to the main home.
/// </summary>
public class MyInfoInterface : MonoBehaviour
{
    public static MyInfoInterface Instance;

    /// <summary>
    /// Set by the socket process that asked for the page, before it opens the scene.
    /// </summary>
    public static R_INFO_MYPAGEREQ MYINFO;

    public UILabel ulID;
    public UILabel ulNick;
    public UILabel ulLevel;
    public UILabel ulCoin;
    public UILabel ulCash;
    public UILabel ulPoint;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ulID.text = gPTBuffer.szLoginID;
        if ( MYINFO == null )
            return;

        ulNick.text     = MYINFO.szNICK;
        ulLevel.text    = "Lv." + MYINFO.nLEVEL;
        ulCoin.text     = gPTBuffer.GetMoneyString(gPTBuffer.__INT64(MYINFO.nCOIN_H, MYINFO.nCOIN_L));
        ulCash.text     = gPTBuffer.GetMoneyString(MYINFO.nCASH);
        ulPoint.text    = gPTBuffer.GetMoneyString(gPTBuffer.__INT64(MYINFO.nPOINT_H, MYINFO.nPOINT_L));
    }

    void Update()
    {
        if ( Input.GetKeyUp(KeyCode.Escape) )
        {
            OnBack();
        }
    }

    void OnChangePW()
    {
        PANChangePW.Instance.EnableWindow(true);
    }

    void OnLogout()
    {
        PANExit.Instance.EnableWindow(true, OUT_TYPE.LOGOUT);
    }

    void OnBack()
    {
        gPTBuffer.SceneMainHome();
    }
}
