// Part of the stand-in game/web server (stubs/GameServer): the portal screens: news and events, my page,
// the version check and the push switch (game server); password change, the app list and its icons (web).
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        private void InitPortal()
        {
            handlers[(int)IK.NEWSREQ] = q => NewsList(q, "news", IK.NEWSREQ);
            handlers[(int)IK.EVENTREQ] = q => NewsList(q, "events", IK.EVENTREQ);
            handlers[(int)IK.INFO_MYPAGEREQ] = MyPage;
            handlers[(int)IK.VERSIONINFOREQ] = VersionInfo;
            handlers[(int)IK.SETPUSHMESSAGE] = SetPushMessage;
            webPaths["changepassword"] = ChangePassword;
            webPaths["applist"] = AppList;
            webFiles["icon"] = AppIcon;
        }

        /// <summary>S_INFO_NEWSREQ / S_INFO_EVENTREQ (szID, szSID, nLANG) → the section's items in that language.</summary>
        private void NewsList(Request q, string section, IK id)
        {
            Caller(q);
            string lang = PKMAKER.get_Long(q.body).ToString();
            List<Record> items = Data(section).FindAll(n => n.Str("lang") == lang);
            ByteBuffer r = q.Reply((int)id);
            PKMAKER.make_Long(r, items.Count);
            foreach (Record n in items)
            {
                PKMAKER.make_String(r, n.Str("title"));
                PKMAKER.make_String(r, n.Str("start"));
                PKMAKER.make_String(r, n.Str("end"));
                PKMAKER.make_String(r, n.Str("text"));
                PKMAKER.make_String(r, n.Str("link"));
            }
        }

        /// <summary>S_INFO_MYPAGEREQ (szID, szSID, nLANG, szGAMECODE) → nick, level, coins, cash, weekly points, options.</summary>
        private void MyPage(Request q)
        {
            Record account = MainHomeAccount(q);
            long coins = account.Long("coins");
            long points = Points(account);
            ByteBuffer b = q.Reply((int)IK.INFO_MYPAGEREQ);
            PKMAKER.make_String(b, account.Str("nick"));
            PKMAKER.make_Long(b, account.Int("level"));
            PKMAKER.make_Long(b, (int)(coins >> 32));
            PKMAKER.make_Long(b, (int)coins);
            PKMAKER.make_Long(b, account.Int("cash"));
            PKMAKER.make_Long(b, (int)(points >> 32));
            PKMAKER.make_Long(b, (int)points);
            PKMAKER.make_Long(b, account.Int("phone"));         // stMYOPTION.nISCONFIRMPHONENUM
        }

        /// <summary>
        /// S_INFO_VERSIONINFOREQ (szID, szSID, nLANG, szVERSION = "S" + game code + "." + version) → 1 when
        /// [version] has a later one for that game.
        /// </summary>
        private void VersionInfo(Request q)
        {
            MainHomeAccount(q);
            string szVersion = PKMAKER.get_String(q.body);
            int dot = szVersion.IndexOf('.');
            Record latest = Data("version").Find(v => "S" + v.Str("game") == szVersion.Substring(0, dot));
            bool newer = latest != null && Version.Parse(latest.Str("latest")) > Version.Parse(szVersion.Substring(dot + 1));
            PKMAKER.make_Long(q.Reply((int)IK.VERSIONINFOREQ), newer ? 1 : 0);
        }

        /// <summary>
        /// S_INFO_SETPUSHMESSAGE (szID, szSID, nLANG, szGAMECODE, nDEVICETYPE, nSETRECEIVE, szDEVICEID) → done,
        /// or refused when turning on for an account whose phone number is not confirmed.
        /// </summary>
        private void SetPushMessage(Request q)
        {
            Record account = MainHomeAccount(q);
            PKMAKER.get_String(q.body);     // szGAMECODE
            PKMAKER.get_Long(q.body);       // nDEVICETYPE
            int receive = PKMAKER.get_Long(q.body);
            string device = PKMAKER.get_String(q.body);
            bool refused = receive == 1 && account.Int("phone") != 1;
            if (!refused)
            {
                account.Set("push", receive);
                account.Set("device", device);
            }
            ByteBuffer r = q.Reply((int)IK.SETPUSHMESSAGE);
            PKMAKER.make_Long(r, refused ? 0 : 1);
            PKMAKER.make_Long(r, receive);
            PKMAKER.make_String(r, refused ? "Confirm your phone number to receive push messages." : string.Empty);
        }

        /// <summary>changepassword?id=X&amp;pw=current&amp;newpw=new: result=1 when the current password is right.</summary>
        private string ChangePassword(Dictionary<string, string> query)
        {
            Record account = FindAccount(query["id"]);
            if (account == null || account.Str("password") != query["pw"])
            {
                return "result=0\nmsg=The current password is wrong.\n";
            }
            account.Set("password", query["newpw"]);
            return "result=1\nmsg=Your password was changed.\n";
        }

        /// <summary>applist: "count=N", then "appI=code|open|name|store address|icon address".</summary>
        private string AppList(Dictionary<string, string> query)
        {
            List<Record> apps = Data("apps");
            StringBuilder sb = new StringBuilder("result=1\ncount=").Append(apps.Count).Append('\n');
            for (int i = 0; i < apps.Count; i++)
            {
                sb.Append("app").Append(i).Append('=').Append(apps[i].Str("code")).Append('|').Append(apps[i].Int("open"))
                    .Append('|').Append(apps[i].Str("name")).Append('|').Append(apps[i].Str("store"))
                    .Append("|http://127.0.0.1:").Append(WebPort).Append("/icon?code=").Append(apps[i].Str("code")).Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>icon?code=N (a code of the app list): the app's icon, a PNG kept in base64 in [apps].</summary>
        private byte[] AppIcon(Dictionary<string, string> query)
        {
            return Convert.FromBase64String(Data("apps").Find(a => a.Str("code") == query["code"]).Str("icon"));
        }
    }
}
