using UnityEngine;
using System.Collections;

/// <summary>
//  FBPictureManager.cs: puts a Facebook user's picture into a UITexture: downloaded from its address, or a
//  blank placeholder of the asked size when the download fails.
/// </summary>

public class FBPictureManager : MonoBehaviour
{
    public static FBPictureManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// nIdx: the caller's number for the request (not used here). With bDoneEvent, FacebookMain hears of the
    /// finished picture (DoneDownloadFBPicture) under szName.
    /// </summary>
    public void reqPicture(int nIdx, bool bDoneEvent, string szName, string szURL, UITexture utTarget, int nWidth, int nHeight)
    {
        StartCoroutine(LoadPicture(bDoneEvent, szName, szURL, utTarget, nWidth, nHeight));
    }

    IEnumerator LoadPicture(bool bDoneEvent, string szName, string szURL, UITexture utTarget, int nWidth, int nHeight)
    {
        yield return StartCoroutine(AvtDownloader.LoadPicture(szURL, utTarget, nWidth, nHeight));
        utTarget.transform.localScale = new Vector3(nWidth, nHeight, 1);

        if (bDoneEvent)
            FacebookMain.Instance.DoneDownloadFBPicture(szName, utTarget);
    }
}
