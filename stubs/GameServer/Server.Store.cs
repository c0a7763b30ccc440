// Part of the stand-in game/web server (stubs/GameServer): the store (shop list, SMS offers, buying
// with cash or coins, the player's cash, coins and hearts). App-store purchases are never paid (the
// billing stand-ins), so the game never reports one here.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        private void InitStore()
        {
            handlers[(int)IK.INFO_SHOPINFOREQ] = ShopInfo;
            handlers[(int)IK.INFO_REFRESHMINIUSERINFO] = RefreshMiniUserInfo;
            handlers[(int)IK.INFO_PURCHASINGREQ] = PurchasingReq;
            handlers[(int)IK.INFO_PLAYITEMINFOREQ] = PlayItemInfoReq;
        }

        /// <summary>SHOP_ITEM's numbers of [shop]'s kinds.</summary>
        private static int ShopKind(string kind)
        {
            return kind == "heart" ? 1 : kind == "cash" ? 2 : kind == "coin" ? 3 : 0;
        }

        /// <summary>The account's key for a kind (hearts, cash, coins).</summary>
        private static string ShopKey(string kind)
        {
            return kind == "heart" ? "hearts" : kind == "coin" ? "coins" : "cash";
        }

        /// <summary>stINFO_MINIUSERINFO: coins and cash, each as high and low halves.</summary>
        private static void WriteCoinCash(ByteBuffer r, Record a)
        {
            PKMAKER.make_Long(r, (int)(a.Long("coins") >> 32));
            PKMAKER.make_Long(r, (int)a.Long("coins"));
            PKMAKER.make_Long(r, (int)(a.Long("cash") >> 32));
            PKMAKER.make_Long(r, (int)a.Long("cash"));
        }

        /// <summary>
        /// S_INFO_SHOPINFO2 (game code, device) → R_INFO_SHOPINFO: the [shop] rows, the [sms] offers,
        /// whether SMS charging is open ([shopstate] sms) and the player's coins and cash.
        /// </summary>
        private void ShopInfo(Request q)
        {
            Record a = MainHomeAccount(q);
            ByteBuffer r = q.Reply((int)IK.INFO_SHOPINFOREQ);
            List<Record> items = Data("shop");
            PKMAKER.make_Long(r, items.Count);
            foreach (Record item in items)
            {
                PKMAKER.make_String(r, item.Str("code"));
                PKMAKER.make_Long(r, ShopKind(item.Str("buy")));
                PKMAKER.make_Long(r, item.Int("count"));
                PKMAKER.make_Long(r, ShopKind(item.Str("pay")));
                PKMAKER.make_Long(r, item.Int("price"));
            }
            List<Record> offers = Data("sms");
            PKMAKER.make_Long(r, offers.Count);
            foreach (Record sms in offers)
            {
                PKMAKER.make_String(r, sms.Str("num"));
                PKMAKER.make_String(r, sms.Str("text"));
                PKMAKER.make_String(r, sms.Str("heartmsg"));
                PKMAKER.make_String(r, sms.Str("coinmsg"));
                PKMAKER.make_Long(r, sms.Int("price"));
                PKMAKER.make_Long(r, sms.Int("hearts"));
                PKMAKER.make_Long(r, sms.Int("coins"));
            }
            PKMAKER.make_Long(r, Data("shopstate").Exists(s => s.Int("sms") == 1) ? 1 : 0);
            WriteCoinCash(r, a);
        }

        /// <summary>S_INFO_REFRESHMINIUSERINFO → R_INFO_REFRESHMINIUSERINFO: coins, cash, hearts.</summary>
        private void RefreshMiniUserInfo(Request q)
        {
            Record a = MainHomeAccount(q);
            ByteBuffer r = q.Reply((int)IK.INFO_REFRESHMINIUSERINFO);
            WriteCoinCash(r, a);
            WriteHearts(r, a);
        }

        /// <summary>S_INFO_PLAYITEMINFOREQ → R_INFO_PLAYITEMINFOREQ: the hearts.</summary>
        private void PlayItemInfoReq(Request q)
        {
            Record a = MainHomeAccount(q);
            WriteHearts(q.Reply((int)IK.INFO_PLAYITEMINFOREQ), a);
        }

        /// <summary>
        /// S_INFO_PURCHASINGREQ (game code, item code of a row paid in cash or coins; app-store rows go to
        /// the billing plug-ins) → R_INFO_PURCHASINGREQ: pays the [shop] row's price and adds what it
        /// gives. Refused without enough, with code 30 for cash (the store then opens its cash page).
        /// </summary>
        private void PurchasingReq(Request q)
        {
            Record a = MainHomeAccount(q);
            PKMAKER.get_String(q.body);         // szGAMECODE
            string code = PKMAKER.get_String(q.body);
            Record item = Data("shop").Find(s => s.Str("code") == code);
            string pay = item.Str("pay");
            if (a.Long(ShopKey(pay)) < item.Long("price"))
            {
                throw new Refusal(pay == "cash" ? 30 : 1, "You do not have enough " + pay + ".");
            }

            string buy = item.Str("buy");
            ChargeHearts(a);
            a.Set(ShopKey(pay), a.Long(ShopKey(pay)) - item.Long("price"));
            a.Set(ShopKey(buy), a.Long(ShopKey(buy)) + item.Long("count"));
            ChargeHearts(a);

            PKMAKER.make_String(q.Reply((int)IK.INFO_PURCHASINGREQ),
                "You bought " + buy + " x " + item.Long("count") + ".");
        }
    }
}
