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

        /// <summary>The account of a request's szID and szSID (its password); refused with code 2 (log in again).</summary>
        private Record Caller(Request q)
        {
            string id = PKMAKER.get_String(q.body);
            string password = PKMAKER.get_String(q.body);
            Record account = FindAccount(id);
            if (account == null || account.Str("password") != password)
            {
                throw new Refusal(2, "Please log in again.");
            }
            return account;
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
            Record account = Caller(q);
            Record rank = Data("ranking").Find(r => r.Str("id") == account.Str("id"));
            long coins = account.Long("coins");
            long points = rank == null ? 0 : rank.Long("points");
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
            Caller(q);
            PKMAKER.get_Long(q.body);       // nLANG
            string szVersion = PKMAKER.get_String(q.body);
            int dot = szVersion.IndexOf('.');
            Record latest = Data("version").Find(v => dot > 1 && "S" + v.Str("game") == szVersion.Substring(0, dot));
            Version mine, last;
            bool newer = latest != null && Version.TryParse(szVersion.Substring(dot + 1), out mine)
                && Version.TryParse(latest.Str("latest"), out last) && last > mine;
            PKMAKER.make_Long(q.Reply((int)IK.VERSIONINFOREQ), newer ? 1 : 0);
        }

        /// <summary>
        /// S_INFO_SETPUSHMESSAGE (szID, szSID, nLANG, szGAMECODE, nDEVICETYPE, nSETRECEIVE, szDEVICEID) → done,
        /// or refused when turning on for an account whose phone number is not confirmed.
        /// </summary>
        private void SetPushMessage(Request q)
        {
            Record account = Caller(q);
            PKMAKER.get_Long(q.body);       // nLANG
            PKMAKER.get_String(q.body);     // szGAMECODE
            PKMAKER.get_Long(q.body);       // nDEVICETYPE
            int receive = PKMAKER.get_Long(q.body);
            string device = PKMAKER.get_String(q.body);
            ByteBuffer r = q.Reply((int)IK.SETPUSHMESSAGE);
            if (receive == 1 && account.Int("phone") != 1)
            {
                PKMAKER.make_Long(r, 0);
                PKMAKER.make_Long(r, receive);
                PKMAKER.make_String(r, "Confirm your phone number to receive push messages.");
                return;
            }
            account.Set("push", receive);
            account.Set("device", device);
            PKMAKER.make_Long(r, 1);
            PKMAKER.make_Long(r, receive);
            PKMAKER.make_String(r, string.Empty);
        }

        /// <summary>changepassword?id=X&amp;pw=current&amp;newpw=new: result=1 when the current password is right.</summary>
        private string ChangePassword(Dictionary<string, string> query)
        {
            string id, pw, newpw;
            query.TryGetValue("id", out id);
            query.TryGetValue("pw", out pw);
            query.TryGetValue("newpw", out newpw);
            Record account = id == null ? null : FindAccount(id);
            if (account == null || account.Str("password") != pw || string.IsNullOrEmpty(newpw))
            {
                return "result=0\nmsg=The current password is wrong.\n";
            }
            account.Set("password", newpw);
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

        /// <summary>icon?code=N: the app's icon (a PNG kept in base64 in [apps]), or null (not found).</summary>
        private byte[] AppIcon(Dictionary<string, string> query)
        {
            string code;
            query.TryGetValue("code", out code);
            Record app = Data("apps").Find(a => a.Str("code") == code);
            return app == null ? null : Convert.FromBase64String(app.Str("icon"));
        }
    }
}
