// Stand-in for the game's servers: the game server (TCP, packets of src/PKMAKER) and the web server
// (HTTP, key=value answers). State in memory, seeded from data.txt. Handlers live in partial files
// per area (Server.Login.cs, ...); this file is the core: start/stop, data, the packet loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// One request being answered: its id and body (read it with PKMAKER.get_X(body)), the client's
    /// IP, and the reply packets the handler adds with Reply(id).
    /// </summary>
    public class Request
    {
        public int nID;
        public ByteBuffer[] body;
        public string szIP;
        public List<KeyValuePair<int, ByteBuffer>> replies = new List<KeyValuePair<int, ByteBuffer>>();
        /// <summary>Set by a handler whose client sends its next request on the same connection (a next page).</summary>
        public bool bMore;

        public ByteBuffer Reply(int id)
        {
            ByteBuffer b = new ByteBuffer();
            replies.Add(new KeyValuePair<int, ByteBuffer>(id, b));
            return b;
        }
    }

    /// <summary>
    /// Thrown by a handler to answer REQERR (request id, message, code) instead of its replies.
    /// </summary>
    public class Refusal : Exception
    {
        public int nCode;

        public Refusal(int code, string message) : base(message)
        {
            nCode = code;
        }
    }

    public partial class Server
    {
        public int WebPort;
        public int GamePort;
        /// <summary>Where requests are logged (the console program sets Console.Out).</summary>
        public TextWriter Log = TextWriter.Null;

        /// <summary>The state: data.txt's sections, changed by the handlers.</summary>
        private Dictionary<string, List<Record>> data;
        /// <summary>Packet id → handler. Areas register theirs in their Init method.</summary>
        private Dictionary<int, Action<Request>> handlers = new Dictionary<int, Action<Request>>();
        private TcpListener gameListener;

        /// <summary>
        /// Starts both servers on 127.0.0.1 (port 0 = a free port; see WebPort/GamePort), seeded from data.txt
        /// beside the program.
        /// </summary>
        public static Server Start(int webPort = 18080, int gamePort = 18081)
        {
            Server s = new Server(Path.Combine(AppContext.BaseDirectory, "data.txt"));
            s.StartWeb(webPort);
            s.gameListener = new TcpListener(IPAddress.Loopback, gamePort);
            s.gameListener.Start();
            s.GamePort = ((IPEndPoint)s.gameListener.LocalEndpoint).Port;
            Background(() => s.AcceptLoop(s.gameListener, s.ServeGame));
            return s;
        }

        private Server(string dataFile)
        {
            data = Record.Load(dataFile);
            InitWeb();
            InitLogin();
            InitMainHome();
            InitStore();
            InitFriends();
            InitPortal();
            InitPictures();
        }

        public void Stop()
        {
            gameListener.Stop();
            webListener.Stop();
            StopFriends();
        }

        /// <summary>A section of the state (created empty when data.txt has none).</summary>
        public List<Record> Data(string section)
        {
            List<Record> list;
            if (!data.TryGetValue(section, out list))
            {
                list = new List<Record>();
                data[section] = list;
            }
            return list;
        }

        /// <summary>The [accounts] record with that id, or null.</summary>
        public Record FindAccount(string id)
        {
            return Data("accounts").Find(a => a.Str("id") == id);
        }

        /// <summary>Runs on its own thread (blocking sockets; the thread pool may be busy, e.g. under a test runner).</summary>
        private static void Background(ThreadStart work)
        {
            Thread t = new Thread(work);
            t.IsBackground = true;
            t.Start();
        }

        private void AcceptLoop(TcpListener listener, Action<Socket> serve)
        {
            while (true)
            {
                Socket client;
                try
                {
                    client = listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;             // stopped
                }
                Background(() =>
                {
                    using (client)
                    {
                        try
                        {
                            serve(client);
                        }
                        catch (Exception e)
                        {
                            Log.WriteLine("GameServer: " + e.Message);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// One connection: CONNECTED, one request (more while a handler sets bMore), its replies (or REQERR),
        /// CONNECTEDEND, close.
        /// </summary>
        private void ServeGame(Socket client)
        {
            client.NoDelay = true;
            client.ReceiveTimeout = 30000;
            Send(client, (int)IK.CONNECTED, new ByteBuffer());

        next:
            byte[] head = ReadExact(client, 8);
            if (head == null)
            {
                return;                 // the client left without a request
            }
            ByteBuffer h = new ByteBuffer();
            h.put(head, 0, 8);
            ByteBuffer[] hb = { h };
            Request q = new Request();
            q.nID = PKMAKER.get_Long(hb);
            int len = PKMAKER.get_Long(hb);
            byte[] body = ReadExact(client, len);
            if (body == null)
            {
                return;
            }
            q.body = new ByteBuffer[] { new ByteBuffer() };
            q.body[0].put(body, 0, len);
            q.szIP = ((IPEndPoint)client.RemoteEndPoint).Address.ToString();

            lock (this)
            {
                try
                {
                    handlers[q.nID](q);
                }
                catch (Refusal r)
                {
                    q.replies.Clear();
                    ByteBuffer err = q.Reply((int)IK.REQERR);
                    PKMAKER.make_Long(err, q.nID);
                    PKMAKER.make_String(err, r.Message);
                    PKMAKER.make_Long(err, r.nCode);
                }
            }
            Log.WriteLine("GameServer: " + (IK)q.nID + " -> " + string.Join(", ", q.replies.ConvertAll(p => ((IK)p.Key).ToString())));

            foreach (KeyValuePair<int, ByteBuffer> p in q.replies)
            {
                Send(client, p.Key, p.Value);
            }
            if (q.bMore)
            {
                goto next;
            }
            Send(client, (int)IK.CONNECTEDEND, new ByteBuffer());
            client.Shutdown(SocketShutdown.Send);
            ReadExact(client, 1);       // wait for the client to close first, so nothing is lost
        }

        private static void Send(Socket client, int id, ByteBuffer body)
        {
            ByteBuffer packet = new ByteBuffer();
            PKMAKER.make_Long(packet, id);
            PKMAKER.make_Long(packet, body._nAddPos);
            packet.put(body.array(), 0, body._nAddPos);
            client.Send(packet.array(), 0, packet._nAddPos, SocketFlags.None);
        }

        /// <summary>Reads exactly n bytes; null when the peer closed (or timed out) first.</summary>
        private static byte[] ReadExact(Socket client, int n)
        {
            byte[] b = new byte[n];
            int got = 0;
            try
            {
                while (got < n)
                {
                    int r = client.Receive(b, got, n - got, SocketFlags.None);
                    if (r == 0)
                    {
                        return null;
                    }
                    got += r;
                }
            }
            catch (SocketException)
            {
                return null;
            }
            return b;
        }

        private static int EnvInt(string name, int fallback)
        {
            int n;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out n) ? n : fallback;
        }

        /// <summary>
        /// The console program: both servers on GAME_WEB_PORT / GAME_SERVER_PORT until Ctrl+C or the process
        /// is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            Server s = Start(EnvInt("GAME_WEB_PORT", 18080), EnvInt("GAME_SERVER_PORT", 18081));
            s.Log = Console.Out;
            Console.WriteLine("GameServer: web http://127.0.0.1:" + s.WebPort + "/  game 127.0.0.1:" + s.GamePort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
