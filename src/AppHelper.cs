/*
 * Helpers the windows share: the delegate types used to move work onto the UI thread, the
 * platforms whose login dialog asks for account, password and area, and the setting shipped
 * beside the program. AppSetting.xml holds the platform list (name, address, area count, server
 * domain, code login), the card-shop address and the assistant-server address; it is read once,
 * and a missing or broken file reads as empty. ResultPagenation names the assistant server's reply
 * codes the login dialog handles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using NetConnect;

namespace KingAssist
{
    class AppHelper
    {
        public delegate void MsgHandle(NetSession s);
        public delegate void StringHandler(string str);

        // 使用帐号、密码、区服登录的平台（设置中 CodeLogin="true"）
        public static List<string> s_CodeLoginPlatList = new List<string>();

        // 随程序发布的设置文件
        public static string s_SettingFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppSetting.xml");

        private static XmlDocument s_SettingDoc;

        private static XmlNode GetRoot()
        {
            if (s_SettingDoc == null)
            {
                s_SettingDoc = new XmlDocument();
                s_SettingDoc.XmlResolver = null;
                try
                {
                    s_SettingDoc.Load(s_SettingFile);
                }
                catch (Exception)
                {
                    s_SettingDoc = new XmlDocument();
                }
            }
            return s_SettingDoc.SelectSingleNode("AppSetting");
        }

        /// <summary>
        /// The text of the AppSetting child of that name, or defValue when there is none.
        /// </summary>
        public static string GetSetting(string name, string defValue)
        {
            XmlNode root = GetRoot();
            XmlNode node = root == null ? null : root.SelectSingleNode(name);
            return node == null ? defValue : node.InnerText.Trim();
        }

        /// <summary>
        /// Builds the platform map from the Platform elements, in file order, and fills
        /// s_CodeLoginPlatList with those marked CodeLogin.
        /// </summary>
        public static Dictionary<string, ServerInfo> LoadPlatformMap()
        {
            Dictionary<string, ServerInfo> platMap = new Dictionary<string, ServerInfo>();
            XmlNode root = GetRoot();
            if (root == null)
            {
                return platMap;
            }
            foreach (XmlElement node in root.SelectNodes("Platforms/Platform"))
            {
                int areaNum = 0;
                int.TryParse(node.GetAttribute("AreaNum"), out areaNum);
                ServerInfo info = new ServerInfo(node.GetAttribute("Name"), node.GetAttribute("Addr"), areaNum, node.GetAttribute("Domain"));
                platMap[info.Name] = info;
                if (string.Compare(node.GetAttribute("CodeLogin"), "true", true) == 0)
                {
                    s_CodeLoginPlatList.Add(info.Name);
                }
            }
            return platMap;
        }
    }

    // 辅助服务器的返回类型
    class ResultPagenation
    {
        public const int CLIENT_ERROR = 0;
        public const int CODE_RECHARGE = 7;
        public const int CODE_VIP_CHECK = 8;
    }
}
