/*
 * Hosts an embedded browser in which the user signs in to a game platform, then reads the
 * browser's cookies and passes them, with the login address, to the ResponseHandlers set through
 * NetProxy. LoadPlatforms must run first, because platform selection, GoWeb and IsPlatformUrl all
 * read the map it stores. Navigation starts from the platform list, the address box, the Open
 * button or GoWeb. The Navigating and Navigated handlers check every address for the login markers
 * and hand off the cookies once one appears. Typed addresses that match no platform are saved
 * through AccountManager and offered again in the address list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using KingAssist.FrameWork;

namespace KingAssist
{
    /// <summary>
    /// 主要的登录页面
    /// </summary>
    internal class MainLoginPage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Button m_btnOpenWeb;
        private WebBrowser m_webBrowser;
        private ComboBox combPlatform;
        private ComboBox combUrl;
        /// <summary>
        /// Holds the cookie string read at the most recent detected login; each new login
        /// overwrites it.
        /// </summary>
        private string m_StrCookies;
        /// <summary>
        /// Stays empty unless set through GetCookiesUrl; while empty, cookies are read for the
        /// scheme-and-host part of the login address, otherwise for this address.
        /// </summary>
        private string m_GetCookiesUrl;
        private ResponseHandlers m_NetProxy;
        private Dictionary<string, ServerInfo> m_PlatformMap;

        /// <summary>
        /// 调用这个函数得到Cookies
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool InternetGetCookieEx(string pchURL, string pchCookieName, StringBuilder pchCookieData, ref uint pcchCookieData, int dwFlags, IntPtr lpReserved);

        public MainLoginPage()
        {
            InitializeComponent();
            m_GetCookiesUrl = String.Empty;
            // Keeps script error dialogs from appearing over the embedded pages.
            m_webBrowser.ScriptErrorsSuppressed = true;
            // Navigating runs before a page loads, so the game-app address can be cancelled there;
            // Navigated runs after each load and catches the other login marker.
            m_webBrowser.NewWindow += new System.ComponentModel.CancelEventHandler(webBrowser_NewWindow);
            m_webBrowser.Navigated += new WebBrowserNavigatedEventHandler(webBrowser_Navigated);
            m_webBrowser.Navigating += new WebBrowserNavigatingEventHandler(m_webBrowser_Navigating);
        }

        private void InitializeComponent()
        {
            this.m_btnOpenWeb = new Button();
            this.m_webBrowser = new WebBrowser();
            this.combPlatform = new ComboBox();
            this.combUrl = new ComboBox();
            this.SuspendLayout();
            // 
            // m_btnOpenWeb
            // 
            this.m_btnOpenWeb.Location = new System.Drawing.Point(718, 3);
            this.m_btnOpenWeb.Name = "m_btnOpenWeb";
            this.m_btnOpenWeb.Size = new System.Drawing.Size(84, 35);
            this.m_btnOpenWeb.TabIndex = 6;
            this.m_btnOpenWeb.Text = "打开";
            this.m_btnOpenWeb.UseVisualStyleBackColor = true;
            this.m_btnOpenWeb.Click += new EventHandler(this.OpenWeb_Click);
            // 
            // m_webBrowser
            // 
            this.m_webBrowser.Location = new System.Drawing.Point(8, 44);
            this.m_webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_webBrowser.Name = "m_webBrowser";
            this.m_webBrowser.Size = new System.Drawing.Size(838, 453);
            this.m_webBrowser.TabIndex = 4;
            // 
            // combPlatform
            // 
            this.combPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combPlatform.FormattingEnabled = true;
            this.combPlatform.Location = new System.Drawing.Point(8, 10);
            this.combPlatform.Name = "combPlatform";
            this.combPlatform.Size = new System.Drawing.Size(150, 21);
            this.combPlatform.TabIndex = 7;
            this.combPlatform.SelectedIndexChanged += new EventHandler(this.combPlatform_SelectedIndexChanged);
            // 
            // combUrl
            // 
            this.combUrl.FormattingEnabled = true;
            this.combUrl.Location = new System.Drawing.Point(174, 11);
            this.combUrl.Name = "combUrl";
            this.combUrl.Size = new System.Drawing.Size(538, 21);
            this.combUrl.TabIndex = 8;
            this.combUrl.SelectedIndexChanged += new EventHandler(this.combUrl_SelectedIndexChanged);
            this.combUrl.KeyDown += new KeyEventHandler(this.m_edtServer_KeyDown);
            // 
            // MainLoginPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.combUrl);
            this.Controls.Add(this.combPlatform);
            this.Controls.Add(this.m_btnOpenWeb);
            this.Controls.Add(this.m_webBrowser);
            this.Name = "MainLoginPage";
            this.Size = new System.Drawing.Size(858, 501);
            this.ResumeLayout(false);
        }

        void m_webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // A navigation to the game-app host is stopped so the page never loads here; the login
            // is started from its address instead.
            if ((e.Url.AbsoluteUri.IndexOf("appYOUR_APP_ID.qqopenapp.com") != -1))
            {
                e.Cancel = true;
                // BeginInvoke queues QQWebLoginGame on the UI thread to run after this handler
                // returns, so the cookie read and hand-off happen outside the navigation event.
                BeginInvoke(new AssistPage.dltStringParamHandler(QQWebLoginGame), e.Url.AbsoluteUri);
               // The trimmed address box text is saved as a custom platform only when it matches
               // no known platform address, and the last-used value is rewritten only when it
               // differs ignoring case.
               string strUrl = combUrl.Text.Trim();
                if(!IsPlatformUrl(strUrl))
                {
                    AccountManager.Inst().AddOtherPlatUrl(strUrl);
                    if(String.Compare(AccountManager.Inst().m_LastOtherPlatUrl, strUrl, true) != 0)
                    {
                        AccountManager.Inst().SetLastOtherPlatUrl(strUrl);
                    }
                }
            }
         }

        private void QQWebLoginGame(string url)
        {
            string strUrl = url as String;
            int index = strUrl.IndexOf("://") + 3;
            int iIndex = strUrl.IndexOf(@"/", index);
            string host = strUrl.Substring(0, iIndex);
            if (String.IsNullOrEmpty(m_GetCookiesUrl))
            {
                m_StrCookies = GetCookies(host);
            }
            else
            {
                m_StrCookies = GetCookies(m_GetCookiesUrl);
            }
            // The cookies go out with the full game address, not just the host.
            m_NetProxy.QQWebLoginGame(m_StrCookies, strUrl);
        }

        #region 接口

        /// <summary>
        /// 标签的名称
        /// </summary>
        public string TabName
        {
            get
            {
                return "登录游戏";
            }
        }

        /// <summary>
        /// 设置得到Cookies的Url
        /// </summary>
        public string GetCookiesUrl
        {
            set
            {
                m_GetCookiesUrl = value;
            }
        }



        /// <summary>
        /// 设置网络模块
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

         public  void GoWeb(string platForm)
        {
            // Empty or unknown platform names leave the page unchanged.
            if(!String.IsNullOrEmpty(platForm) && m_PlatformMap.ContainsKey(platForm))
            {
                // Setting the selection raises combPlatform_SelectedIndexChanged, which already
                // loads the platform address; the branches below then set the address box and load
                // again.
                combPlatform.SelectedItem = platForm;
                // For a name containing 其他平台, the last saved custom address is used in place of
                // the map entry when one exists.
                if (!String.IsNullOrEmpty(AccountManager.Inst().m_LastOtherPlatUrl)
                   && platForm.Contains("其他平台"))
                {
                    combUrl.Text = AccountManager.Inst().m_LastOtherPlatUrl;
                    m_webBrowser.Url = new Uri(combUrl.Text);
                }
                else
                {
                    string strUrl = "http://" + m_PlatformMap[platForm].Addr;
                    combUrl.Text = strUrl;
                    m_webBrowser.Url = new Uri(strUrl);
               }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OpenWeb_Click(object sender, EventArgs e)
        {

            if(String.IsNullOrEmpty(combUrl.Text))
            {
                return;
            }

            // The text must be an absolute address, since new Uri throws otherwise; empty text is
            // skipped above.
            m_webBrowser.Url = new Uri(combUrl.Text);
        }

        #endregion

        #region 模块函数

        /// <summary>
        /// 获取Cookies
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>Cookies字符串</returns>
        private string GetCookies(string url)
        {
            // The first call passes no buffer so that only the required size is written to
            // datasize; the buffer is then allocated at that size and the call repeated to fill
            // it.
            uint datasize = 0;
            string cookies = String.Empty;
            if (InternetGetCookieEx(url, null, null, ref datasize, 0x00002000, IntPtr.Zero))
            {               
                if (datasize < 0)
                {
                    return String.Empty;
                }
                StringBuilder cookieData = new StringBuilder((int)datasize);

                // If either call fails, the empty string set above is returned.
                if (InternetGetCookieEx(url, null, cookieData, ref datasize, 0x00002000, IntPtr.Zero))
                {
                    cookies = cookieData.ToString();
                }
            }

            return cookies;
        }

        #endregion

        /// <summary>
        /// Instead of opening a new window, loads the href of the element the user activated in
        /// this same browser and cancels the popup.
        /// </summary>
        private void webBrowser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //新窗口不弹出
            string s = m_webBrowser.Document.ActiveElement.GetAttribute("href");
            m_webBrowser.Url = new Uri(s);
            e.Cancel = true;
        }

        private void webBrowser_Navigated(object sender,
            WebBrowserNavigatedEventArgs e)
        {
            // A login is taken as complete when the loaded address holds "logincode=" or the
            // game-app host.
            if (e.Url.AbsoluteUri.IndexOf("logincode=") != -1
                || e.Url.AbsoluteUri.IndexOf("appYOUR_APP_ID.qqopenapp.com") != -1)
            {
                int index = e.Url.AbsoluteUri.IndexOf("://") + 3;
                int iIndex = e.Url.AbsoluteUri.IndexOf(@"/", index);
                string host = e.Url.AbsoluteUri.Substring(0, iIndex);
                if (String.IsNullOrEmpty(m_GetCookiesUrl))
                {
                    m_StrCookies = GetCookies(host);
                }
                else
                {
                    m_StrCookies = GetCookies(m_GetCookiesUrl);
                }
                String page = String.Empty;
                // The page text is sent only for the game-app host; for other logins an empty
                // string goes out.
                if (e.Url.AbsoluteUri.IndexOf("appYOUR_APP_ID.qqopenapp.com") != -1)
                {
                    page = m_webBrowser.DocumentText;
                }
                // Sends the cookies, the address from the event, the browser's current address and
                // the page text, in that order.
                m_NetProxy.QQWebLoginGame(m_StrCookies, e.Url.AbsoluteUri, m_webBrowser.Url.AbsoluteUri, page);
                string strUrl = combUrl.Text.Trim();
                if (!IsPlatformUrl(strUrl))
                {
                    AccountManager.Inst().AddOtherPlatUrl(strUrl);
                    if (String.Compare(AccountManager.Inst().m_LastOtherPlatUrl, strUrl, true) != 0)
                    {
                        AccountManager.Inst().SetLastOtherPlatUrl(strUrl);
                    }
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the browser filling the control below the top bar, e.g. a 858×501 client area
            // gives a 850×451 browser.
            m_webBrowser.Width = ClientSize.Width - 8;
            m_webBrowser.Height = ClientSize.Height - 50;

        }

        /// <summary>
        /// 模块销毁
        /// </summary>
        public void Destroy()
        {
            // After this call m_webBrowser is null, so no navigation or event handler may use the
            // page again.
            m_webBrowser.Dispose();
            m_webBrowser = null;
        }

        public void LoadPlatforms(Dictionary<string, ServerInfo> platMap)
        {
            // Keeps the caller's dictionary, not a copy; items are appended without clearing, so a
            // second call lists every name twice.
            m_PlatformMap = platMap;
            foreach (string platName in m_PlatformMap.Keys)
            {
                combPlatform.Items.Add(platName);
            }

            // Saved custom addresses follow the platform names, so the address box offers them for
            // reuse.
            List<string> urlHistory = AccountManager.Inst().m_OtherPlatUrlHistory;
            foreach (string url in urlHistory)
            {
                combUrl.Items.Add(url);
            }
        }

        private void combPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            string platName = combPlatform.SelectedItem as string;
            if (m_PlatformMap.ContainsKey(platName))
            {
                combUrl.Text = "http://" + m_PlatformMap[platName].Addr;
                m_webBrowser.Url = new Uri(combUrl.Text);
            }
        }

        private void m_edtServer_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the address box loads the typed address, like the Open button.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (String.IsNullOrEmpty(combUrl.Text))
                {
                    return;
                }
                m_webBrowser.Url = new Uri(combUrl.Text);
            }
        }

        private bool IsPlatformUrl(string strUrl)
        {
            bool bIsPlatformUrl = false;
            foreach (ServerInfo info in m_PlatformMap.Values)
            {
                if(String.Compare("http://"+info.Addr, strUrl, true) == 0)
                {
                    bIsPlatformUrl = true;
                    break;
                }
            }
            return bIsPlatformUrl;
        }

        private void combUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a saved address from the list loads it at once.
            if(!String.IsNullOrEmpty(combUrl.Text))
            {
                m_webBrowser.Url = new Uri(combUrl.Text);
            }

        }

      
    }
}
