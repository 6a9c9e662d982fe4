/*
 * Wraps a CustomTcpCli with set server addresses, fixed ports and one message method per request. Each
 * method formats its fields joined with ")" and sends them under a two-digit type, either
 * encrypted through Send or as plain UTF-8 through SendPlainData. The client must be connected
 * first, through TryConnectAny, TryConnectDefault or Connect. Otherwise the underlying client
 * drops every message silently. Close sends a final message and then ends the session, which
 * raises DisConnectedServer on the client. The key given to the constructor is only stored and
 * exposed through Key.
 */
using System;

namespace NetConnect
{
    public class GameServerClient
    {
        // 地址来自随程序发布的设置(AppSetting.xml 的 AssistServer)，没有时用原地址；测试可改指别处
        internal static string m_ServerIP = KingAssist.AppHelper.GetSetting("AssistServer", "203.0.113.10");

        /// <summary>
        /// TryConnectAny and TryConnectDefault use this list with m_ListServerPort. Connect uses
        /// m_ServerIP with m_ServerPort instead.
        /// </summary>
        internal static string[] listServer = new string[1] { m_ServerIP };

        private static int m_ServerPort = 8099;
        private static int m_ListServerPort = 4099;
        private CustomTcpCli m_Client;
        private string m_Key;

        public GameServerClient(string Key)
        {
            m_Client = new CustomTcpCli();
            m_Key = Key;
        }

        /// <summary>
        /// Starts at a random entry and tries each entry once, wrapping around, until one connects.
        /// Example: with three entries and a start of 2, the order is 2, 0, 1. Returns the final
        /// connection state.
        /// </summary>
        public bool TryConnectAny()
        {
            if (!m_Client.IsConnected)
            {
                Random rand = new Random();
                int randId = rand.Next(listServer.Length);
                for (int i = 0; i < listServer.Length; i++)
                {
                    m_Client.Connect(listServer[randId], m_ListServerPort);
                    if (m_Client.IsConnected)
                    {
                        break;
                    }
                    ++randId;
                    if (randId >= listServer.Length)
                    {
                        randId = 0;
                    }
                }
            }

            return m_Client.IsConnected;
        }

        /// <summary>
        /// Always tries only the first list entry, and does nothing if the client is already
        /// connected.
        /// </summary>
        public bool TryConnectDefault()
        {
            if (!m_Client.IsConnected)
            {
                m_Client.Connect(listServer[0], m_ListServerPort);
            }

            return m_Client.IsConnected;
        }

        public void Connect()
        {
            if (!m_Client.IsConnected)
            {
                m_Client.Connect(m_ServerIP, m_ServerPort);
            }
        }

        public string Key
        {
            get { return m_Key; }
        }

        public TcpCli Client
        {
            get { return m_Client; }
        }

        public bool IsConnected
        {
            get
            {
                return m_Client.IsConnected;
            }
        }

        /// <summary>
        /// Sends type "99" with an empty body, then closes the session. Does nothing while
        /// disconnected.
        /// </summary>
        public void Close()
        {
            if (m_Client.IsConnected)
            {
                m_Client.Send("99", string.Empty);
                m_Client.OnSessionClosed(m_Client.ClientSession);
            }
        }

        /// <summary>
        /// The body is "exeVer)dllVer", so 3 and 12 give "3)12", sent without encryption.
        /// SendVersionInfo sends the same body under type "77".
        /// </summary>
        public void Update(int exeVer, int dllVer)
        {
            string request = string.Format("{0}){1}", exeVer, dllVer);
            m_Client.SendPlainData("60", request);
        }

        public void SendVersionInfo(int exeVer, int dllVer)
        {
            string request = string.Format("{0}){1}", exeVer, dllVer);
            m_Client.SendPlainData("77", request);
        }

        public void SendPing()
        {
            m_Client.Send("05", string.Empty);
        }

        public void SendQuit()
        {
            m_Client.Send("52", string.Empty);
        }

        public void SendCardLogin(string svrName, string loginName, string nickName, string card)
        {
            // The card is the first field, before the server, login and nick names.
            string msg = string.Format("{0}){1}){2}){3}", card, svrName, loginName, nickName);
            m_Client.Send("07", msg);
        }

        public void RechargeCorpVIPTime(string svrName, string corpId, string corpName, string card)
        {
            string msg = string.Format("{0}){1}){2}){3}", card, svrName, corpId, corpName);
            m_Client.Send("13", msg);
        }

        public void SendLoginSettings(string svrName, string loginName, bool bAutoLogin, string corpName)
        {
            // A false bAutoLogin leaves an empty field, for example "s1)bob))corp".
            string msg = string.Format("{0}){1}){2}){3}", svrName, loginName, bAutoLogin ? "1" : "", corpName);
            m_Client.Send("08", msg);
        }

        public void SendRoleQuery(string svrName, string loginName)
        {
            string msg = string.Format("{0}){1}", svrName, loginName);
            m_Client.Send("09", msg);
        }

        public void SendRoleSelect(string svrName, string loginName)
        {
            string msg = string.Format("{0}){1}", svrName, loginName);
            m_Client.Send("10", msg);
        }

        public void SendRoleCreate(string svrName, string loginName, string nickName)
        {
            string msg = string.Format("{0}){1}){2}", svrName, loginName, nickName);
            m_Client.Send("11", msg);
        }

        public void SendTimeSync()
        {
            // Uses local time in the current culture's default format, so the text differs between
            // machines.
            string info = DateTime.Now.ToString();
            m_Client.Send("98", info);
        }

        public void SendLevelReport(string username, int nLevel)
        {
            string info = string.Format("{0}){1}", username, nLevel);
            m_Client.Send("95", info);
        }

        public void SendPlainLogin(string svrName, string loginName)
        {
            string msg = string.Format("{0}){1}", svrName, loginName);
            m_Client.SendPlainData("61", msg);
        }

        public void SendPlainVersionCheck(string svrName, string loginName, string strVersion)
        {
            string request = string.Format("{0}){1}){2}", svrName, loginName, strVersion);
            m_Client.SendPlainData("63", request);
        }

        /// <summary>
        /// Sends the bytes as they are, with no header or encryption added.
        /// </summary>
        public void SendRaw(byte[] data)
        {
            m_Client.Send(data);
        }

        /// <summary>
        /// The fields are sent in order, for example 30, 2, 1, "x" gives "30)2)1)x".
        /// </summary>
        public void SendCommandInfo(int days, int num, int type, string author)
        {
            string msg = string.Format("{0}){1}){2}){3}", days, num, type, author);
            m_Client.Send("04", msg);
        }
    }
}
