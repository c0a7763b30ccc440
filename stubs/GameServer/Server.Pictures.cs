// Part of the stand-in game/web server (stubs/GameServer): users' pictures on the web server, which the Facebook
// plug-in stand-in gives as the graph's picture addresses (stubs/Unity/Facebook.cs).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        private void InitPictures()
        {
            webFiles["picture"] = Picture;
        }

        /// <summary>picture?id=&lt;id&gt;: the PNG of [pictures] for that id; none (404) for others.</summary>
        private byte[] Picture(Dictionary<string, string> query)
        {
            Record picture = Data("pictures").Find(p => p.Str("id") == query["id"]);
            return picture == null ? null : Convert.FromBase64String(picture.Str("png"));
        }
    }
}
