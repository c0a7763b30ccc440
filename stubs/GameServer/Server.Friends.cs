// Part of the stand-in game/web server (stubs/GameServer): the friends screen: friend lists, messages,
// profiles and likes, blocks, the nickname search and the channel check-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>A message list page holds this many messages.</summary>
        private const int MessagesPerPage = 5;
        /// <summary>The index of the last message and of the last block made.</summary>
        private int nLastMsgIdx;
        private int nLastBlockIdx;
        /// <summary>Channel number → its own game server port, opened at the first check-in.</summary>
        private Dictionary<int, TcpListener> channelListeners = new Dictionary<int, TcpListener>();

        private void InitFriends()
        {
            handlers[(int)IK.INFO_FRIENDLISTREQ] = FriendListReq;
            handlers[(int)IK.INFO_FRIENDLISTADD] = FriendListAdd;
            handlers[(int)IK.INFO_MSGLISTREQ] = MsgListReq;
            handlers[(int)IK.INFO_SENDMESSAGE] = SendMessage;
            handlers[(int)IK.INFO_USERINFOREQ] = UserInfoReq;
            handlers[(int)IK.INFO_BLOCKLISTREQ] = BlockListReq;
            handlers[(int)IK.INFO_BLOCKFRIEND] = BlockFriend;
            handlers[(int)IK.INFO_FINDFRIEND] = FindFriend;
            handlers[(int)IK.INFO_SENDUSERLIKE] = SendUserLike;
            handlers[(int)IK.INFO_CHECKINCHANNEL] = CheckInChannel;

            foreach (Record m in Data("messages"))
            {
                m.Set("idx", ++nLastMsgIdx);
            }
        }

        private void StopFriends()
        {
            foreach (TcpListener l in channelListeners.Values)
            {
                l.Stop();
            }
        }

        /// <summary>A stINFO_LISTPROFILE: ID, nickname.</summary>
        private static void WriteProfile(ByteBuffer r, Record account)
        {
            PKMAKER.make_String(r, account.Str("id"));
            PKMAKER.make_String(r, account.Str("nick"));
        }

        /// <summary>
        /// S_INFO_FRIENDLISTREQ (szID, szSID, nLANG) → the caller's [friends], each a stINFO_FRIENDINFO.
        /// </summary>
        private void FriendListReq(Request q)
        {
            Record account = MainHomeAccount(q);
            List<Record> friends = Data("friends").FindAll(f => f.Str("id") == account.Str("id"));
            ByteBuffer r = q.Reply((int)IK.INFO_FRIENDLISTREQ);
            PKMAKER.make_Long(r, friends.Count);
            foreach (Record f in friends)
            {
                WriteFriend(r, FindAccount(f.Str("friend")));
            }
        }

        /// <summary>A stINFO_FRIENDINFO: profile, then online (from [online]) and the game played.</summary>
        private void WriteFriend(ByteBuffer r, Record account)
        {
            Record online = Data("online").Find(o => o.Str("id") == account.Str("id"));
            WriteProfile(r, account);
            PKMAKER.make_Long(r, online == null ? 0 : 1);
            PKMAKER.make_String(r, online == null ? "0" : online.Str("game"));
        }

        /// <summary>
        /// S_INFO_FRIENDLISTADD (szID, szSID, nLANG, szREQID) → the user joins the caller's [friends]: its
        /// stINFO_FRIENDINFO; refused when it is a friend already.
        /// </summary>
        private void FriendListAdd(Request q)
        {
            Record account = MainHomeAccount(q);
            Record user = FindAccount(PKMAKER.get_String(q.body));
            if (Data("friends").Exists(f => f.Str("id") == account.Str("id") && f.Str("friend") == user.Str("id")))
            {
                throw new Refusal(1, user.Str("nick") + " is your friend already.");
            }
            Record added = new Record();
            added.Set("id", account.Str("id"));
            added.Set("friend", user.Str("id"));
            Data("friends").Add(added);
            WriteFriend(q.Reply((int)IK.INFO_FRIENDLISTADD), user);
        }

        /// <summary>
        /// S_INFO_MSGLISTREQ (szID, szSID, nLANG, nREQPAGE) → the page count, the message count and that
        /// page of the messages to the caller, each a stINFO_MESSAGE. Before the last page the connection
        /// stays open: the client asks for the next page on it.
        /// </summary>
        private void MsgListReq(Request q)
        {
            Record account = MainHomeAccount(q);
            int page = PKMAKER.get_Long(q.body);
            List<Record> all = Data("messages").FindAll(m => m.Str("to") == account.Str("id"));
            List<Record> list = all.Skip((page - 1) * MessagesPerPage).Take(MessagesPerPage).ToList();
            int pages = (all.Count + MessagesPerPage - 1) / MessagesPerPage;
            q.bMore = page < pages;
            ByteBuffer r = q.Reply((int)IK.INFO_MSGLISTREQ);
            PKMAKER.make_Long(r, pages);
            PKMAKER.make_Long(r, all.Count);
            PKMAKER.make_Long(r, list.Count);
            foreach (Record m in list)
            {
                PKMAKER.make_Long(r, 0);                    // nHMSGIDX
                PKMAKER.make_Long(r, m.Int("idx"));         // nLMSGIDX
                PKMAKER.make_Long(r, 0);                    // nMSGTYPE: text
                WriteProfile(r, FindAccount(m.Str("from")));
                PKMAKER.make_String(r, m.Str("msg"));
                PKMAKER.make_String(r, m.Str("date"));
            }
        }

        /// <summary>
        /// S_INFO_SENDMESSAGE2 (szID, szSID, nLANG, szTOID, szTONICK, nMSGTYPE, szMSG, nHMSGIDX, nLMSGIDX,
        /// szGAMECODE) → the message goes to the other account's list, unless it blocked the sender.
        /// </summary>
        private void SendMessage(Request q)
        {
            Record account = MainHomeAccount(q);
            Record to = FindAccount(PKMAKER.get_String(q.body));
            PKMAKER.get_String(q.body);                     // szTONICK
            PKMAKER.get_Long(q.body);                       // nMSGTYPE
            string msg = PKMAKER.get_String(q.body);
            if (Data("blocks").Exists(b => b.Str("id") == to.Str("id")
                && b.Str("blocked") == account.Str("id")))
            {
                throw new Refusal(1, to.Str("nick") + " does not take your messages.");
            }
            Record m = new Record();
            m.Set("to", to.Str("id"));
            m.Set("from", account.Str("id"));
            m.Set("msg", msg);
            m.Set("date", DateTime.Now.ToString("yyyy-MM-dd"));
            m.Set("idx", ++nLastMsgIdx);
            Data("messages").Add(m);
            PKMAKER.make_String(q.Reply((int)IK.INFO_SENDMESSAGE), "Your message was sent to " + to.Str("nick") + ".");
        }

        /// <summary>
        /// S_INFO_USERINFOREQ (szID, szSID, nLANG, szREQID, szGAMECODE) → stINFO_USERINFO: whether the user
        /// is in the caller's friends, profile, friend type 0, likes received.
        /// </summary>
        private void UserInfoReq(Request q)
        {
            Record account = MainHomeAccount(q);
            Record user = FindAccount(PKMAKER.get_String(q.body));
            ByteBuffer r = q.Reply((int)IK.INFO_USERINFOREQ);
            PKMAKER.make_Long(r, Data("friends").Exists(f => f.Str("id") == account.Str("id")
                && f.Str("friend") == user.Str("id")) ? 1 : 0);
            WriteProfile(r, user);
            PKMAKER.make_Long(r, 0);
            PKMAKER.make_Long(r, Data("likes").FindAll(l => l.Str("to") == user.Str("id")).Count);
        }

        /// <summary>S_INFO_BLOCKLISTREQ (szID, szSID, nLANG) → the caller's [blocks], each a stINFO_BLOCKFRIEND.</summary>
        private void BlockListReq(Request q)
        {
            Record account = MainHomeAccount(q);
            List<Record> blocks = Data("blocks").FindAll(b => b.Str("id") == account.Str("id"));
            ByteBuffer r = q.Reply((int)IK.INFO_BLOCKLISTREQ);
            PKMAKER.make_Long(r, blocks.Count);
            foreach (Record b in blocks)
            {
                WriteProfile(r, FindAccount(b.Str("blocked")));
                PKMAKER.make_Long(r, 0);                    // stFRIENDTYPE
                PKMAKER.make_Long(r, 0);                    // nHIDX
                PKMAKER.make_Long(r, b.Int("idx"));         // nLIDX
            }
        }

        /// <summary>
        /// S_INFO_BLOCKFRIEND (szID, szSID, nLANG, nISFRIEND, stBLOCKFRIEND, nBLOCKTYPE): type 0 blocks the
        /// user (out of the caller's friends, into its blocks), type 1 unblocks. → success, type, the text
        /// to show, the stBLOCKFRIEND sent.
        /// </summary>
        private void BlockFriend(Request q)
        {
            Record account = MainHomeAccount(q);
            PKMAKER.get_Long(q.body);                       // nISFRIEND
            Record user = FindAccount(PKMAKER.get_String(q.body));
            PKMAKER.get_String(q.body);                     // szNICK
            int type = PKMAKER.get_Long(q.body);            // stFRIENDTYPE
            int hIdx = PKMAKER.get_Long(q.body);
            int lIdx = PKMAKER.get_Long(q.body);
            int blockType = PKMAKER.get_Long(q.body);

            string id = account.Str("id");
            Predicate<Record> blocked = b => b.Str("id") == id && b.Str("blocked") == user.Str("id");
            bool done;
            string text;
            if (blockType == 0)
            {
                done = !Data("blocks").Exists(blocked);
                if (done)
                {
                    Data("friends").RemoveAll(f => f.Str("id") == id && f.Str("friend") == user.Str("id"));
                    Record b = new Record();
                    b.Set("id", id);
                    b.Set("blocked", user.Str("id"));
                    b.Set("idx", ++nLastBlockIdx);
                    Data("blocks").Add(b);
                }
                text = done ? user.Str("nick") + " is blocked." : user.Str("nick") + " is blocked already.";
            }
            else
            {
                done = Data("blocks").RemoveAll(blocked) > 0;
                text = done ? user.Str("nick") + " is no longer blocked." : user.Str("nick") + " is not blocked.";
            }

            ByteBuffer r = q.Reply((int)IK.INFO_BLOCKFRIEND);
            PKMAKER.make_Long(r, done ? 1 : 0);
            PKMAKER.make_Long(r, blockType);
            PKMAKER.make_String(r, text);
            WriteProfile(r, user);
            PKMAKER.make_Long(r, type);
            PKMAKER.make_Long(r, hIdx);
            PKMAKER.make_Long(r, lIdx);
        }

        /// <summary>
        /// S_INFO_FINDFRIEND (szID, szSID, nLANG, szSEARCHNICK) → the profiles with that nickname (case
        /// ignored); refused when there is none.
        /// </summary>
        private void FindFriend(Request q)
        {
            MainHomeAccount(q);
            string nick = PKMAKER.get_String(q.body);
            List<Record> found = Data("accounts").FindAll(a =>
                string.Equals(a.Str("nick"), nick, StringComparison.OrdinalIgnoreCase));
            if (found.Count == 0)
            {
                throw new Refusal(1, "No user has the nickname " + nick + ".");
            }
            ByteBuffer r = q.Reply((int)IK.INFO_FINDFRIEND);
            PKMAKER.make_Long(r, found.Count);
            foreach (Record a in found)
            {
                WriteProfile(r, a);
            }
        }

        /// <summary>
        /// S_INFO_SENDUSERLIKE (szID, szSID, nLANG, szREQID) → a like, once per giver and receiver: success
        /// and the text to show.
        /// </summary>
        private void SendUserLike(Request q)
        {
            Record account = MainHomeAccount(q);
            Record user = FindAccount(PKMAKER.get_String(q.body));
            bool done = !Data("likes").Exists(l => l.Str("from") == account.Str("id") && l.Str("to") == user.Str("id"));
            if (done)
            {
                Record l = new Record();
                l.Set("from", account.Str("id"));
                l.Set("to", user.Str("id"));
                Data("likes").Add(l);
            }
            ByteBuffer r = q.Reply((int)IK.INFO_SENDUSERLIKE);
            PKMAKER.make_Long(r, done ? 1 : 0);
            PKMAKER.make_String(r, "You like " + user.Str("nick") + (done ? "." : " already."));
        }

        /// <summary>
        /// S_INFO_CHECKINCHANNEL (szID, szSID, nLANG, szGAMECODE, nCHNO) → for a [channels] number: success,
        /// the channel's game server (127.0.0.1 and a port of its own, serving as this one), the number;
        /// otherwise failure and the text to show.
        /// </summary>
        private void CheckInChannel(Request q)
        {
            MainHomeAccount(q);
            PKMAKER.get_String(q.body);                     // szGAMECODE
            int no = PKMAKER.get_Long(q.body);
            bool known = Data("channels").Exists(c => c.Int("no") == no);
            TcpListener listener;
            if (known && !channelListeners.TryGetValue(no, out listener))
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                channelListeners[no] = listener;
                Background(() => AcceptLoop(listener, ServeGame));
            }
            ByteBuffer r = q.Reply((int)IK.INFO_CHECKINCHANNEL);
            PKMAKER.make_Long(r, known ? 1 : 0);
            PKMAKER.make_String(r, known ? "127.0.0.1" : string.Empty);
            PKMAKER.make_Long(r, known ? ((IPEndPoint)channelListeners[no].LocalEndpoint).Port : 0);
            PKMAKER.make_Long(r, no);
            PKMAKER.make_String(r, known ? string.Empty : "There is no channel " + no + ".");
        }
    }
}
