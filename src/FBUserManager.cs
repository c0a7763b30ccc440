using UnityEngine;
using System.Collections.Generic;

/// <summary>
//  FBUserManager.cs: the signed-in user's profile (myInfo) and the friend list of the Facebook screen.
/// </summary>

public class FBUserManager : MonoBehaviour
{
    public static FBUserManager Instance;
    public static FBUserInfo    myInfo      = new FBUserInfo();

    private List<FBUserInfo>    lFriends    = new List<FBUserInfo>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// An empty profile, filled again from the next "me" answer.
    /// </summary>
    public void ResetMyInfo()
    {
        myInfo = new FBUserInfo();
    }

    /// <summary>
    /// A friend at the end of the list. nIdx (its number in the list, from 1) is not kept.
    /// </summary>
    public void AddFriend(int nIdx, string szID, string szName, string szPictureUrl)
    {
        FBUserInfo info     = new FBUserInfo();
        info.id             = szID;
        info.name           = szName;
        info.picture_url    = szPictureUrl;
        lFriends.Add(info);
    }

    public void ResetFriends()
    {
        lFriends.Clear();
    }

    /// <summary>
    /// The first friend of that name, or null.
    /// </summary>
    public FBUserInfo Find(string szName)
    {
        for (int i = 0; i < lFriends.Count; i++)
        {
            if (lFriends[i].name == szName)
                return lFriends[i];
        }
        return null;
    }
}
