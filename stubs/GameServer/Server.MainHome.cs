// Part of the stand-in game/web server (stubs/GameServer): the main home (hearts, weekly ranking, gift
// box, play items), the mission round's start and result, and the web's country code.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Account id → when its next heart comes back (only while below the maximum).</summary>
        private Dictionary<string, DateTime> heartAt = new Dictionary<string, DateTime>();
        /// <summary>The index of the last mission round started.</summary>
        private int nLastGameIdx;

        private void InitMainHome()
        {
            handlers[(int)IK.INFO_MAINHOMEREQ] = MainHomeReq;
            handlers[(int)IK.INFO_PLAYITEMREQ] = PlayItemReq;
            handlers[(int)IK.INFO_GAMESTART] = GameStart;
            handlers[(int)IK.INFO_GAMERESULT] = GameResult;
            handlers[(int)IK.INFO_GOLDBOXREC] = GoldBoxRec;
            webPaths["countrycode"] = CountryCode;

            foreach (Record r in Data("hearts"))
            {
                if (r.Str("id").Length > 0)
                {
                    heartAt[r.Str("id")] = DateTime.UtcNow.AddSeconds(r.Int("charge"));
                }
            }
        }

        /// <summary>[hearts]' rule: max (the most that come back by themselves), reset (seconds between two).</summary>
        private Record HeartRule()
        {
            return Data("hearts").Find(r => r.Str("id").Length == 0);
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

        /// <summary>Every request after the login starts with szID, szSID (the password) and nLANG.</summary>
        private Record MainHomeAccount(Request q)
        {
            Record account = Caller(q);
            PKMAKER.get_Long(q.body);       // nLANG
            return account;
        }

        /// <summary>
        /// Brings the account's hearts up to date (one back each reset seconds while below max) and
        /// gives the seconds until the next one (0 at max or above).
        /// </summary>
        private int ChargeHearts(Record a)
        {
            int max = HeartRule().Int("max");
            string id = a.Str("id");
            DateTime now = DateTime.UtcNow;
            DateTime next;
            if (!heartAt.TryGetValue(id, out next))
            {
                next = now.AddSeconds(HeartRule().Int("reset"));
            }
            while (a.Int("hearts") < max && now >= next)
            {
                a.Set("hearts", a.Int("hearts") + 1);
                next = next.AddSeconds(HeartRule().Int("reset"));
            }
            if (a.Int("hearts") >= max)
            {
                heartAt.Remove(id);
                return 0;
            }
            heartAt[id] = next;
            return (int)Math.Ceiling((next - now).TotalSeconds);
        }

        /// <summary>nCURGAMECNT, nMAXGAMECNT, nCHARGETIME.</summary>
        private void WriteHearts(ByteBuffer r, Record a)
        {
            int charge = ChargeHearts(a);
            PKMAKER.make_Long(r, a.Int("hearts"));
            PKMAKER.make_Long(r, HeartRule().Int("max"));
            PKMAKER.make_Long(r, charge);
        }

        /// <summary>S_INFO_MAINHOMEREQ → R_INFO_MAINHOMEREQ: hearts, reset time, gift count, weekly ranking.</summary>
        private void MainHomeReq(Request q)
        {
            Record a = MainHomeAccount(q);
            ByteBuffer r = q.Reply((int)IK.INFO_MAINHOMEREQ);
            WriteHearts(r, a);
            PKMAKER.make_Long(r, HeartRule().Int("reset"));
            PKMAKER.make_Long(r, Data("giftbox").FindAll(g => g.Str("id") == a.Str("id")).Count);
            WriteRanking(r);
        }

        /// <summary>S_INFO_PLAYITEMREQ → R_INFO_PLAYITEMREQ: the [playitems].</summary>
        private void PlayItemReq(Request q)
        {
            MainHomeAccount(q);
            ByteBuffer r = q.Reply((int)IK.INFO_PLAYITEMREQ);
            List<Record> items = Data("playitems");
            PKMAKER.make_Long(r, items.Count);
            foreach (Record item in items)
            {
                PKMAKER.make_String(r, item.Str("code"));
                PKMAKER.make_String(r, item.Str("name"));
                PKMAKER.make_String(r, item.Str("func"));
                PKMAKER.make_Long(r, item.Int("price"));
            }
        }

        /// <summary>
        /// S_INFO_GAMESTART (item codes) → R_INFO_GAMESTART: spends a heart and the items' price in
        /// coins; refused without a heart or with too few coins.
        /// </summary>
        private void GameStart(Request q)
        {
            Record a = MainHomeAccount(q);
            List<string> codes = new List<string>();
            long price = 0;
            int num = PKMAKER.get_Long(q.body);
            for (int i = 0; i < num; i++)
            {
                string code = PKMAKER.get_String(q.body);
                codes.Add(code);
                price += Data("playitems").Find(p => p.Str("code") == code).Int("price");
            }
            ChargeHearts(a);
            if (a.Int("hearts") <= 0)
            {
                throw new Refusal(3, "No hearts left. Wait for the next one or get more in the store.");
            }
            if (a.Long("coins") < price)
            {
                throw new Refusal(4, "Not enough coins for these items.");
            }
            a.Set("hearts", a.Int("hearts") - 1);
            a.Set("coins", a.Long("coins") - price);
            int charge = ChargeHearts(a);
            a.Set("round", ++nLastGameIdx);

            Record mission = Data("mission")[0];
            ByteBuffer r = q.Reply((int)IK.INFO_GAMESTART);
            PKMAKER.make_Long(r, (int)(a.Long("coins") >> 32));      // nCOIN_H
            PKMAKER.make_Long(r, (int)a.Long("coins"));              // nCOIN_L
            PKMAKER.make_Long(r, a.Int("hearts"));                   // nCURGAMECNT
            PKMAKER.make_Long(r, 0);                                 // nGAMEIDX_H
            PKMAKER.make_Long(r, nLastGameIdx);                      // nGAMEIDX_L
            PKMAKER.make_Long(r, mission.Int("score"));              // nSETVALUE1
            PKMAKER.make_Long(r, mission.Int("per"));                // nSETVALUE2
            PKMAKER.make_Long(r, mission.Int("combo"));              // nSETVALUE6
            PKMAKER.make_Long(r, codes.Count);
            foreach (string code in codes)
            {
                PKMAKER.make_String(r, code);
            }
            PKMAKER.make_Long(r, charge);                            // nCHARGETIME
        }

        /// <summary>
        /// S_INFO_GAMERESULT (round index, score, then the seconds played and paused) → R_INFO_GAMERESULT:
        /// a better score becomes the week's points; the score adds to the experience, and the level
        /// rises each time it reaches level x 100000.
        /// </summary>
        private void GameResult(Request q)
        {
            Record a = MainHomeAccount(q);
            PKMAKER.get_Long(q.body);                   // nGAMEIDX_H
            int idx = PKMAKER.get_Long(q.body);
            int score = PKMAKER.get_Long(q.body);
            if (idx == 0 || a.Int("round") != idx)
            {
                throw new Refusal(1, "This round was not started.");
            }
            a.Set("round", 0);

            Record week = Data("ranking").Find(p => p.Str("id") == a.Str("id"));
            if (week == null)
            {
                week = new Record();
                week.Set("id", a.Str("id"));
                Data("ranking").Add(week);
            }
            if (score > week.Long("points"))
            {
                week.Set("points", score);
            }

            int levelUp = 0;
            a.Set("exp", a.Long("exp") + score);
            while (a.Long("exp") >= a.Int("level") * 100000L)
            {
                a.Set("level", a.Int("level") + 1);
                levelUp = 1;
            }

            ByteBuffer r = q.Reply((int)IK.INFO_GAMERESULT);
            PKMAKER.make_Long(r, score);                // nGAMESCORE
            PKMAKER.make_Long(r, levelUp);              // stMYLEVEL.nISLEVELUP
        }

        /// <summary>
        /// S_INFO_GOLDBOXREC (create, then a gift index and "all", as the game only lists or takes all) →
        /// R_INFO_GOLDBOXREC: create 1 only lists the box; else every message leaves it and adds its hearts.
        /// </summary>
        private void GoldBoxRec(Request q)
        {
            Record a = MainHomeAccount(q);
            int create = PKMAKER.get_Long(q.body);
            List<Record> box = Data("giftbox").FindAll(g => g.Str("id") == a.Str("id"));
            if (create != 1)
            {
                foreach (Record g in box)
                {
                    a.Set("hearts", a.Int("hearts") + g.Int("hearts"));
                    Data("giftbox").Remove(g);
                }
                box.Clear();
            }

            ByteBuffer r = q.Reply((int)IK.INFO_GOLDBOXREC);
            WriteHearts(r, a);
            PKMAKER.make_Long(r, box.Count);
            foreach (Record g in box)
            {
                PKMAKER.make_String(r, g.Str("msg"));
                PKMAKER.make_Long(r, g.Int("hearts"));
            }
        }

        /// <summary>countrycode?ip=X: result=1 and the code of [countries], else result=0.</summary>
        private string CountryCode(Dictionary<string, string> query)
        {
            Record c = Data("countries").Find(r => r.Str("ip") == query["ip"]);
            if (c == null)
            {
                return "result=0\n";
            }
            return "result=1\ncode=" + c.Str("code") + "\n";
        }
    }
}
