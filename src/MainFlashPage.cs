/*
 * Hosts the game's Flash client inside a user control and answers the movie's requests for startup
 * settings. LoadFlash needs NetProxy to be set first: it starts the proxy server, creates the
 * ActiveX control, hooks FlashCall, and then sets FlashVars and Movie. When the movie calls
 * "requestParams", axFlash_FlashCall collects values from NetProxy into a Hashtable. EncodeResult
 * then turns them into the ExternalInterface XML format, which is returned as the call's result.
 * Destroy closes the proxy and disposes the control, and a later LoadFlash builds a new one.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using KingAssist.FrameWork;

namespace KingAssist
{
    internal class MainFlashPage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ResponseHandlers m_NetProxy;
        private AxShockwaveFlashObjects.AxShockwaveFlash m_axFlash;
        private System.Windows.Forms.WebBrowser m_webBrowser;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainFlashPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MainFlashPage";
            this.Size = new System.Drawing.Size(866, 611);
            this.ResumeLayout(false);
        }

        public MainFlashPage()
        {
            InitializeComponent();
        }

        public string TabName
        {
            get
            {
                return "Flash页面";
            }
        }

        /// <summary>
        /// Supplies the proxy server, the movie address and every value returned to the movie; it
        /// must be set before LoadFlash or Destroy.
        /// </summary>
        public ResponseHandlers NetProxy
        {
            get
            {
                return m_NetProxy;
            }

            set
            {
                m_NetProxy = value;
            }
        }

        /// <summary>
        /// Serializes a value into one XML fragment, e.g. a Hashtable holding "a" to "x" gives
        /// &lt;object&gt;&lt;property
        /// id="a"&gt;&lt;string&gt;x&lt;/string&gt;&lt;/property&gt;&lt;/object&gt;.
        /// </summary>
        private string EncodeResult(Object value)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb));
            WriteElement(writer, value);
            writer.Flush();
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Recursive dispatch on the value's runtime type. Types not listed, such as long or
        /// decimal, are written as a null element, the same as a real null.
        /// </summary>
        private void WriteElement(XmlTextWriter writer, Object value)
        {
            if (value == null)
            {
                writer.WriteStartElement("null");
                writer.WriteEndElement();
            }
            else if (value is String)
            {
                writer.WriteStartElement("string");
                writer.WriteString(value.ToString());
                writer.WriteEndElement();
            }
            else if (value is bool)
            {
                // A boolean becomes an empty element named after its value, <true/> or <false/>,
                // with no text inside.
                writer.WriteStartElement((bool)value ? "true" : "false");
                writer.WriteEndElement();
            }
            else if (value is float || value is double || value is int || value is uint)
            {
                writer.WriteStartElement("number");
                writer.WriteString(value.ToString());
                writer.WriteEndElement();
            }
            else if (value is ArrayList)
            {
                WriteArray(writer, (ArrayList)value);
            }
            else if (value is Hashtable)
            {
                WriteObject(writer, (Hashtable)value);
            }
            else
            {
                writer.WriteStartElement("null");
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Each item is wrapped in a property element whose id is its zero-based index, then
        /// written through WriteElement, so nested lists and tables recurse.
        /// </summary>
        private void WriteArray(XmlTextWriter writer, ArrayList array)
        {
            writer.WriteStartElement("array");
            int arraySize = array.Count;
            for (int i = 0; i < arraySize; ++i)
            {
                writer.WriteStartElement("property");
                writer.WriteAttributeString("id", i.ToString());
                WriteElement(writer, array[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Like WriteArray but ids are the keys' ToString; the properties come out in the
        /// Hashtable's own enumeration order.
        /// </summary>
        private void WriteObject(XmlTextWriter writer, Hashtable table)
        {
            writer.WriteStartElement("object");
            foreach (DictionaryEntry entry in table)
            {
                writer.WriteStartElement("property");
                writer.WriteAttributeString("id", entry.Key.ToString());
                WriteElement(writer, entry.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Parses the call XML, reads the function name from the "name" attribute of the root
        /// "invoke" element, and answers only "requestParams". For any other name no return value
        /// is set.
        /// </summary>
        private void axFlash_FlashCall(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEvent e)
        {
            //分析XML  
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external entities or DTDs that the
            // request might refer to.
            doc.XmlResolver = null;
            doc.LoadXml(e.request);
            XmlNode root = doc.SelectSingleNode("invoke");
            XmlAttributeCollection atts = root.Attributes;
            string funName = atts.GetNamedItem("name").InnerText;

            if (string.Compare(funName, "requestParams", true) == 0)
            {
                Hashtable result = new Hashtable();
                result.Add("versionUrl", m_NetProxy.VersionUrl);                //版本URL 
                // The three mode flags go to the movie as the string "false", not as booleans.
                result.Add("isNoCacheMode", "false");                           //是否无缓存模式
                result.Add("isShowLogMode", "false");                           //是否显示日志模式
                result.Add("isDebug", "false");                                 //是否调试模式
                result.Add("gateway", m_NetProxy.Gateway);                        //游戏服务器地址
                result.Add("loginCode", m_NetProxy.LoginCode);                  //登录令牌
                result.Add("flashAddress", m_NetProxy.FlashAddress);            //Flash地址
                result.Add("serverTitle", m_NetProxy.ServerTitle);              //服务器标题
                result.Add("version", m_NetProxy.Version);                      //版本
                result.Add("guide", m_NetProxy.Guide);                          //引导
                result.Add("crossOpen", m_NetProxy.CrossOpen);                  //跨区
                result.Add("language", m_NetProxy.Language);                    //语言
                result.Add("opId", m_NetProxy.OpId);                            //服务器的运营ID
                result.Add("isGoldRefreshAble", m_NetProxy.IsGoldRefreshAble);
                m_axFlash.SetReturnValue(EncodeResult(result));
            }
        }

        public void LoadFlash()
        {
            // The proxy server is started before the movie exists, so it is already running when
            // the movie asks for its settings.
            m_NetProxy.StartNetProxyServer();

            m_axFlash = new AxShockwaveFlashObjects.AxShockwaveFlash();
            ((System.ComponentModel.ISupportInitialize)(this.m_axFlash)).BeginInit();
            // 
            // axFlash
            // 
            this.m_axFlash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_axFlash.Location = new System.Drawing.Point(3, 3);
            this.m_axFlash.Name = "m_axFlash";
            this.m_axFlash.TabIndex = 0;
            this.Controls.Add(m_axFlash);
            ((System.ComponentModel.ISupportInitialize)(this.m_axFlash)).EndInit();

            // The handler is attached before Movie is set, so the movie's first requestParams call
            // is caught.
            this.m_axFlash.FlashCall += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FlashCallEventHandler(this.axFlash_FlashCall);
                     
            // FlashVars is assigned before Movie, so the variables are in place when loading
            // starts.
            m_axFlash.FlashVars = m_NetProxy.FlashVars;
            m_axFlash.Movie = m_NetProxy.FirstFlash;
        }

        public void Destroy()
        {
            // The proxy is closed first, and then the control is disposed and its field cleared.
            m_NetProxy.CloseProxy();
            m_axFlash.Dispose();
            m_axFlash = null;
        }
    }
}
