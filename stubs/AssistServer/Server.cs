/*
 * Stand-in for the assistant server: the membership, licence and cloud-settings peer of
 * NetConnect.GameServerClient. It listens on loopback at the two ports the client names (8099 for
 * Connect, 4099 for TryConnectDefault) and reads the client's frames as the NetConnect files write
 * them: a two-digit type, ')', the decimal body length, ')', then the body. Bodies of the
 * membership codes are sent through EncryptCOM (the program's NetConnect.SessionHost
 * Encrypt/Decrypt, which the DecryptApi stand-in implements), cloud-settings bodies are plain.
 * It always refuses: a membership query (08) gets no time ("0)0"), a level report (95) gets no
 * trial ("1;0"), a card recharge (07) or corps recharge (13) fails with an error text. The cloud
 * part keeps each account's settings XML, keyed "server)login", in memory or in a folder:
 * 61 (download) is answered with 63 and the XML, or "NONO" when there is none; 63 (version check)
 * with 61 and the stored VersionNum; the raw 62 upload is stored and answered with 62 "OOO".
 * 99 closes the connection; other codes are only logged. Every request is logged to Output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using NetConnect;

namespace AssistServer
{
    public class Server : IDisposable
    {
        public const int Port = 8099;
        public const int ListPort = 4099;

        // 加密传输的请求类型；其余(60/61/62/63/77)为明文
        private static readonly HashSet<int> s_PlainTypes = new HashSet<int> { 60, 61, 62, 63, 77 };

        private readonly string m_SettingDir;
        private readonly Dictionary<string, byte[]> m_Settings = new Dictionary<string, byte[]>();
        private readonly List<TcpListener> m_Listeners = new List<TcpListener>();
        private readonly List<TcpClient> m_Clients = new List<TcpClient>();

        public TextWriter Output = Console.Out;
        private readonly object m_LogLock = new object();

        /// <summary>
        /// settingDir null keeps the uploaded settings in memory; otherwise one file per account
        /// in that folder.
        /// </summary>
        public Server(string settingDir)
        {
            m_SettingDir = settingDir;
            if (m_SettingDir != null)
            {
                Directory.CreateDirectory(m_SettingDir);
            }
        }

        public void Start(string address = "127.0.0.1")
        {
            foreach (int port in new int[] { Port, ListPort })
            {
                TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
                listener.Start();
                m_Listeners.Add(listener);
                Thread t = new Thread(AcceptLoop);
                t.IsBackground = true;
                t.Start(listener);
            }
            Log("assistant server listening on {0}:{1},{2}", address, Port, ListPort);
        }

        public void Stop()
        {
            foreach (TcpListener listener in m_Listeners)
            {
                listener.Stop();
            }
            m_Listeners.Clear();
            lock (m_Clients)
            {
                foreach (TcpClient client in m_Clients)
                {
                    client.Close();
                }
                m_Clients.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop(object state)
        {
            TcpListener listener = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (m_Clients)
                    {
                        m_Clients.Add(client);
                    }
                    Thread t = new Thread(ClientLoop);
                    t.IsBackground = true;
                    t.Start(client);
                }
            }
            catch (Exception)
            {
                // Stop 关闭了侦听
            }
        }

        private void ClientLoop(object state)
        {
            TcpClient client = (TcpClient)state;
            try
            {
                NetworkStream stream = client.GetStream();
                int type;
                byte[] body;
                while (ReadFrame(stream, out type, out body))
                {
                    if (!Handle(stream, type, body))
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // 连接断开或收到无法解析的数据
                Log("connection closed: {0}", e.Message);
            }
            finally
            {
                client.Close();
                lock (m_Clients)
                {
                    m_Clients.Remove(client);
                }
            }
        }

        // 格式: 类型(两位数字) ) 长度 ) 数据
        private static bool ReadFrame(Stream stream, out int type, out byte[] body)
        {
            type = -1;
            body = null;
            byte[] head = new byte[3];
            if (!ReadAll(stream, head, 3))
            {
                return false;
            }
            if (!int.TryParse(Encoding.UTF8.GetString(head, 0, 2), out type))
            {
                throw new IOException("bad frame type");
            }
            StringBuilder len = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != ')')
            {
                if (b < '0' || b > '9' || len.Length > 9)
                {
                    throw new IOException("bad frame length");
                }
                len.Append((char)b);
            }
            body = new byte[int.Parse(len.ToString())];
            return ReadAll(stream, body, body.Length);
        }

        private static bool ReadAll(Stream stream, byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = stream.Read(buf, off, count - off);
                if (n <= 0)
                {
                    return false;
                }
                off += n;
            }
            return true;
        }

        /// <summary>
        /// Answers one request; false ends the connection.
        /// </summary>
        private bool Handle(Stream stream, int type, byte[] body)
        {
            bool plain = s_PlainTypes.Contains(type);
            string text = body.Length == 0 ? string.Empty
                : plain ? Encoding.UTF8.GetString(body) : SessionHost.Decrypt(body, 0, body.Length);
            Log("{0:D2} {1}", type, type == 62 ? string.Format("({0} bytes)", body.Length) : text);
            string[] fields = text.Split(')');
            switch (type)
            {
                case 8:
                    // 会员查询：没有剩余时间
                    Reply(stream, "08", SessionHost.Encrypt("0)0"));
                    break;
                case 95:
                    // 等级报告：没有试用时间
                    Reply(stream, "95", SessionHost.Encrypt("1;0"));
                    break;
                case 7:
                case 13:
                    Reply(stream, string.Format("{0:D2}", type), SessionHost.Encrypt("充值失败：充值卡无效"));
                    break;
                case 61:
                    {
                        byte[] xml = LoadSetting(fields[0] + ")" + (fields.Length > 1 ? fields[1] : string.Empty));
                        Reply(stream, "63", xml ?? Encoding.UTF8.GetBytes("NONO"));
                    }
                    break;
                case 63:
                    {
                        byte[] xml = LoadSetting(fields[0] + ")" + (fields.Length > 1 ? fields[1] : string.Empty));
                        Reply(stream, "61", Encoding.UTF8.GetBytes(GetVersionNum(xml)));
                    }
                    break;
                case 62:
                    {
                        // 服务器)帐号)配置文件
                        int first = Array.IndexOf(body, (byte)')');
                        int second = first < 0 ? -1 : Array.IndexOf(body, (byte)')', first + 1);
                        if (second < 0)
                        {
                            Reply(stream, "62", Encoding.UTF8.GetBytes("FFF"));
                            break;
                        }
                        byte[] xml = new byte[body.Length - second - 1];
                        Array.Copy(body, second + 1, xml, 0, xml.Length);
                        SaveSetting(Encoding.UTF8.GetString(body, 0, second), xml);
                        Reply(stream, "62", Encoding.UTF8.GetBytes("OOO"));
                    }
                    break;
                case 99:
                    return false;
            }
            return true;
        }

        private static void Reply(Stream stream, string type, byte[] body)
        {
            byte[] head = Encoding.UTF8.GetBytes(string.Format("{0}){1})", type, body.Length));
            byte[] frame = new byte[head.Length + body.Length];
            head.CopyTo(frame, 0);
            body.CopyTo(frame, head.Length);
            stream.Write(frame, 0, frame.Length);
        }

        private static string GetVersionNum(byte[] xml)
        {
            if (xml == null)
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(new MemoryStream(xml));
            }
            catch (XmlException)
            {
                return string.Empty;
            }
            XmlNode verNum = doc.SelectSingleNode("setting/VersionNum");
            return verNum == null ? string.Empty : verNum.InnerText;
        }

        private string SettingPath(string key)
        {
            return Path.Combine(m_SettingDir, Uri.EscapeDataString(key) + ".xml");
        }

        private byte[] LoadSetting(string key)
        {
            lock (m_Settings)
            {
                if (m_SettingDir == null)
                {
                    byte[] xml;
                    return m_Settings.TryGetValue(key, out xml) ? xml : null;
                }
                string path = SettingPath(key);
                return File.Exists(path) ? File.ReadAllBytes(path) : null;
            }
        }

        private void SaveSetting(string key, byte[] xml)
        {
            lock (m_Settings)
            {
                if (m_SettingDir == null)
                {
                    m_Settings[key] = xml;
                }
                else
                {
                    File.WriteAllBytes(SettingPath(key), xml);
                }
            }
        }

        private void Log(string format, params object[] args)
        {
            lock (m_LogLock)
            {
                Output.WriteLine("[assist] " + format, args);
                Output.Flush();
            }
        }

        static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? args[0] : null);
            server.Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
