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
        /// S_INFO_CONNECTREQ (szID, szSID = password, then what the stand-in does not read) →
        /// R_INFO_CONNECTREQ: notice info (the client's IP), options, weekly ranking.
        /// </summary>
        private void ConnectReq(Request q)
        {
            string id = PKMAKER.get_String(q.body);
            string password = PKMAKER.get_String(q.body);
            Record account = FindAccount(id);
            if (account == null || account.Str("password") != password)
            {
                throw new Refusal(1, "Wrong ID or password.");
            }

            ByteBuffer r = q.Reply((int)IK.CONNECTREQ);
            PKMAKER.make_String(r, q.szIP);                     // stNOTICEINFO
            PKMAKER.make_Long(r, account.Int("phone"));         // stMYOPTION.nISCONFIRMPHONENUM
            WriteRanking(r);
        }

        /// <summary>The account's weekly points: its [ranking] points, 0 when absent.</summary>
        private long Points(Record account)
        {
            Record week = Data("ranking").Find(p => p.Str("id") == account.Str("id"));
            return week == null ? 0 : week.Long("points");
        }

        /// <summary>
        /// The weekly ranking as a list of stINFO_RANKINFO (count, then per row in its field order): every
        /// account, best points first.
        /// </summary>
        private void WriteRanking(ByteBuffer r)
        {
            List<Record> rows = new List<Record>(Data("accounts"));
            rows.Sort((x, y) => Points(x) != Points(y)
                ? Points(y).CompareTo(Points(x))
                : string.CompareOrdinal(x.Str("id"), y.Str("id")));
            PKMAKER.make_Long(r, rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                long points = Points(rows[i]);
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
            string id = query["id"];
            if (FindAccount(id) != null)
            {
                return "result=1\nmsg=The password of " + id + " was sent to the account's e-mail address.\n";
            }
            return "result=0\nmsg=No account has the ID " + id + ".\n";
        }
    }
}
