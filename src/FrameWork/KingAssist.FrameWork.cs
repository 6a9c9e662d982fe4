/*
 * Hosts a set of scheduled actions and runs each tick under one mutex, so ticks never overlap with
 * each other or with code that takes the same mutex. Each account's settings are kept as an
 * XmlDocument with a single "setting" root. That document is loaded once by InitSetting, read and
 * written through GetSetting and SetSetting, and written back to the file that InitSetting picked.
 * SaveSetting and setting migration stamp a "VersionNum" child with the current time.
 * IsSettingOutdated checks whether an incoming document holds any category the stored one lacks.
 * Exit disposes the actions and closes the mutex and log.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;

namespace KingAssist.FrameWork
{
    public class ActionHost
    {
        /// <summary>
        /// Unnamed mutex, so it only serializes threads inside this process; it is reentrant for
        /// the thread that already owns it.
        /// </summary>
        protected Mutex TimerMutex;
		protected List<ScheduledAction> m_WorkActionList;
        public Logger m_Logger;

        protected string m_SettingXmlFile;
        protected XmlDocument m_SettingXmlDoc;

        public ActionHost()
        {
            m_Logger = new Logger();
            TimerMutex = new Mutex();
			m_WorkActionList = new List<ScheduledAction>();
        }

        /// <summary>
        /// A value of -1 means no server index is set, and InitSetting then uses the name_server
        /// file naming.
        /// </summary>
        private int m_ServerIndex = -1;
        public string PlatName
        {
            get;
            set;
        }

        public int ServerIndex
        {
            get { return m_ServerIndex; }
            set { m_ServerIndex = value; }
        }

        /// <summary>
        /// Callback for a threading timer whose state is the ScheduledAction to tick. Exceptions
        /// from OnTick are logged so the release below still runs. ReleaseMutex throws if the
        /// calling thread does not own the mutex, and that exception is swallowed here.
        /// </summary>
        public void MyTimerCallback(object state)
        {
            TimerMutex.WaitOne();
            try
            {
                
					ScheduledAction item = (ScheduledAction)state;
					item.OnTick();
               
            }
            catch (Exception e)
            {
                m_Logger.LogImportant(e.Message);
                m_Logger.LogTips(e.StackTrace);
            }
            try
            {
                TimerMutex.ReleaseMutex();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Lets outside code hold the tick mutex so no action ticks meanwhile. Each call must be
        /// paired with LeaveTimerMutex on the same thread, because a Mutex is owned by the thread
        /// that acquired it.
        /// </summary>
        public void EnterTimerMutex()
        {
            TimerMutex.WaitOne();
        }

        public void LeaveTimerMutex()
        {
            TimerMutex.ReleaseMutex();
        }

        //添加一个action
        public void AddAction(ScheduledAction Action)
        {
            // Duplicates are not checked, so the same action can be added twice.
            m_WorkActionList.Add(Action);
        }

        /// <summary>
        /// 删除一个action
        /// </summary>
		public void RemoveAction(ScheduledAction Action)
        {
            // Remove drops only the first occurrence of an action that was added more than once.
            if (m_WorkActionList.Contains(Action))
            {
                m_WorkActionList.Remove(Action);
            }
        }
        //得到一个action
        public ScheduledAction GetAction(string typeName)
        {
            // Matches on the runtime type's short Name, without its namespace. The first action
            // added wins, and null is returned when none match.
            foreach (ScheduledAction action in m_WorkActionList)
            {
                Type tp = action.GetType();

                if (tp.Name == typeName)
                {
                    return action;
                }
            }

            return null;

        }

        public void InitSetting(string name, string server, string loginName)
        {
            // Runs only once per instance; later calls keep the document already loaded.
            if (m_SettingXmlDoc != null)
            {
                return;
            }
            string fName;
            // Example: PlatName "p", ServerIndex 2, loginName empty and name "n" give "p_2_n.xml".
            // Without a platform or with ServerIndex -1, name "n" and server "s" give "n_s.xml".
            if(!String.IsNullOrEmpty(PlatName)&&ServerIndex>=0)
            {
                fName = String.Format("{0}_{1}_{2}.xml", PlatName,ServerIndex,String.IsNullOrEmpty(loginName)?name:loginName);
            }
            else
            {
                fName = String.Format("{0}_{1}.xml", name, server);
            }
            
            // All setting files live in a "king" subfolder of the user's temp directory.
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "king");
            if (!Directory.Exists(tempPath))
            { 
                Directory.CreateDirectory(tempPath);
            }
            m_SettingXmlFile = Path.Combine(tempPath, fName);

            m_SettingXmlDoc = new XmlDocument();
            if (!File.Exists(m_SettingXmlFile))
            {
                //如果配置文件（用户名，服务器）找不到，则尝试读取用户名文件
                string oldFileName = Path.Combine(tempPath, String.Format("{0}_{1}_{2}.xml", PlatName,ServerIndex,name));
                if (File.Exists(oldFileName))
                {
                    LoadOldSettingFile(oldFileName);
                    return;
                }
                oldFileName = Path.Combine(tempPath, String.Format("{0}_{1}.xml", name, server));
                if (File.Exists(oldFileName))
                {
                    LoadOldSettingFile(oldFileName);
                    return;
                }
                // With no file found, starts an empty "setting" root in memory; nothing is written
                // until SaveSetting.
                XmlElement xmlElement = m_SettingXmlDoc.CreateElement("setting");
                m_SettingXmlDoc.AppendChild(xmlElement);
            }
            else
            {
                try
                {
                    m_SettingXmlDoc.Load(m_SettingXmlFile);
                }
                catch (System.Exception e)
                {
                    // A file that cannot be parsed is logged and replaced in memory by an empty
                    // root.
                    LogInfo("InitSetting: " + e.Message);
                    XmlElement xmlElement = m_SettingXmlDoc.CreateElement("setting");
                    m_SettingXmlDoc.AppendChild(xmlElement);
                }
            }
        }

        //由用户名文件创建新的配置文件，方便升级
        private void LoadOldSettingFile(string strOldName)
        {
            try
            {
                // Loads the old file, stamps it, and saves it under m_SettingXmlFile, so the next
                // InitSetting finds the new name directly. A missing "setting" root makes xSetting
                // null, and the throw lands in the catch.
                m_SettingXmlDoc.Load(strOldName);
                XmlNode xSetting = m_SettingXmlDoc.SelectSingleNode("setting");
                XmlNode verNum = xSetting.SelectSingleNode("VersionNum");
                if (verNum == null)
                {
                    verNum = m_SettingXmlDoc.CreateElement("VersionNum");
                    xSetting.AppendChild(verNum);
                }
                // The stamp is 17 digits, from year down to milliseconds, so a later stamp also
                // sorts later as a string.
                verNum.InnerText = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                m_SettingXmlDoc.Save(m_SettingXmlFile);
            }
            catch (System.Exception e)
            {
                LogInfo("InitSetting: " + e.Message);
                m_SettingXmlDoc.RemoveAll();
                XmlElement xmlElement = m_SettingXmlDoc.CreateElement("setting");
                m_SettingXmlDoc.AppendChild(xmlElement);
            }
        }

        /// <summary>
        /// Reads setting/category/key, where category and key are used as XPath steps. Returns an
        /// empty string when the document is not loaded, a node is missing, or the XPath throws.
        /// </summary>
        public string GetSetting(string category, string key)
        {
            string setting = string.Empty;
            if (m_SettingXmlDoc != null)
            {
                // Locking the document object serializes this read with SetSetting and SaveSetting
                // calls on the same instance.
                lock (m_SettingXmlDoc)
                {
                    try
                    {
                        XmlNode xSetting = m_SettingXmlDoc.SelectSingleNode("setting");
                        if (xSetting != null)
                        {
                            xSetting = xSetting.SelectSingleNode(category);
                            if (xSetting != null)
                            {
                                xSetting = xSetting.SelectSingleNode(key);
                                if (xSetting != null)
                                {
                                    setting = xSetting.InnerText;
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return setting;
        }

        /// <summary>
        /// Works on the document passed in, which need not be the stored one, and creates the
        /// setting, category and key levels as needed. A null or empty value is ignored, so this
        /// method cannot clear a key. Errors, such as an invalid element name, are swallowed.
        /// </summary>
        public void SetSetting(XmlDocument xmlDoc, string category, string key, string value)
        {
            if (xmlDoc != null && !string.IsNullOrEmpty(value))
            {
                lock (xmlDoc)
                {
                    try
                    {
                        XmlNode settingNode = xmlDoc.SelectSingleNode("setting");
                        if (settingNode == null)
                        {
                            settingNode = xmlDoc.CreateElement("setting");
                            xmlDoc.AppendChild(settingNode);
                        }
                        XmlNode categoryNode = settingNode.SelectSingleNode(category);
                        if (categoryNode == null)
                        {
                            categoryNode = xmlDoc.CreateElement(category);
                            settingNode.AppendChild(categoryNode);
                        }
                        XmlNode keyNode = categoryNode.SelectSingleNode(key);
                        if (keyNode == null)
                        {
                            keyNode = xmlDoc.CreateElement(key);
                            keyNode.InnerText = value;
                            categoryNode.AppendChild(keyNode);
                        }
                        else
                        {
                            keyNode.InnerText = value;
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }
        public bool SaveSetting(XmlDocument xmlDoc, bool updateVerNum)
        {
            bool successed = false;
            // The passed document replaces the stored one before saving, even when it is null, in
            // which case false is returned.
            m_SettingXmlDoc=xmlDoc;
            if (m_SettingXmlDoc != null)
            {
                lock (m_SettingXmlDoc)
                {
                    try
                    {
                        // Stamps VersionNum only on request, so a caller can save without marking
                        // the settings as changed.
                        if (updateVerNum)
                        {
                            XmlNode xSetting1 = xmlDoc.SelectSingleNode("setting");
                            XmlNode verNum = xSetting1.SelectSingleNode("VersionNum");
                            if (verNum == null)
                            {
                                verNum = xmlDoc.CreateElement("VersionNum");
                                xSetting1.AppendChild(verNum);
                            }
                            verNum.InnerText = System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                        }
                        string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "king");
                        // The temp folder is recreated here in case it was removed after
                        // InitSetting.
                        if (!Directory.Exists(tempPath))
                        {
                            Directory.CreateDirectory(tempPath);
                        }
                        m_SettingXmlDoc.Save(m_SettingXmlFile);
                        // True only after Save has completed without throwing.
                        successed = true;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            return successed;
        }

        /// <summary>
        /// Returns the stored VersionNum text, or an empty string when there is none.
        /// </summary>
        public string GetVersionNum()
        {
            string setting = String.Empty;
            lock (m_SettingXmlDoc)
            {
                try
                {
                    XmlNode xSetting = m_SettingXmlDoc.SelectSingleNode("setting");
                    XmlNode verNum = xSetting.SelectSingleNode("VersionNum");
                    if (verNum != null)
                    {
                        setting = verNum.InnerText;
                    }
                }
                catch (System.Exception)
                {
                }

            }
            return setting;
        }

        /// <summary>
        /// Only the source's categories are checked against the stored ones; VersionNum is skipped
        /// because it changes on every stamp. Categories found only in the stored document do not
        /// count. Returns true at the first source category with no matching stored node.
        /// </summary>
        public bool IsSettingOutdated(XmlDocument xmlDoc)
        {
            XmlNode xSrcSetting = xmlDoc.SelectSingleNode("setting");
            XmlNode xTargetSetting = m_SettingXmlDoc.SelectSingleNode("setting");
            bool hasChange=false ;

            //找配置文件的子节点，如Login
            foreach (XmlNode xSrcCategory in xSrcSetting.ChildNodes)
            {
                if (xSrcCategory.Name == "VersionNum")
                    continue;
                XmlNode xTargetCategory = GetSameChildNode(xSrcCategory, xTargetSetting);
                if (xTargetCategory == null)
                {
                    hasChange = true;
                    break;
                }
            }
            return hasChange;
        }

        /// <summary>
        /// Finds a child of xTargetNode equal to xSrcNode, comparing text, name, attribute values
        /// and child counts recursively.
        /// </summary>
        private XmlNode GetSameChildNode(XmlNode xSrcNode, XmlNode xTargetNode)
        {
            XmlNode xSameCategory = null;
            //从源找目标
            if (!xSrcNode.HasChildNodes)
            {//vlaue节点
                foreach (XmlNode xTargetCategory in xTargetNode.ChildNodes)
                {
                    if (xSrcNode.Value == xTargetCategory.Value && !xTargetCategory.HasChildNodes)
                    {
                        xSameCategory = xTargetCategory;
                        break;
                    }
                }
                return xSameCategory;
            }
            else
            {//category节点
                // For an element, the target candidates are its children with the same name.
                // Example: source <Login id="1"><User>bob</User></Login> matches a target Login
                // that has id="1" and one child User whose text node is "bob".
                XmlNodeList xList = xTargetNode.SelectNodes(xSrcNode.Name);
                foreach (XmlNode xt2 in xList)
                {
                    if (xt2.ChildNodes.Count == xSrcNode.ChildNodes.Count && xSrcNode.Attributes.Count == xt2.Attributes.Count)
                    {//节点名字，属性个数，子节点个数相同，说明可能结点相同
                        bool isSame = true;
                        // Every source attribute must appear on the candidate with the same name
                        // and value. Because both counts are equal, this makes the two attribute
                        // sets equal.
                        if (xSrcNode.Attributes.Count > 0)
                        {//类似 <category  id ="1">
                            foreach (XmlAttribute xAttSrc in xSrcNode.Attributes)
                            {
                                bool att = false;
                                foreach (XmlAttribute xAttTemp in xt2.Attributes)
                                {
                                    if (xAttSrc.Name == xAttTemp.Name && xAttSrc.Value == xAttTemp.Value)
                                    {
                                        att = true;
                                        break;
                                    }
                                }
                                if (!att)
                                {
                                    isSame = false;
                                    break;
                                }

                            }

                        }
                        if (isSame && xSrcNode.ChildNodes.Count > 0)
                        {//检查src子节点是否也存在于target中
                            // Recurses into each source child; the first child without a match
                            // rules the candidate out.
                            foreach (XmlNode xSrc in xSrcNode.ChildNodes)
                            {

                                if (GetSameChildNode(xSrc, xt2) == null)
                                {
                                    isSame = false;
                                    break;
                                }
                            }
                        }
                        if (isSame)
                        {
                            xSameCategory = xt2;
                            break;
                        }
                    }
                }
            }
            return xSameCategory;


        }

        /// <summary>
        /// Empty hooks that derived assistants override for their own events.
        /// </summary>
        public virtual void OnInit()
        {
        }

        public virtual void OnActionResult(string Action, string strResult)
        {
        }

        public virtual void OnActionError(string Action, string strResult)
        {
        }

        public virtual void OnIdle()
        {
        }
        public virtual void ServerDisConnected()
        {
        }

        public virtual void ReConectWar()
        {
	    }

        //script quit
        public virtual bool PreExit()
        {
            //自定义是否可退出
            return true;
        }

        //show validate code
        public virtual string ShowValidateCode(string Website)
        {
            // By default no code is returned.
            return string.Empty;
        }
        //script quit
        public virtual void Exit()
        {
            // Disposes the actions from last added to first. The list itself is not cleared.
            for (int i = m_WorkActionList.Count - 1; i >= 0; i--)
            {
				ScheduledAction actionItem = m_WorkActionList[i];
                actionItem.Dispose();
            }

            // After Close, the timer callback and EnterTimerMutex can no longer use the mutex, so
            // this must come after the actions are disposed.
            TimerMutex.Close();

            m_Logger.StopLogFile();
        }

        public void LogInfo(string log)
        {
            // Logs at normal level; InitSetting uses it to report load failures.
            m_Logger.LogNormal(log);
        }

    }


}
