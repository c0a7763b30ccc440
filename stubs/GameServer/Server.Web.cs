// Part of the stand-in game/web server (stubs/GameServer): the web server core. HTTP GET
// <base><path>?query answered with "key=value" lines (webPaths) or an image (webFiles); areas add theirs in their Init.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Path (without the leading '/') → handler of the query's parameters, giving the answer text.</summary>
        private Dictionary<string, Func<Dictionary<string, string>, string>> webPaths =
            new Dictionary<string, Func<Dictionary<string, string>, string>>();
        /// <summary>Path → handler giving an image (PNG) instead of a text answer; null = not found.</summary>
        private Dictionary<string, Func<Dictionary<string, string>, byte[]>> webFiles =
            new Dictionary<string, Func<Dictionary<string, string>, byte[]>>();
        private TcpListener webListener;

        private void InitWeb()
        {
            webPaths["serverstate"] = ServerState;
        }

        /// <summary>
        /// serverstate: the game server's address and port, and every entry of [serverstate]
        /// (the addresses and numbers the game's WEBURL names).
        /// </summary>
        private string ServerState(Dictionary<string, string> query)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("result=1\nip=127.0.0.1\nport=").Append(GamePort).Append('\n');
            foreach (Record r in Data("serverstate"))
            {
                foreach (KeyValuePair<string, string> kv in r)
                {
                    sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
                }
            }
            return sb.ToString();
        }

        private void StartWeb(int port)
        {
            webListener = new TcpListener(IPAddress.Loopback, port);
            webListener.Start();
            WebPort = ((IPEndPoint)webListener.LocalEndpoint).Port;
            Background(() => AcceptLoop(webListener, ServeWeb));
        }

        private void ServeWeb(Socket client)
        {
            client.ReceiveTimeout = 30000;
            using (NetworkStream stream = new NetworkStream(client))
            {
                // "GET <target> HTTP/1.1", then the headers up to an empty line (the game sends only GETs).
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string target = reader.ReadLine().Split(' ')[1];
                while (reader.ReadLine().Length > 0)
                {
                }
                int qm = target.IndexOf('?');
                string path = (qm < 0 ? target : target.Substring(0, qm)).TrimStart('/');
                Dictionary<string, string> query = new Dictionary<string, string>();
                if (qm >= 0)
                {
                    foreach (string pair in target.Substring(qm + 1).Split('&'))
                    {
                        int eq = pair.IndexOf('=');
                        query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                    }
                }

                string status = "200 OK";
                string answer = null;
                byte[] file = null;
                Func<Dictionary<string, string>, string> handler;
                Func<Dictionary<string, string>, byte[]> fileHandler;
                lock (this)
                {
                    if (webPaths.TryGetValue(path, out handler))
                    {
                        answer = handler(query);
                    }
                    else if (webFiles.TryGetValue(path, out fileHandler))
                    {
                        file = fileHandler(query);
                    }
                    if (answer == null && file == null)
                    {
                        status = "404 Not Found";
                        answer = "result=0\nmsg=unknown path " + path + "\n";
                    }
                }
                Log.WriteLine("GameServer: GET " + target + " -> " + status);

                byte[] body = file ?? Encoding.UTF8.GetBytes(answer);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: "
                    + (file != null ? "image/png" : "text/plain; charset=utf-8") + "\r\n"
                    + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }
}
