/*
 * The link to the game's server. The login page hands over the game's launch address (the one
 * holding logincode=) and ResponseHandlers reads the launch page behind it: the game movie and its
 * flashvars (server, loginName, gateway, versionUrl, flashAddress, serverTitle, version, guide,
 * crossOpen, language, opId, isGoldRefreshAble), asking the host for a validate code while the page
 * wants one, and then calls the host's OnInit. After that it carries the game traffic:
 *   - Send posts RequestMessage.Encode() as UTF-8 to the Gateway over HTTP; the reply is the body
 *     JSON text, which goes to the host's OnActionResult (OnActionError when the post fails) before
 *     Send returns it.
 *   - ConnectTCP opens the push connection; every line on it (UTF-8, ended by '\n') is one JSON
 *     object whose "_type" names the push and goes to OnActionResult under that name. SendSessionData
 *     writes a line to it (the session bind). A drop calls ServerDisConnected, a failed write
 *     ReConectWar; while no push comes, the reading loop calls OnIdle about once a second.
 *   - The Flash proxy listens on loopback (its port is added to FlashVars as proxyPort) and relays
 *     lines between one Flash client and the push connection.
 * Addresses without a scheme (the config archive entry of the version archive) are taken relative
 * to FlashAddress.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace KingAssist.FrameWork
{
    public class ResponseHandlers
    {
        public delegate void ResponseCallback(string json);

        private ActionHost m_Host;
        private string m_Cookies = string.Empty;
        private string m_FlashVars = string.Empty;

        private object m_TcpLock = new object();
        private TcpClient m_TcpClient;
        private string m_TcpHost;
        private Array m_TcpPorts;
        private bool m_bExited;

        private TcpListener m_ProxyListener;
        private TcpClient m_FlashClient;

        public ResponseHandlers(ActionHost host)
        {
            m_Host = host;
            Session = string.Empty;
            Guide = string.Empty;
            LoginCode = string.Empty;
            FirstFlash = string.Empty;
        }

        #region 启动参数
        public string Session { get; set; }
        public string Guide { get; set; }
        public string LoginCode { get; private set; }
        public string FirstFlash { get; private set; }
        public string Server { get { return GetParam(m_FlashVars, "server"); } }
        public string LoginName { get { return GetParam(m_FlashVars, "loginName"); } }
        public string Gateway { get { return GetParam(m_FlashVars, "gateway"); } }
        public string VersionUrl { get { return GetParam(m_FlashVars, "versionUrl"); } }
        public string FlashAddress { get { return GetParam(m_FlashVars, "flashAddress"); } }
        public string ServerTitle { get { return GetParam(m_FlashVars, "serverTitle"); } }
        public string Version { get { return GetParam(m_FlashVars, "version"); } }
        public string CrossOpen { get { return GetParam(m_FlashVars, "crossOpen"); } }
        public string Language { get { return GetParam(m_FlashVars, "language"); } }
        public string OpId { get { return GetParam(m_FlashVars, "opId"); } }
        public string IsGoldRefreshAble { get { return GetParam(m_FlashVars, "isGoldRefreshAble"); } }

        // 代理启动后，Flash 由 proxyPort 找到本地代理
        public string FlashVars
        {
            get
            {
                TcpListener listener = m_ProxyListener;
                if (listener == null)
                {
                    return m_FlashVars;
                }
                return m_FlashVars + "&proxyPort=" + ((IPEndPoint)listener.LocalEndpoint).Port;
            }
        }
        #endregion

        #region 登录交接
        public void QQWebLoginGame(string cookies, string url)
        {
            // The app address was not loaded by the browser, so its page is fetched like any other.
            QQWebLoginGame(cookies, url, url, string.Empty);
        }

        public void QQWebLoginGame(string cookies, string url, string browserUrl, string html)
        {
            m_Cookies = cookies;
            string page = string.IsNullOrEmpty(html) ? GetText(url, browserUrl) : html;

            // 需要验证码时，由用户输入后带上验证码重新打开启动页面
            int pos;
            while ((pos = page.IndexOf("id=\"validatecode\"", StringComparison.OrdinalIgnoreCase)) != -1)
            {
                string site = new Uri(new Uri(url), GetAttribute(page.Substring(pos), "src")).AbsoluteUri;
                string answer = m_Host.ShowValidateCode(site);
                if (string.IsNullOrEmpty(answer))
                {
                    return;
                }
                page = GetText(url + (url.Contains("?") ? "&" : "?") + "validatecode=" + Uri.EscapeDataString(answer), browserUrl);
            }

            int embed = page.IndexOf("<embed", StringComparison.OrdinalIgnoreCase);
            if (embed == -1)
            {
                m_Host.LogInfo("游戏启动页面无效：" + url);
                return;
            }
            FirstFlash = GetAttribute(page.Substring(embed), "src");
            m_FlashVars = GetAttribute(page.Substring(embed), "flashvars");
            LoginCode = GetParam(url, "logincode");
            if (string.IsNullOrEmpty(LoginCode))
            {
                LoginCode = GetParam(m_FlashVars, "loginCode");
            }
            Guide = GetParam(m_FlashVars, "guide");

            m_Host.OnInit();
        }

        // The first name="value" at or after the start of html, HTML-decoded.
        private static string GetAttribute(string html, string name)
        {
            string key = name + "=\"";
            int start = html.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (start == -1)
            {
                return string.Empty;
            }
            start += key.Length;
            int end = html.IndexOf('"', start);
            return WebUtility.HtmlDecode(html.Substring(start, end - start));
        }

        // A key=value of a query string or address, the key matched ignoring case.
        private static string GetParam(string query, string key)
        {
            foreach (string pair in query.Split('?', '&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && string.Compare(pair.Substring(0, eq), key, true) == 0)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return string.Empty;
        }
        #endregion

        #region HTTP
        // 版本文件
        public byte[] GetConfigUrlData()
        {
            return GetRemoteHttpFileBytes(VersionUrl, string.Empty);
        }

        // 下载地址上的内容，失败时返回 null
        public byte[] GetRemoteHttpFileBytes(string url, string referer)
        {
            try
            {
                Uri address = string.IsNullOrEmpty(FlashAddress) ? new Uri(url) : new Uri(new Uri(FlashAddress), url);
                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(address);
                if (!string.IsNullOrEmpty(m_Cookies))
                {
                    web.Headers[HttpRequestHeader.Cookie] = m_Cookies;
                }
                if (!string.IsNullOrEmpty(referer))
                {
                    web.Referer = referer;
                }
                using (WebResponse response = web.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    MemoryStream data = new MemoryStream();
                    stream.CopyTo(data);
                    return data.ToArray();
                }
            }
            catch (Exception e)
            {
                m_Host.LogInfo("下载失败：" + url + " " + e.Message);
                return null;
            }
        }

        private string GetText(string url, string referer)
        {
            byte[] data = GetRemoteHttpFileBytes(url, referer);
            return data == null ? string.Empty : Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Blocks until the reply is in and the host's handlers for the action have run, then
        /// returns the reply body; after a failed post it returns the empty string.
        /// </summary>
        public string Send(RequestMessage req)
        {
            req.Session = Session;
            req.CloseBody();
            string result;
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(req.Encode());
                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(Gateway);
                web.Method = "POST";
                web.ContentType = "text/plain; charset=utf-8";
                web.ContentLength = data.Length;
                using (Stream stream = web.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (WebResponse response = web.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                m_Host.OnActionError(req.Action, e.Message);
                return string.Empty;
            }
            m_Host.OnActionResult(req.Action, result);
            return result;
        }

        /// <summary>
        /// Logs in again with the login code of the launch: the login reply's handler sets Session,
        /// and with a session the push connection is reopened and bound to it.
        /// </summary>
        public bool ReLogin()
        {
            KingAssist.Game.LoginRequestVo loginVo = new KingAssist.Game.LoginRequestVo();
            loginVo.loginCode = LoginCode;
            loginVo.type = "WEB_BROWSER";
            RequestMessage req = new RequestMessage();
            req.Action = "Login.login";
            req.Body = loginVo.Encode();
            Session = string.Empty;
            Send(req);
            if (string.IsNullOrEmpty(Session))
            {
                return false;
            }
            ReConnectTCPServer();
            return m_TcpClient != null;
        }
        #endregion

        #region 推送连接
        // 依次尝试各端口，连上第一个
        public void ConnectTCP(string host, Array ports)
        {
            m_TcpHost = host;
            m_TcpPorts = ports;
            CloseTCP();
            if (ports == null)
            {
                return;
            }
            foreach (object port in ports)
            {
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect(host, Convert.ToInt32(port));
                }
                catch (SocketException)
                {
                    client.Close();
                    continue;
                }
                lock (m_TcpLock)
                {
                    m_TcpClient = client;
                }
                Thread t = new Thread(TcpReceiveProc);
                t.IsBackground = true;
                t.Start(client);
                return;
            }
        }

        public void ReConnectTCPServer()
        {
            ConnectTCP(m_TcpHost, m_TcpPorts);
            if (!string.IsNullOrEmpty(Session))
            {
                SendSessionData("{\"session\":\"" + Session + "\"}");
            }
        }

        // 向推送连接写一行
        public void SendSessionData(string data)
        {
            TcpClient client = m_TcpClient;
            if (client == null)
            {
                return;
            }
            try
            {
                WriteLine(client, data);
            }
            catch (Exception)
            {
                // The reader of this connection must not report it too: it is dropped here and the
                // host reopens the push connection.
                bool current;
                lock (m_TcpLock)
                {
                    current = client == m_TcpClient;
                    if (current)
                    {
                        m_TcpClient = null;
                    }
                }
                client.Close();
                if (current)
                {
                    m_Host.ReConectWar();
                }
            }
        }

        private void CloseTCP()
        {
            TcpClient client;
            lock (m_TcpLock)
            {
                client = m_TcpClient;
                m_TcpClient = null;
            }
            if (client != null)
            {
                client.Close();
            }
        }

        private void TcpReceiveProc(object state)
        {
            TcpClient client = (TcpClient)state;
            ReadLines(client, OnPushLine, true);
            bool dropped;
            lock (m_TcpLock)
            {
                dropped = client == m_TcpClient;
                if (dropped)
                {
                    m_TcpClient = null;
                }
            }
            client.Close();
            if (dropped && !m_bExited)
            {
                m_Host.ServerDisConnected();
            }
        }

        private void OnPushLine(string line)
        {
            SendDataToFlash(line);
            int start = line.IndexOf("\"_type\":\"");
            if (start == -1)
            {
                return;
            }
            start += 9;
            string name = line.Substring(start, line.IndexOf('"', start) - start);
            try
            {
                m_Host.OnActionResult(name, line);
            }
            catch (Exception e)
            {
                m_Host.m_Logger.LogImportant(name + "：" + e.Message);
            }
        }

        // Reads '\n'-ended UTF-8 lines until the connection closes; idle seconds call OnIdle.
        private void ReadLines(TcpClient client, Action<string> onLine, bool idle)
        {
            byte[] buffer = new byte[8192];
            MemoryStream line = new MemoryStream();
            try
            {
                Socket socket = client.Client;
                while (true)
                {
                    if (!socket.Poll(1000000, SelectMode.SelectRead))
                    {
                        if (idle)
                        {
                            m_Host.OnIdle();
                        }
                        continue;
                    }
                    int n = socket.Receive(buffer);
                    if (n <= 0)
                    {
                        break;
                    }
                    for (int i = 0; i < n; i++)
                    {
                        if (buffer[i] != '\n')
                        {
                            line.WriteByte(buffer[i]);
                            continue;
                        }
                        string text = Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
                        line.SetLength(0);
                        if (text.Length > 0)
                        {
                            onLine(text);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // closed on this side
            }
        }

        private static void WriteLine(TcpClient client, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text + "\n");
            lock (client)
            {
                client.GetStream().Write(data, 0, data.Length);
            }
        }
        #endregion

        #region Flash代理
        public void StartNetProxyServer()
        {
            if (m_ProxyListener != null)
            {
                return;
            }
            m_ProxyListener = new TcpListener(IPAddress.Loopback, 0);
            m_ProxyListener.Start();
            Thread t = new Thread(ProxyProc);
            t.IsBackground = true;
            t.Start(m_ProxyListener);
        }

        // One Flash client at a time: its lines go to the push connection until it closes.
        private void ProxyProc(object state)
        {
            TcpListener listener = (TcpListener)state;
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    m_FlashClient = client;
                    ReadLines(client, SendSessionData, false);
                    client.Close();
                }
            }
            catch (Exception)
            {
                // listener stopped
            }
        }

        public void SendDataToFlash(string data)
        {
            TcpClient client = m_FlashClient;
            if (client == null)
            {
                return;
            }
            try
            {
                WriteLine(client, data);
            }
            catch (Exception)
            {
                client.Close();
            }
        }

        // 断开当前的 Flash 客户端，重新载入的 Flash 再连进来
        public void ReopenFlash()
        {
            TcpClient client = m_FlashClient;
            m_FlashClient = null;
            if (client != null)
            {
                client.Close();
            }
        }

        public void CloseProxy()
        {
            TcpListener listener = m_ProxyListener;
            m_ProxyListener = null;
            if (listener != null)
            {
                listener.Stop();
            }
            ReopenFlash();
        }

        public void Exit()
        {
            m_bExited = true;
            CloseTCP();
            CloseProxy();
        }
        #endregion
    }
}
