/*
 * Keeps the helper's settings in memory and mirrors them to Setting.xml beside the executable. The
 * constructor sets defaults and calls LoadSetting, which copies these out of the XML into public
 * fields: the window rectangle, the accounts under each platform, the last login, the notify flag,
 * the URL history and the reconnect delay. Every setter updates its field and the matching
 * element, then saves the whole document. ReadObjectFromNode and WriteObjectToNode map the public
 * fields of the record types to child elements of the same name. Each public method holds
 * m_SettingMutex for its whole body and catches and drops any exception, so a step that fails
 * leaves the earlier changes in place.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections.Generic;

using KingAssist.Game;

namespace KingAssist
{
    // 设置类
    class AccountManager
    {
        // Singleton
        private static AccountManager _inst;

        /// <summary>
        /// The parsed document; every save writes all of it back, not just the element that
        /// changed.
        /// </summary>
        private XmlDocument m_SettingDoc;
        /// <summary>
        /// The Setting element; every top-level section hangs under it.
        /// </summary>
        private XmlNode m_RootNode;
        /// <summary>
        /// Built in LoadSetting, so the setters depend on the constructor having run it.
        /// </summary>
        private string m_SettingFilePath;

        /// <summary>
        /// An unnamed mutex, so it only orders threads of this process; every public method takes
        /// it with WaitOne and releases it in its finally block.
        /// </summary>
        private Mutex m_SettingMutex;

        /// <summary>
        /// Added in front of a bare platform name to form both the gameAccounts key and the XML
        /// element name, e.g. platform abc becomes Plat_abc.
        /// </summary>
        public string PREFIX_PLATFORM = "Plat_";

        // 升级活动开启通知标志
        public int notifyFlag;

        // 窗口大小位置
        public FrameRect frameRect;

        /// <summary>
        /// Kept when the file has no ReconnectSeconds element.
        /// </summary>
        public int ReconnectSeconds = 10;

        /// <summary>
        /// The outer key is the prefixed platform name and the inner key is the loginName.
        /// </summary>
        public Dictionary<string, Dictionary<string, GameAccountInfo>> gameAccounts;
        /// <summary>
        /// Its fields are written as elements directly inside GameNode, beside the platform
        /// elements.
        /// </summary>
        public LastLoginGameInfo m_LastLoginInfo;

        /// <summary>
        /// Loaded in file order; AddOtherPlatUrl only appends a URL that is not already present,
        /// ignoring case.
        /// </summary>
        public List<string> m_OtherPlatUrlHistory;
        public string m_LastOtherPlatUrl;


        public AccountManager()
        {
            // Must exist before LoadSetting runs, since LoadSetting waits on it.
            m_SettingMutex = new Mutex();

            frameRect = new FrameRect();
            m_LastLoginInfo = new LastLoginGameInfo();
            gameAccounts = new Dictionary<string, Dictionary<string, GameAccountInfo>>();

            m_OtherPlatUrlHistory = new List<string>();
            m_LastOtherPlatUrl = "";

            // Runs last, so the defaults above stay in place for any element the file lacks.
            LoadSetting();
        }

        /// <summary>
        /// Creates the shared instance on first use; that first call reads Setting.xml.
        /// </summary>
        public static AccountManager Inst()
        {
            if (_inst == null)
            {
                _inst = new AccountManager();
            }

            return _inst;
        }

        // 读取设置
        public void LoadSetting()
        {
            // An exception, such as malformed XML or text that int.Parse rejects, skips every
            // remaining section and leaves those fields at their defaults.
            try
            {
                m_SettingMutex.WaitOne();

                m_SettingFilePath = Application.ExecutablePath;
                // Keeps the executable's directory including the trailing backslash, e.g.
                // C:\App\a.exe gives C:\App\Setting.xml.
                m_SettingFilePath = m_SettingFilePath.Substring(0, m_SettingFilePath.LastIndexOf(Path.DirectorySeparatorChar)+1) + "Setting.xml";
                m_SettingDoc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities.
                m_SettingDoc.XmlResolver = null;

                // On first run the file is written with only an empty Setting root, and the fields
                // keep their constructor defaults.
                if (!File.Exists(m_SettingFilePath))
                {
                    XmlElement root = m_SettingDoc.CreateElement("Setting");
                    m_RootNode = root;
                    m_SettingDoc.AppendChild(root);

                    m_SettingDoc.Save(m_SettingFilePath);
                }
                else
                {
                    m_SettingDoc.Load(m_SettingFilePath);
                    m_RootNode = m_SettingDoc.SelectSingleNode("Setting");
                    if (m_RootNode == null)
                    {
                        XmlElement root = m_SettingDoc.CreateElement("Setting");
                        m_RootNode = root;
                        m_SettingDoc.AppendChild(root);
                    }

                    // 主窗口
                    XmlNode frameNode = m_RootNode.SelectSingleNode("FrameNode");
                    if (frameNode != null)
                    {
                        // Fills left, top, Width and Height from child elements of the same names.
                        ReadObjectFromNode(frameNode, frameRect);
                    }

                    // 记录登录过的游戏帐户, 最后一次登录的游戏
                    XmlNode gameNode = m_RootNode.SelectSingleNode("GameNode");
                    if (gameNode != null)
                    {
                        // The last-login fields are read from elements that sit directly under
                        // GameNode.
                        ReadObjectFromNode(gameNode, m_LastLoginInfo);

                        // 以平台作为名称, 平台下的子名称是游戏帐户名
                        foreach (XmlNode platNode in gameNode.ChildNodes)
                        {
                            // Every child of GameNode is treated as a platform, including the
                            // last-login field elements. Their text children have no loginName, so
                            // they only add empty inner maps under their own names.
                            string strPlatName = platNode.Name;
                            // If the same platform element name appears twice, Add throws and the
                            // load ends here.
                            gameAccounts.Add(strPlatName, new Dictionary<string, GameAccountInfo>());
                            foreach (XmlNode node in platNode.ChildNodes)
                            {
                                GameAccountInfo account = new GameAccountInfo();
                                ReadObjectFromNode(node, account);

                                // An account with no loginName is dropped, because loginName is
                                // the inner key.
                                if (!string.IsNullOrEmpty(account.loginName))
                                {
                                    gameAccounts[strPlatName].Add(account.loginName, account);
                                }
                            }
                        }
                    }

                    // 升级活动开启通知
                    XmlNode upNode = m_RootNode.SelectSingleNode("AutoUpGrade");
                    // Reset to 0 before reading; int.TryParse also writes 0 when the text is not a
                    // number.
                    notifyFlag = 0;
                    if (upNode != null)
                    {
                        XmlNode notifyNode = upNode.SelectSingleNode("Notify");
                        if (notifyNode != null)
                        {
                            int.TryParse(notifyNode.InnerText, out notifyFlag);
                        }
                    }

                    // 其他平台历史
                    XmlNode alreadyHistoryNode = m_RootNode.SelectSingleNode("OtherUrlHistory");
                    if (alreadyHistoryNode != null)
                    {
                        foreach (XmlNode node in alreadyHistoryNode.ChildNodes)
                        {
                            // Entries are kept as stored, with no duplicate check at load time.
                            m_OtherPlatUrlHistory.Add(node.InnerText);
                        }
                    }

                    // 其他平台上次登陆
                    XmlNode alreadyLastUrlNode = m_RootNode.SelectSingleNode("LastOtherUrl");
                    if (alreadyLastUrlNode != null)
                    {
                        m_LastOtherPlatUrl = alreadyLastUrlNode.InnerText;
                    }

                    XmlNode reconnectNode = m_RootNode.SelectSingleNode("ReconnectSeconds");
                    if (reconnectNode != null)
                    {
                        // Non-numeric text leaves 0, not the default 10, because TryParse
                        // overwrites its out argument on failure.
                        int.TryParse(reconnectNode.InnerText, out ReconnectSeconds);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }

        // 找子节点, 没找到则新建一个节点
        public XmlNode GetSubNode(XmlNode xParentNode, string name)
        {
            // The name is evaluated as an XPath step, so it must be a valid element name. The
            // first matching child is reused, otherwise an empty child is appended, so the result
            // is never null.
            XmlNode node = xParentNode.SelectSingleNode(name);
            if (node == null)
            {
                node = m_SettingDoc.CreateElement(name);
                xParentNode.AppendChild(node);
            }

            return node;
        }

        // 反射 XmlNode 到 对象
        private void ReadObjectFromNode(XmlNode xSrcNode, object objInst)
        {
            Type tReal = objInst.GetType();
            // Only public fields are visited. Fields with no matching element, or of a type other
            // than String, Int32, UInt32 or Boolean, keep their current values.
            FieldInfo[] eFields = tReal.GetFields();

            foreach (FieldInfo field in eFields)
            {
                XmlNode eChildNode = xSrcNode.SelectSingleNode(field.Name);
                if (eChildNode != null)
                {
                    string strValue = eChildNode.InnerText;

                    // The switch uses the short type name, so e.g. a nullable int, whose short
                    // name is Nullable`1, is skipped.
                    string strType = field.FieldType.Name;
                    switch (strType)
                    {
                        case "String":
                            field.SetValue(objInst, strValue);
                            break;
                        case "Int32":
                            // Empty text maps to 0; any other non-numeric text makes int.Parse
                            // throw out to the caller's catch.
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                int nValue = int.Parse(strValue);
                                field.SetValue(objInst, nValue);
                            }
                            else
                            {
                                field.SetValue(objInst, 0);
                            }
                            break;
                        case "UInt32":
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                uint nValue = uint.Parse(strValue);
                                field.SetValue(objInst, nValue);
                            }
                            else
                            {
                                field.SetValue(objInst, 0u);
                            }
                            break;
                        case "Boolean":
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                // bool.Parse accepts True or False in any letter case, which
                                // matches the ToString output that WriteObjectToNode stores.
                                bool bValue = bool.Parse(strValue);
                                field.SetValue(objInst, bValue);
                            }
                            else
                            {
                                field.SetValue(objInst, false);
                            }
                            break;
                    }
                }
            }
        }

        // 把对象反射到 XmlNode
        private void WriteObjectToNode(XmlNode xSrcNode, object objInst)
        {
            Type t = objInst.GetType();
            FieldInfo[] eFields = t.GetFields();

            foreach (FieldInfo field in eFields)
            {
                // Missing elements are created, so after a write every public field has an
                // element, even one holding null.
                XmlNode eChildNode = GetSubNode(xSrcNode, field.Name);
                object o = field.GetValue(objInst);
                if (o != null)
                {
                    // Each value is stored through ToString, e.g. true becomes True and 42 becomes
                    // 42, which are the forms ReadObjectFromNode parses back.
                    eChildNode.InnerText = o.ToString();
                }
                else
                {
                    eChildNode.InnerText = "";
                }
            }
        }

        public FrameRect GetFrameRect()
        {
            return frameRect;
        }
        public void SaveFrameRect(int nLeft, int nTop, int nWidth, int nHeight)
        {
            // A zero or negative size is ignored completely; e.g. width 0 returns before either
            // the fields or the file change.
            if (nWidth <= 0 || nHeight <= 0)
            {
                return;
            }

            try
            {
                m_SettingMutex.WaitOne();
                // 更新数据
                frameRect.left = nLeft;
                frameRect.top = nTop;
                frameRect.Width = nWidth;
                frameRect.Height = nHeight;

                // 保存到文件
                XmlNode frameNode = GetSubNode(m_RootNode, "FrameNode");
                // Writes all four fields into FrameNode, creating it on the first save.
                WriteObjectToNode(frameNode, frameRect);
                m_SettingDoc.Save(m_SettingFilePath);
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }

        public void SetAutoUpGradeNotify(int flag)
        {
            try
            {
                m_SettingMutex.WaitOne();
                // Creates the AutoUpGrade/Notify path on first use, which is the same path
                // LoadSetting reads.
                XmlNode upNode = m_RootNode.SelectSingleNode("AutoUpGrade");
                if (upNode == null)
                {
                    upNode = m_SettingDoc.CreateElement("AutoUpGrade");
                    m_RootNode.AppendChild(upNode);
                }

                XmlNode notifyNode = upNode.SelectSingleNode("Notify");
                if (notifyNode == null)
                {
                    notifyNode = m_SettingDoc.CreateElement("Notify");
                    upNode.AppendChild(notifyNode);
                }

                notifyFlag = flag;
                notifyNode.InnerText = notifyFlag.ToString();
                m_SettingDoc.Save(m_SettingFilePath);
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }


        }

        // 获得某个平台的帐户列表
        public List<string> GetLoginNames(string platName)
        {
            List<string> strList = new List<string>();

            try
            {
                m_SettingMutex.WaitOne();
                // Lookups use the prefixed key, while callers pass the bare platform name.
                platName = PREFIX_PLATFORM + platName;
                if (gameAccounts.ContainsKey(platName))
                {
                    // Names follow the inner dictionary's enumeration order; an unknown platform
                    // gives an empty list.
                    foreach (GameAccountInfo account in gameAccounts[platName].Values)
                    {
                        strList.Add(account.loginName);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }

            return strList;
        }

        // 获得某个平台下游戏帐户信息
        public GameAccountInfo GetGameAccount(string platName, string loginName)
        {
            // Stays null when either the platform or the login is unknown; otherwise the cached
            // object itself is returned, not a copy.
            GameAccountInfo account = null;
            try
            {
                m_SettingMutex.WaitOne();
                platName = PREFIX_PLATFORM + platName;
                if (gameAccounts.ContainsKey(platName) &&
                    gameAccounts[platName].ContainsKey(loginName))
                {
                    account = gameAccounts[platName][loginName];
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }

            return account;
        }

        
        // 添加游戏帐户到Setting.xml
        public void SaveGameAccount(string platName, GameAccountInfo gameAccount)
        {
            try
            {
                m_SettingMutex.WaitOne();
                // The bare platform name is recorded even when gameAccount is null.
                m_LastLoginInfo.platName = platName;
                
                if (gameAccount != null)
                {
                    // 更新games
                    platName = PREFIX_PLATFORM + platName;
                    // Creates the inner map when a platform gets its first account.
                    if (!gameAccounts.ContainsKey(platName))
                    {
                        gameAccounts.Add(platName, new Dictionary<string, GameAccountInfo>());
                    }
                    if (!gameAccounts[platName].ContainsKey(gameAccount.loginName))
                    {
                        gameAccounts[platName].Add(gameAccount.loginName, gameAccount);
                    }
                    else
                    {
                        // For a login that is already stored, the new and cached records are
                        // passed to GameUtils.CopyMatchingMembers instead of replacing the cached
                        // entry.
                        GameUtils.CopyMatchingMembers(gameAccount, gameAccounts[platName][gameAccount.loginName]);
                    }
                    
                    // loginName is only updated in this branch; in the null branch the previous
                    // login stays.
                    m_LastLoginInfo.loginName = gameAccount.loginName;

                    // 更新 LastLoginInfo
                    XmlNode gameNode = GetSubNode(m_RootNode, "GameNode");
                    WriteObjectToNode(gameNode, m_LastLoginInfo);

                    // 保存 SubNode
                    XmlNode platNode = GetSubNode(gameNode, platName);
                    // Uses the path GameNode/Plat_name/loginName, the layout LoadSetting walks, with
                    // loginName encoded into a valid element name.
                    XmlNode accNode = GetSubNode(platNode, XmlConvert.EncodeLocalName(gameAccount.loginName));
                    // The record passed in is written to the file, not the cached one.
                    WriteObjectToNode(accNode, gameAccount);
                }
                else
                {
                    // 仅更新 LastLoginInfo
                    XmlNode gameNode = GetSubNode(m_RootNode, "GameNode");
                    WriteObjectToNode(gameNode, m_LastLoginInfo);
                }

                // A single save covers both branches.
                m_SettingDoc.Save(m_SettingFilePath);
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }

        // 增加其他平台的Url
        public void AddOtherPlatUrl(string strUrl)
        {
            try
            {
                m_SettingMutex.WaitOne();

                bool bExist = false;
                foreach (string url in m_OtherPlatUrlHistory)
                {
                    // The comparison ignores case, so two URLs that differ only in letter case
                    // count as one.
                    if (String.Compare(strUrl, url, true) == 0)
                    {
                        bExist = true;
                        break;
                    }
                }

                if (!bExist)
                {
                    m_OtherPlatUrlHistory.Add(strUrl);

                    // OtherUrlHistory is created on the first add, each URL gets its own OtherUrl
                    // child, and the file is saved only when a URL was added.
                    XmlNode alreadyHistoryNode = GetSubNode(m_RootNode, "OtherUrlHistory");
                    if (alreadyHistoryNode != null)
                    {
                        XmlNode newUrlNode = m_SettingDoc.CreateElement("OtherUrl");
                        newUrlNode.InnerText = strUrl;
                        alreadyHistoryNode.AppendChild(newUrlNode);
                        m_SettingDoc.Save(m_SettingFilePath);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }

        // 设置上次登陆的其他平台的Url
        public void SetLastOtherPlatUrl(string strUrl)
        {
            try
            {
                m_SettingMutex.WaitOne();

                XmlNode alreadyLastUrlNode = m_RootNode.SelectSingleNode("LastOtherUrl");
                
                if(alreadyLastUrlNode == null)
                {
                    alreadyLastUrlNode = m_SettingDoc.CreateElement("LastOtherUrl");
                    m_RootNode.AppendChild(alreadyLastUrlNode);
                }

                // The field and the element are set together so the cache matches the file.
                m_LastOtherPlatUrl = strUrl;
                alreadyLastUrlNode.InnerText = strUrl;
                m_SettingDoc.Save(m_SettingFilePath);
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }

        // 设置断线重连等待秒数
        public void SetReconnectSeconds(int nSec)
        {
            try
            {
                m_SettingMutex.WaitOne();
                
                XmlNode reconnectNode = m_RootNode.SelectSingleNode("ReconnectSeconds");

                if (reconnectNode == null)
                {
                    reconnectNode = m_SettingDoc.CreateElement("ReconnectSeconds");
                    m_RootNode.AppendChild(reconnectNode);
                }

                // Any int is stored, including 0 or a negative value, with no range check.
                ReconnectSeconds = nSec;
                reconnectNode.InnerText = ReconnectSeconds.ToString();
                m_SettingDoc.Save(m_SettingFilePath);
            }
            catch (Exception)
            {

            }
            finally
            {
                m_SettingMutex.ReleaseMutex();
            }
        }
    }
}
