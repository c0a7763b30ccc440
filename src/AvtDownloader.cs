using UnityEngine;
using System.Collections;

/// <summary>
/// Puts a player's picture into a UITexture: downloaded from its address when the player has
/// one, else a blank placeholder of the asked size.
/// </summary>
public class AvtDownloader : MonoBehaviour
{
    public static AvtDownloader Instance;

    void Awake()
    {
        Instance = this;
    }

    public void reqAvatar(bool bFacebook, bool bPhoto, bool bCache, string szURL, GameObject goEvent,
                          UITexture utTarget, int nWidth, int nHeight, bool bRound, bool bGray, int nSex)
    {
        if (bPhoto)
        {
            StartCoroutine(LoadPicture(szURL, utTarget, nWidth, nHeight));
        }
        else
        {
            utTarget.mainTexture = new Texture2D(nWidth, nHeight);
        }
    }

    /// <summary>
    /// Downloads the picture into utTarget; a failed download gives the placeholder, as for a player
    /// without a picture. FBPictureManager runs it too.
    /// </summary>
    public static IEnumerator LoadPicture(string szURL, UITexture utTarget, int nWidth, int nHeight)
    {
        WWW www = new WWW(szURL);
        yield return www;
        if (www.error == null)
        {
            utTarget.mainTexture = www.texture;
        }
        else
        {
            utTarget.mainTexture = new Texture2D(nWidth, nHeight);
        }
    }
}
