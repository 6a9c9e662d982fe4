/*
 * Client for the authorization server, owning one GameTcpClient. The caller connects first, with
 * TryConnectRandomServer or TryConnectPrimary on the list port or with Connect on the fixed
 * address, and then sends requests. Each request is a two-character type code plus fields joined
 * with ")". None of these methods waits for a reply. Close sends code 99 before closing the
 * session.
 */
using System;
using System.Net.Sockets;


namespace NetConnect
{
    public class ServerConnection
    {
        /// <summary>
        /// Passed in by the caller and returned by the Key property.
        /// </summary>
        private String m_Key;
        private GameTcpClient  m_Client;

        private static string m_ServerIP = "203.0.113.10";
        private static int m_ServerPort = 8099;

        private static string[] m_ServerList = {   
                                         "203.0.113.10" 
                                     };
        private static int m_ServerListPort = 4099;

        

        /// <summary>
        /// Creates the client without connecting.
        /// </summary>
        public ServerConnection(String Key)
        {
            m_Client = new GameTcpClient();
            m_Key = Key;
        }
        /// <summary>
        /// Starts at a random list entry and tries each entry once, wrapping around, until one
        /// connects; with 3 entries and a start of 2 the order is 2, 0, 1. Does nothing if already
        /// connected, and returns the final connection state.
        /// </summary>
        public bool TryConnectRandomServer()
        {
            if (!m_Client.IsConnected)
            {
                Random rd = new Random();
                int start = rd.Next(m_ServerList.Length);
                for (int i = 0; i < m_ServerList.Length; i++)
                {
                    m_Client.Connect(m_ServerList[start], m_ServerListPort);
                    if (m_Client.IsConnected)
                        break;
                    start++;
                    if (start == m_ServerList.Length)
                        start = 0;
                }
            }
            return m_Client.IsConnected;
        }
        /// <summary>
        /// Tries only the first list entry.
        /// </summary>
        public bool TryConnectPrimary()
        {
            if (!m_Client.IsConnected)
            {
                m_Client.Connect(m_ServerList[0], m_ServerListPort);
            }
            return m_Client.IsConnected;
        }
        /// <summary>
        /// Unlike the Try methods this returns nothing, so check IsConnected afterwards.
        /// </summary>
        public void Connect()
        {
            if (!m_Client.IsConnected)
            {
                m_Client.Connect(m_ServerIP, m_ServerPort);
            }
        }

        public String Key
        {
            get
            {
                return m_Key;
            }
        }
        public TcpCli Client
        {
            get
            {
                return m_Client;
            }
        }
        public bool IsConnected
        {
            get
            {
                return m_Client.IsConnected;
            }
        }
        
        /// <summary>
        /// Does nothing when not connected; otherwise it sends code 99 and then closes the client's
        /// session through OnSessionClosed.
        /// </summary>
        public void Close()
        {
            if (m_Client.IsConnected)
            {
                m_Client.Send("99", String.Empty);
                m_Client.OnSessionClosed(m_Client.ClientSession);
            }
        }
        /// <summary>
        /// Versions are joined with ")", so 12 and 5 become "12)5"; codes 60, 61, 63 and 77 go
        /// through SendPlainData, the rest through Send.
        /// </summary>
        public void Update(int exeVer, int dllVer)
        {
            String str = String.Format("{0}){1}", exeVer, dllVer);
            m_Client.SendPlainData("60", str);
        }
        public void CheckVersion(int exeVer, int dllVer)
        {
            String str = String.Format("{0}){1}", exeVer, dllVer);
            m_Client.SendPlainData("77", str);
        }
        public void SendHeartbeat()
        {
            m_Client.Send("05", String.Empty);
        }
        public void SendLogout()
        {
            m_Client.Send("52", String.Empty);
        }
        /// <summary>
        /// 充值激活码(07)
        /// </summary>
        public void SendRoleCard(string svrName, string loginName, string nickName, string card)
        {
            // The card comes first, then the server, login and nickname.
            String str = String.Format("{0}){1}){2}){3}", card, svrName, loginName, nickName);
            m_Client.Send("07", str);
        }
        /// <summary>
        /// 充值工会VIP时间(13)
        /// </summary>
        public void RechargeCorpVIPTime(string svrName, string corpId, string corpName, string card)
        {
            String str = String.Format("{0}){1}){2}){3}", card, svrName, corpId, corpName);
            m_Client.Send("13", str);
        }
        /// <summary>
        /// 登录授权(08)
        /// </summary>
        public void SendLogin(string svrName, string loginName, bool bAutoLogin,string corpName)
        {
            // Sends "1" when auto-login is set; otherwise the third field carries no text.
            String str = String.Format("{0}){1}){2}){3}", svrName, loginName, bAutoLogin ? "1" : "",corpName);
            m_Client.Send("08", str);
        }
        public void SendSelectServer(string svrName, string loginName)
        {
            String str = String.Format("{0}){1}", svrName, loginName);
            m_Client.Send("09", str);
        }
        public void SendQueryRole(string svrName, string loginName)
        {
            String str = String.Format("{0}){1}", svrName, loginName);
            m_Client.Send("10", str);
        }
        /// <summary>
        /// 角色改名字
        /// </summary>
        public void SendSetNickname(string svrName, string loginName, string nickName)
        {
            string str = String.Format("{0}){1}){2}", svrName, loginName, nickName);
            m_Client.Send("11", str);
        }
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public void SendTimeSync()
        {
            // Local time in the current culture's default format, so the text differs between
            // machines.
            String localTime = DateTime.Now.ToString();
            m_Client.Send("98", localTime);
        }
        public void SendReportLevel(String username, int nLevel)
        {
            String KA = String.Format("{0}){1}", username, nLevel);
            m_Client.Send("95", KA);
        }
        public void SendQueryStatus(string svrName, string loginName)
        {
            String str = String.Format("{0}){1}", svrName, loginName);
            m_Client.SendPlainData("61", str);
        }
        public void SendUpdateCheck(string svrName, string loginName, String strVersion)
        {
            String str = String.Format("{0}){1}){2}", svrName, loginName, strVersion);
            m_Client.SendPlainData("63", str);

        }
        public void SendRaw(byte[] data)
        {
            // Sends the bytes as given, with no type code added by this class.
            m_Client.Send(data);
        }
        public void SendGiftPack(int days, int num, int type, String author)
        {
            // Fields in order days, num, type and author; 30, 2, 1 and "x" give "30)2)1)x".
            string str = String.Format("{0}){1}){2}){3}", days, num, type, author);
            m_Client.Send("04", str);

        }


    }
}
