/*
 * Stand-in for the game's server: the game's launch site, its resource host (version archive and
 * config archive), its HTTP gateway and its push server, all on loopback, so that KingAssist's game
 * link (ResponseHandlers) runs against this machine. It keeps no game logic: every answer comes from
 * a scenario (format in default.scenario), and every request is written to the output.
 *
 * HTTP on Port:
 *   GET  /game?logincode=..        launch page: <embed id="game" src="movie" flashvars="var..."/>
 *                                  (while a validatecode is set and not given: an <img id="validatecode">)
 *   GET  /validatecode             the code image: the code drawn as a PNG picture
 *   GET  /version.zip              version archive: one entry version.xml holding the "version" lines
 *   GET  /res/config/config.cfg..  config archive: GameDataPacker.Pack(dataDir)
 *   POST /gateway                  body {"act":..,"sid":..,"body":".."}; answer = the action's next
 *                                  reply (the last one repeats), sent after its pushes went to every push
 *                                  connection; an action the scenario lacks gets a "style":"ERROR" reply
 * Push port: lines of UTF-8 ended by '\n'; pushes are {"_type":"Name",...}; lines from the client
 * (the session bind) are written to the output.
 *
 * GameServer [scenario] [port] [pushPort] [dataDir]
 *   defaults: default.scenario and GameData beside the program, 18080, 18081. On the console, a
 *   line "drop" closes the push connections (as a server dropping its clients); Enter stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace KingAssist.Stubs
{
    public class GameServer
    {
        class Reply
        {
            public string Body;
            public List<string> Pushes = new List<string>();
        }

        private readonly string m_ScenarioText;
        private readonly string m_DataDir;
        private readonly TextWriter m_Output;
        private readonly Dictionary<string, List<Reply>> m_Replies = new Dictionary<string, List<Reply>>();
        private readonly Dictionary<string, int> m_Turns = new Dictionary<string, int>();
        private readonly StringBuilder m_FlashVars = new StringBuilder();
        private readonly StringBuilder m_VersionText = new StringBuilder();
        private readonly List<TcpClient> m_PushClients = new List<TcpClient>();
        private string m_Movie = string.Empty;
        private string m_ValidateCode = string.Empty;
        private byte[] m_ConfigArchive;
        private TcpListener m_Http;
        private TcpListener m_Push;

        public int Port { get; private set; }
        public int PushPort { get; private set; }

        /// <summary>Every request in arrival order: "action body", "push-in line", "GET path".</summary>
        public List<string> Requests { get; } = new List<string>();

        public GameServer(string scenarioText, int port, int pushPort, string dataDir, TextWriter output)
        {
            m_ScenarioText = scenarioText;
            Port = port;
            PushPort = pushPort;
            m_DataDir = dataDir;
            m_Output = output;
        }

        public static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string scenario = args.Length > 0 ? args[0] : Path.Combine(dir, "default.scenario");
            int port = args.Length > 1 ? int.Parse(args[1]) : 18080;
            int pushPort = args.Length > 2 ? int.Parse(args[2]) : 18081;
            string dataDir = args.Length > 3 ? args[3] : Path.Combine(dir, "GameData");
            GameServer server = new GameServer(File.ReadAllText(scenario, Encoding.UTF8), port, pushPort, dataDir, Console.Out);
            server.Start();
            Console.WriteLine("game server on 127.0.0.1:{0}, push port {1}; launch address http://127.0.0.1:{0}/game?logincode=stub", server.Port, server.PushPort);
            Console.WriteLine("\"drop\" closes the push connections; Enter stops it.");
            while (Console.ReadLine() == "drop")
            {
                server.DropPushConnections();
            }
            server.Stop();
        }

        /// <summary>Binds both ports (0 picks free ones) and then reads the scenario.</summary>
        public void Start()
        {
            m_Http = new TcpListener(IPAddress.Loopback, Port);
            m_Http.Start();
            Port = ((IPEndPoint)m_Http.LocalEndpoint).Port;
            m_Push = new TcpListener(IPAddress.Loopback, PushPort);
            m_Push.Start();
            PushPort = ((IPEndPoint)m_Push.LocalEndpoint).Port;
            LoadScenario(m_ScenarioText.Replace("{host}", "127.0.0.1").Replace("{port}", Port.ToString()).Replace("{pushPort}", PushPort.ToString()));
            StartThread(HttpAcceptProc);
            StartThread(PushAcceptProc);
        }

        /// <summary>Closes both ports and every push connection.</summary>
        public void Stop()
        {
            m_Http.Stop();
            m_Push.Stop();
            DropPushConnections();
        }

        /// <summary>Closes every open push connection; the listener stays open.</summary>
        public void DropPushConnections()
        {
            lock (m_PushClients)
            {
                foreach (TcpClient client in m_PushClients)
                {
                    client.Close();
                }
                m_PushClients.Clear();
            }
        }

        #region scenario
        private void LoadScenario(string text)
        {
            List<Reply> replies = null;
            Reply reply = null;
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string word = line.Split(' ')[0];
                string rest = line.Substring(word.Length).Trim();
                if (word == ">")
                {
                    if (!m_Replies.TryGetValue(rest, out replies))
                    {
                        replies = new List<Reply>();
                        m_Replies.Add(rest, replies);
                    }
                    reply = null;
                }
                else if (line.StartsWith("{") && replies != null)
                {
                    reply = new Reply();
                    reply.Body = ReadJson(lines, ref i, line);
                    replies.Add(reply);
                }
                else if (word == "push" && reply != null)
                {
                    string name = rest.Split(' ')[0];
                    string json = ReadJson(lines, ref i, rest.Substring(name.Length).Trim()).Substring(1).TrimStart();
                    reply.Pushes.Add("{\"_type\":\"" + name + "\"" + (json.StartsWith("}") ? "" : ",") + json);
                }
                else if (word == "var")
                {
                    int eq = rest.IndexOf('=');
                    m_FlashVars.Append(m_FlashVars.Length == 0 ? "" : "&")
                        .Append(rest.Substring(0, eq).Trim()).Append('=')
                        .Append(Uri.EscapeDataString(rest.Substring(eq + 1).Trim()));
                }
                else if (word == "movie")
                {
                    m_Movie = rest;
                }
                else if (word == "validatecode")
                {
                    m_ValidateCode = rest;
                }
                else if (word == "version")
                {
                    m_VersionText.Append(rest).Append('\n');
                }
                else
                {
                    throw new FormatException("scenario line " + (i + 1) + ": " + line);
                }
            }
        }

        // A JSON object starting on this line and ending where its braces balance, as one line.
        private static string ReadJson(string[] lines, ref int i, string first)
        {
            StringBuilder json = new StringBuilder(first);
            while (Depth(json.ToString()) > 0 && i + 1 < lines.Length)
            {
                json.Append(' ').Append(lines[++i].Trim());
            }
            return json.ToString();
        }

        private static int Depth(string json)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < json.Length; i++)
            {
                char c = json[i];
                if (quoted)
                {
                    if (c == '\\') i++;
                    else if (c == '"') quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == '{' || c == '[') depth++;
                else if (c == '}' || c == ']') depth--;
            }
            return depth;
        }

        private Reply NextReply(string action)
        {
            lock (m_Turns)
            {
                List<Reply> replies;
                if (!m_Replies.TryGetValue(action, out replies) || replies.Count == 0)
                {
                    return null;
                }
                int turn;
                m_Turns.TryGetValue(action, out turn);
                m_Turns[action] = turn + 1;
                return replies[Math.Min(turn, replies.Count - 1)];
            }
        }
        #endregion

        #region HTTP
        private void HttpAcceptProc()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_Http.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
                }
            }
            catch (SocketException)
            {
                // stopped
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] request = head[0].Split(' ');
                    int length = 0;
                    foreach (string header in head)
                    {
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            length = int.Parse(header.Substring(15).Trim());
                        else if (header.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase))
                            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0) return;
                        read += n;
                    }
                    string path = request[1];
                    if (request[0] == "POST" && path.StartsWith("/gateway"))
                    {
                        Gateway(stream, Encoding.UTF8.GetString(body));
                    }
                    else
                    {
                        Log("GET " + path);
                        Get(stream, path);
                    }
                }
            }
            catch (Exception e)
            {
                Log("error " + e.Message);
            }
        }

        private static string ReadHead(NetworkStream stream)
        {
            StringBuilder head = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                head.Append((char)b);
                if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
                {
                    break;
                }
            }
            return head.ToString();
        }

        private void Get(NetworkStream stream, string path)
        {
            string query = path.Contains("?") ? path.Substring(path.IndexOf('?')) : string.Empty;
            if (path.StartsWith("/game"))
            {
                string page;
                if (m_ValidateCode.Length > 0 && !query.Contains("validatecode=" + m_ValidateCode))
                {
                    page = "<html><body><img id=\"validatecode\" src=\"/validatecode\"/></body></html>";
                }
                else
                {
                    page = "<html><body><embed id=\"game\" src=\"" + WebUtility.HtmlEncode(m_Movie) + "\" flashvars=\""
                        + WebUtility.HtmlEncode(m_FlashVars.ToString()) + "\"/></body></html>";
                }
                Answer(stream, "200 OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(page));
            }
            else if (path.StartsWith("/validatecode"))
            {
                Answer(stream, "200 OK", "image/png", ValidateCodePicture());
            }
            else if (path.StartsWith("/version.zip"))
            {
                Answer(stream, "200 OK", "application/zip", VersionArchive());
            }
            else if (path.StartsWith("/res/config/config.cfg"))
            {
                lock (this)
                {
                    if (m_ConfigArchive == null)
                    {
                        m_ConfigArchive = GameDataPacker.Pack(m_DataDir);
                    }
                }
                Answer(stream, "200 OK", "application/octet-stream", m_ConfigArchive);
            }
            else
            {
                Answer(stream, "404 Not Found", "text/plain", new byte[0]);
            }
        }

        private byte[] ValidateCodePicture()
        {
            using (Bitmap picture = new Bitmap(100, 30))
            using (Graphics g = Graphics.FromImage(picture))
            using (Font font = new Font(FontFamily.GenericMonospace, 16, FontStyle.Bold))
            {
                g.Clear(Color.White);
                g.DrawString(m_ValidateCode, font, Brushes.Black, 4, 2);
                MemoryStream png = new MemoryStream();
                picture.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        private byte[] VersionArchive()
        {
            byte[] data = Encoding.UTF8.GetBytes(m_VersionText.ToString());
            MemoryStream zip = new MemoryStream();
            ZipOutputStream zipOut = new ZipOutputStream(zip);
            GameDataPacker.AddEntry(zipOut, "version.xml", data);
            zipOut.Close();
            return zip.ToArray();
        }

        private void Gateway(NetworkStream stream, string envelope)
        {
            string action = Field(envelope, "act");
            string body = Unescape(Field(envelope, "body"));
            Log(action + " " + body);
            Reply reply = NextReply(action);
            string text = reply == null
                ? "{\"style\":\"ERROR\",\"message\":\"no reply for " + action + " in the scenario\"}"
                : reply.Body;
            string now = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();
            // what the action changed is pushed before its reply, so it is there when the program goes on
            if (reply != null)
            {
                foreach (string push in reply.Pushes)
                {
                    SendPush(push.Replace("{now}", now));
                }
            }
            Answer(stream, "200 OK", "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text.Replace("{now}", now)));
            stream.Close();
        }

        // The raw value of "name":"..." in an envelope (the body runs to the closing "} at the end).
        private static string Field(string envelope, string name)
        {
            string key = "\"" + name + "\":\"";
            int start = envelope.IndexOf(key);
            if (start == -1)
            {
                return string.Empty;
            }
            start += key.Length;
            int end = name == "body" ? envelope.LastIndexOf("\"}") : envelope.IndexOf('"', start);
            return envelope.Substring(start, end - start);
        }

        private static string Unescape(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c != '\\' || i + 1 == text.Length)
                {
                    sb.Append(c);
                    continue;
                }
                c = text[++i];
                switch (c)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)Convert.ToInt32(text.Substring(i + 1, 4), 16)); i += 4; break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        private static void Answer(NetworkStream stream, string status, string type, byte[] body)
        {
            Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            Write(stream, body);
        }

        private static void Write(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
        }
        #endregion

        #region push
        private void PushAcceptProc()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_Push.AcceptTcpClient();
                    lock (m_PushClients)
                    {
                        m_PushClients.Add(client);
                    }
                    StartThread(delegate { PushReadProc(client); });
                }
            }
            catch (SocketException)
            {
                // stopped
            }
        }

        private void PushReadProc(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Log("push-in " + line);
                }
            }
            catch (Exception)
            {
                // closed
            }
            lock (m_PushClients)
            {
                m_PushClients.Remove(client);
            }
            client.Close();
        }

        /// <summary>Sends a push (one JSON object) on every push connection, as the server does when a city's situation changes.</summary>
        public void SendPush(string push)
        {
            byte[] data = Encoding.UTF8.GetBytes(push + "\n");
            lock (m_PushClients)
            {
                foreach (TcpClient client in m_PushClients)
                {
                    try
                    {
                        Write(client.GetStream(), data);
                    }
                    catch (Exception)
                    {
                        // dropped; its reader removes it
                    }
                }
            }
        }
        #endregion

        private void Log(string line)
        {
            lock (Requests)
            {
                Requests.Add(line);
                if (m_Output != null)
                {
                    m_Output.WriteLine(line);
                    m_Output.Flush();
                }
            }
        }

        private static void StartThread(ThreadStart proc)
        {
            Thread t = new Thread(proc);
            t.IsBackground = true;
            t.Start();
        }
    }
}
