using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gift box of the main home, shown in place of the weekly ranking: the server's gift messages,
/// one row each (a MainHomeRankingInfoItem in gift mode). Opening it asks the server for the box.
/// </summary>
public class MainHomeGoldBox : MonoBehaviour
{
    public static MainHomeGoldBox Instance = null;

    public GameObject pfITEM = null;    // a MainHomeRankingInfoItem row
    public UIGrid ugRoot = null;

    public List<stINFO_GIFTBOXMSG> INFOs = null;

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
        gameObject.SetActive(onOff);

        if (onOff == true)
        {
            MainHomeSocketProcess.Instance.PP_GoldBoxRec(1, 0, 0);
        }
    }

    /// <summary>
    /// The box as the server last sent it; the rows are made again.
    /// </summary>
    public void SetInfos(List<stINFO_GIFTBOXMSG> infos)
    {
        INFOs = infos;

        for (int i = ugRoot.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(ugRoot.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < INFOs.Count; i++)
        {
            GameObject go = NGUITools.AddChild(ugRoot.gameObject, pfITEM);
            go.GetComponent<MainHomeRankingInfoItem>().SetGoldBox(INFOs[i]);
        }

        ugRoot.Reposition();
    }
}
