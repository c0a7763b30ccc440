// Part of the stand-in game/web server (stubs/GameServer): logging in (CONNECTREQ) and the web's
// password search.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        private void InitLogin()
        {
            handlers[(int)IK.CONNECTREQ] = ConnectReq;
            webPaths["findpassword"] = FindPassword;
        }

        /// <summary>
        /// S_INFO_CONNECTREQ (szID, szSID = password, nDEVICETYPE, szGAMECODE, szVERSION, szPROVIDEID,
        /// nLANG) → R_INFO_CONNECTREQ: notice info (the client's IP), options, weekly ranking.
        /// </summary>
        private void ConnectReq(Request q)
        {
            string id = PKMAKER.get_String(q.body);
            string password = PKMAKER.get_String(q.body);
            PKMAKER.get_Long(q.body);       // nDEVICETYPE
            PKMAKER.get_String(q.body);     // szGAMECODE
            PKMAKER.get_String(q.body);     // szVERSION
            PKMAKER.get_String(q.body);     // szPROVIDEID
            PKMAKER.get_Long(q.body);       // nLANG

            Record account = FindAccount(id);
            if (account == null || account.Str("password") != password)
            {
                throw new Refusal(1, "Wrong ID or password.");
            }

            ByteBuffer r = q.Reply((int)IK.CONNECTREQ);
            PKMAKER.make_String(r, q.szIP);                     // stNOTICEINFO
            PKMAKER.make_Long(r, account.Int("phone"));         // stMYOPTION.nISCONFIRMPHONENUM
            WriteRanking(r, Ranking());
        }

        /// <summary>
        /// The weekly ranking: every account with its [ranking] points (0 when absent), best first.
        /// </summary>
        private List<Record> Ranking()
        {
            Dictionary<string, long> points = new Dictionary<string, long>();
            foreach (Record r in Data("ranking"))
            {
                points[r.Str("id")] = r.Long("points");
            }
            List<Record> list = new List<Record>();
            foreach (Record a in Data("accounts"))
            {
                Record row = new Record();
                row.Set("id", a.Str("id"));
                row.Set("nick", a.Str("nick"));
                row.Set("photo", a.Str("photo"));
                row.Set("sex", a.Int("sex"));
                row.Set("phone", a.Int("phone"));
                long p;
                row.Set("points", points.TryGetValue(a.Str("id"), out p) ? p : 0);
                list.Add(row);
            }
            list.Sort((x, y) => x.Long("points") != y.Long("points")
                ? y.Long("points").CompareTo(x.Long("points"))
                : string.CompareOrdinal(x.Str("id"), y.Str("id")));
            return list;
        }

        /// <summary>A list of stINFO_RANKINFO: count, then per row in its field order.</summary>
        private static void WriteRanking(ByteBuffer r, List<Record> rows)
        {
            PKMAKER.make_Long(r, rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                long points = rows[i].Long("points");
                PKMAKER.make_String(r, rows[i].Str("id"));
                PKMAKER.make_String(r, rows[i].Str("nick"));
                PKMAKER.make_String(r, rows[i].Str("photo"));
                PKMAKER.make_Long(r, rows[i].Int("sex"));
                PKMAKER.make_Long(r, (int)(points >> 32));       // nPOINT_H
                PKMAKER.make_Long(r, (int)points);               // nPOINT_L
                PKMAKER.make_Long(r, i + 1);                     // nRANK
                PKMAKER.make_Long(r, rows[i].Int("phone"));      // nISPHONEAUTH
                PKMAKER.make_Long(r, 0);                         // nISSENDGAMECNT
                PKMAKER.make_Long(r, 0);                         // nREMAININGTIME
            }
        }

        /// <summary>findpassword?id=X: result=1 and a message when the ID is known, else result=0.</summary>
        private string FindPassword(Dictionary<string, string> query)
        {
            string id;
            query.TryGetValue("id", out id);
            if (id != null && FindAccount(id) != null)
            {
                return "result=1\nmsg=The password of " + id + " was sent to the account's e-mail address.\n";
            }
            return "result=0\nmsg=No account has the ID " + id + ".\n";
        }
    }
}
