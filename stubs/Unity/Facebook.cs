// Stand-in for the Facebook plug-in and the graph behind it: FacebookAndroid (session), Facebook (graph requests)
// and FacebookManager (its events). Sign-in succeeds at once; "me" and the friend list come from facebook.txt;
// posts are printed ("Facebook: POST <id>/feed message=<text>") and answered with a post id; the graph's picture
// addresses are fetched from the stand-in web server (see Address, used by WWW).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    internal static bool bSignedIn;

    /// <summary>The stand-in needs no app id.</summary>
    public static void init(string appId)
    {
    }

    /// <summary>Signs in at once (whatever the permissions) and raises loginSucceededEvent.</summary>
    public static void loginWithRequestedPermissions(string[] permissions)
    {
        bSignedIn = true;
        FacebookManager.OnLoginSucceeded();
    }

    public static void logout()
    {
        bSignedIn = false;
        FacebookManager.OnLoggedOut();
    }

    public static string getAccessToken()
    {
        return bSignedIn ? "stand-in-token" : string.Empty;
    }

    public static bool isSessionValid()
    {
        return bSignedIn;
    }
}

#pragma warning disable 0067 // declared as the plug-in has them; the stand-in raises only the sign-in ones
public static class FacebookManager
{
    public static event Action loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action loggedOutEvent;
    public static event Action<DateTime> accessTokenExtendedEvent;
    public static event Action sessionInvalidatedEvent;
    public static event Action dialogCompletedEvent;
    public static event Action<string> dialogCompletedWithUrlEvent;
    public static event Action dialogDidNotCompleteEvent;
    public static event Action<string> dialogFailedEvent;
    public static event Action<object> customRequestReceivedEvent;
    public static event Action<string> customRequestFailedEvent;
    public static event Action<bool> facebookComposerCompletedEvent;

    internal static void OnLoginSucceeded()
    {
        loginSucceededEvent?.Invoke();
    }

    internal static void OnLoggedOut()
    {
        loggedOutEvent?.Invoke();
    }

    /// <summary>Player.Reset: signed out, and no handlers left of the objects it destroyed.</summary>
    internal static void Reset()
    {
        FacebookAndroid.bSignedIn = false;
        loginSucceededEvent = null;
        loggedOutEvent = null;
    }
}
#pragma warning restore 0067

/// <summary>Graph answers are tables (Dictionary&lt;string, object&gt;, in file order) and lists (List&lt;object&gt;).</summary>
public class Facebook
{
    public static Facebook instance = new Facebook();

    int nPosts;

    /// <summary>"me" (the only path src asks): the [me] record of facebook.txt.</summary>
    public void graphRequest(string graphPath, Action<string, object> completionHandler)
    {
        completionHandler(null, Table(StubData.Records("facebook.txt", "me")[0]));
    }

    /// <summary>me/friends: { data: [ the [friends] records ] }.</summary>
    public void getFriends(Action<string, object> completionHandler)
    {
        List<object> friends = new List<object>();
        foreach (Dictionary<string, string> record in StubData.Records("facebook.txt", "friends"))
        {
            friends.Add(Table(record));
        }
        Dictionary<string, object> answer = new Dictionary<string, object>();
        answer["data"] = friends;
        completionHandler(null, answer);
    }

    /// <summary>A post on my wall (me/feed).</summary>
    public void postMessage(string message, Action<string, object> completionHandler)
    {
        Post("me", message, completionHandler);
    }

    /// <summary>A post on that user's wall (&lt;id&gt;/feed).</summary>
    public void postMessageToID(string id, string message, Action<string, object> completionHandler)
    {
        Post(id, message, completionHandler);
    }

    void Post(string id, string message, Action<string, object> completionHandler)
    {
        Player.Out.WriteLine("Facebook: POST " + id + "/feed message=" + message);
        Dictionary<string, object> answer = new Dictionary<string, object>();
        answer["id"] = id + "_" + (++nPosts);
        completionHandler(null, answer);
    }

    /// <summary>A record as a graph table: "a.b" is the key b of the nested table a.</summary>
    static Dictionary<string, object> Table(Dictionary<string, string> record)
    {
        Dictionary<string, object> table = new Dictionary<string, object>();
        foreach (KeyValuePair<string, string> field in record)
        {
            int dot = field.Key.IndexOf('.');
            if (dot < 0)
            {
                table[field.Key] = field.Value;
                continue;
            }
            string name = field.Key.Substring(0, dot);
            if (!table.ContainsKey(name))
            {
                table[name] = new Dictionary<string, object>();
            }
            ((Dictionary<string, object>)table[name])[field.Key.Substring(dot + 1)] = field.Value;
        }
        return table;
    }

    /// <summary>
    /// Where WWW fetches an address: a user's graph picture (https://graph.facebook.com/&lt;id&gt;/picture) is
    /// picture?id=&lt;id&gt; on the stand-in web server (the setting GAME_WEB_URL); other addresses are themselves.
    /// </summary>
    internal static string Address(string url)
    {
        const string graph = "https://graph.facebook.com/", picture = "/picture";
        if (!url.StartsWith(graph) || !url.EndsWith(picture))
        {
            return url;
        }
        string web = Environment.GetEnvironmentVariable("GAME_WEB_URL");
        return (string.IsNullOrEmpty(web) ? "http://127.0.0.1:18080/" : web) + "picture?id="
            + url.Substring(graph.Length, url.Length - graph.Length - picture.Length);
    }
}
