/*
 * The main window Program creates. Its tabs hold the login page with its browser, the Flash page
 * and the assist panel m_AssistPage, which stays disabled until GameClient's membership handling
 * enables it; the menu carries the hub's jobs nothing else starts (membership dialog, card and
 * corps recharge, buying a card, cloud settings, reconnect delay). The constructor creates the
 * GameClient and hands its NETConnect to the login and Flash pages. The game starts when the login
 * page hands the browser's login over to NETConnect, or, without the browser, from the launch
 * address given to InitGame, which makes the same hand-off once the window is shown; NETConnect
 * then calls GameClient.OnInit, which builds the Flash view through InitTabControl. The platforms and
 * the card-shop address come from AppSetting.xml beside the program. Closing saves the window
 * rectangle, runs GameClient.Exit and ends the message loop, since Program's context has no main
 * form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace KingAssist
{
    internal class MainForm : Form
    {
        // 平台列表，来自随程序发布的 AppSetting.xml
        public static Dictionary<string, ServerInfo> s_PlatformMap = AppHelper.LoadPlatformMap();

        private GameClient m_User;
        private System.Windows.Forms.MenuStrip m_Menu;
        private System.Windows.Forms.ToolStripMenuItem menuVip;
        private System.Windows.Forms.ToolStripMenuItem menuLogin;
        private System.Windows.Forms.ToolStripMenuItem menuRecharge;
        private System.Windows.Forms.ToolStripMenuItem menuRechargeCorp;
        private System.Windows.Forms.ToolStripMenuItem menuBuyCard;
        private System.Windows.Forms.ToolStripMenuItem menuSetting;
        private System.Windows.Forms.ToolStripMenuItem menuCloudDownload;
        private System.Windows.Forms.ToolStripMenuItem menuCloudUpload;
        private System.Windows.Forms.ToolStripMenuItem menuReconnect;
        private System.Windows.Forms.ToolStripTextBox txtReconnectSeconds;
        private System.Windows.Forms.TabControl m_MainTab;
        private System.Windows.Forms.TabPage m_TabLogin;
        private System.Windows.Forms.TabPage m_TabFlash;
        private System.Windows.Forms.TabPage m_TabAssist;
        private MainLoginPage m_LoginPage;
        private MainFlashPage m_FlashPage;
        private CloudSettingForm m_CloudDlg;
        /// <summary>
        /// The game launch address InitGame received; the hand-off waits until the window shows.
        /// </summary>
        private string m_GameUrl;

        // 辅助页面
        public AssistPage m_AssistPage;

        public MainForm()
        {
            InitializeComponent();
            // 有保存的窗口位置时，由 Program 恢复
            this.StartPosition = AccountManager.Inst().GetFrameRect().IsEmpty() ? FormStartPosition.WindowsDefaultLocation : FormStartPosition.Manual;

            m_User = new GameClient(this);
            m_LoginPage.NetProxy = m_User.NETConnect;
            m_FlashPage.NetProxy = m_User.NETConnect;
            m_LoginPage.LoadPlatforms(s_PlatformMap);
            // 会员验证通过前辅助功能不可用，只有 GameClient 的会员处理才会开启
            m_AssistPage.Enabled = false;
            txtReconnectSeconds.Text = AccountManager.Inst().ReconnectSeconds.ToString();
        }

        private void InitializeComponent()
        {
            this.m_Menu = new System.Windows.Forms.MenuStrip();
            this.menuVip = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRecharge = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRechargeCorp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBuyCard = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCloudDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCloudUpload = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.txtReconnectSeconds = new System.Windows.Forms.ToolStripTextBox();
            this.m_MainTab = new System.Windows.Forms.TabControl();
            this.m_TabLogin = new System.Windows.Forms.TabPage();
            this.m_TabFlash = new System.Windows.Forms.TabPage();
            this.m_TabAssist = new System.Windows.Forms.TabPage();
            this.m_LoginPage = new MainLoginPage();
            this.m_FlashPage = new MainFlashPage();
            this.m_AssistPage = new AssistPage();
            this.m_Menu.SuspendLayout();
            this.m_MainTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Menu
            // 
            this.m_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuVip, this.menuSetting });
            this.m_Menu.Name = "m_Menu";
            this.m_Menu.TabIndex = 0;
            // 
            // menuVip
            // 
            this.menuVip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuLogin, this.menuRecharge, this.menuRechargeCorp, this.menuBuyCard });
            this.menuVip.Name = "menuVip";
            this.menuVip.Text = "会员(&V)";
            this.menuLogin.Name = "menuLogin";
            this.menuLogin.Text = "用户登录/会员查询(&L)...";
            this.menuLogin.Click += new System.EventHandler(this.menuLogin_Click);
            this.menuRecharge.Name = "menuRecharge";
            this.menuRecharge.Text = "充值卡充值(&R)...";
            this.menuRecharge.Click += new System.EventHandler(this.menuRecharge_Click);
            this.menuRechargeCorp.Name = "menuRechargeCorp";
            this.menuRechargeCorp.Text = "势力VIP充值(&C)...";
            this.menuRechargeCorp.Click += new System.EventHandler(this.menuRechargeCorp_Click);
            this.menuBuyCard.Name = "menuBuyCard";
            this.menuBuyCard.Text = "购买充值卡(&B)";
            this.menuBuyCard.Click += new System.EventHandler(this.menuBuyCard_Click);
            // 
            // menuSetting
            // 
            this.menuSetting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuCloudDownload, this.menuCloudUpload, this.menuReconnect });
            this.menuSetting.Name = "menuSetting";
            this.menuSetting.Text = "设置(&S)";
            this.menuCloudDownload.Name = "menuCloudDownload";
            this.menuCloudDownload.Text = "下载云配置(&D)";
            this.menuCloudDownload.Click += new System.EventHandler(this.menuCloudDownload_Click);
            this.menuCloudUpload.Name = "menuCloudUpload";
            this.menuCloudUpload.Text = "上传云配置(&U)";
            this.menuCloudUpload.Click += new System.EventHandler(this.menuCloudUpload_Click);
            this.menuReconnect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.txtReconnectSeconds });
            this.menuReconnect.Name = "menuReconnect";
            this.menuReconnect.Text = "断线重连等待秒数(回车保存)";
            this.txtReconnectSeconds.Name = "txtReconnectSeconds";
            this.txtReconnectSeconds.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtReconnectSeconds_KeyDown);
            // 
            // m_MainTab
            // 
            this.m_MainTab.Controls.Add(this.m_TabLogin);
            this.m_MainTab.Controls.Add(this.m_TabFlash);
            this.m_MainTab.Controls.Add(this.m_TabAssist);
            this.m_MainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_MainTab.Name = "m_MainTab";
            this.m_MainTab.TabIndex = 1;
            // 
            // pages
            // 
            this.m_LoginPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabLogin.Controls.Add(this.m_LoginPage);
            this.m_TabLogin.Text = this.m_LoginPage.TabName;
            this.m_FlashPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabFlash.Controls.Add(this.m_FlashPage);
            this.m_TabFlash.Text = this.m_FlashPage.TabName;
            this.m_AssistPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_TabAssist.Controls.Add(this.m_AssistPage);
            this.m_TabAssist.Text = this.m_AssistPage.TabName;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(920, 700);
            this.Controls.Add(this.m_MainTab);
            this.Controls.Add(this.m_Menu);
            this.KeyPreview = true;
            this.MainMenuStrip = this.m_Menu;
            this.Name = "MainForm";
            this.Text = "KingAssist";
            this.m_Menu.ResumeLayout(false);
            this.m_Menu.PerformLayout();
            this.m_MainTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // 布阵对话框改变阵型后由辅助页面刷新各页阵型
        public AssistPage BuzhenPage
        {
            get { return m_AssistPage; }
        }

        public AssistPage m_EscortPage
        {
            get { return m_AssistPage; }
        }

        /// <summary>
        /// The world map tab of the assist panel; null until the panel has been shown once, which
        /// InitTabControl does.
        /// </summary>
        public WorldMapPanel WorldMap
        {
            get { return m_AssistPage.AutoTaskPage; }
        }

        // Flash 页面已打开
        public bool IsMainFormReady { get; private set; }

        // Flash 页面被关闭时，自动升级完成后不再重新加载 Flash
        public bool NoFlashMode
        {
            get { return !IsMainFormReady; }
        }

        // 打开购卡网站
        public static void GoTaobaoSite()
        {
            System.Diagnostics.Process.Start(AppHelper.GetSetting("TaobaoSite", string.Empty));
        }

        /// <summary>
        /// Starts the game from a launch address such as http://host/game?logincode=..., without
        /// the browser: the address goes to NETConnect exactly as the login page hands over a
        /// login, once the window is shown.
        /// </summary>
        public void InitGame(string arg)
        {
            m_GameUrl = arg;
            if (Visible)
            {
                StartGame();
            }
        }

        private void StartGame()
        {
            m_User.NETConnect.QQWebLoginGame(string.Empty, m_GameUrl, m_GameUrl, string.Empty);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!string.IsNullOrEmpty(m_GameUrl))
            {
                StartGame();
            }
            else
            {
                ShowLoginDialog();
            }
        }

        /// <summary>
        /// Before the game logs in, OK opens the chosen platform's login page; afterwards the
        /// dialog is locked to the running account, for its membership query and recharge.
        /// </summary>
        private void ShowLoginDialog()
        {
            LoginForm dlg = new LoginForm();
            dlg.SetPlatformMap(s_PlatformMap);
            bool bLoggedIn = !string.IsNullOrEmpty(m_User.PlatName);
            if (bLoggedIn)
            {
                dlg.PresetAccount = new AccountLoginInfo();
                dlg.PresetAccount.platName = m_User.PlatName;
                dlg.PresetAccount.loginName = m_User.GetLoginName();
            }
            if (dlg.ShowDialog(this) == DialogResult.OK && !bLoggedIn)
            {
                m_MainTab.SelectedTab = m_TabLogin;
                m_LoginPage.GoWeb(dlg.Platform);
            }
            dlg.Dispose();
        }

        // 可从任意线程调用
        public void ShowError(string msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new AppHelper.StringHandler(ShowError), msg);
                return;
            }
            MessageBox.Show(this, msg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // 生成FLASH UI，并加载FLASH文件、界面显示
        public void InitTabControl()
        {
            // 辅助页面在第一次显示时建立各子页(包括 WorldMap 世界地图)
            m_MainTab.SelectedTab = m_TabAssist;
            ReloadFlash();
            m_MainTab.SelectedTab = m_TabFlash;
        }

        // 重新加载 Flash
        public void ReloadFlash()
        {
            m_FlashPage.LoadFlash();
            IsMainFormReady = true;
        }

        // 关闭 Flash
        public void CloseFlash()
        {
            m_FlashPage.Destroy();
            IsMainFormReady = false;
        }

        /// <summary>
        /// GameClient.OnIdle, called about once a second from the game link's thread while no push
        /// arrives: refreshes the player information on the assist panel.
        /// </summary>
        public void RefreshUI()
        {
            if (m_AssistPage.IsHandleCreated)
            {
                m_AssistPage.UpdateUserInfo();
            }
        }

        // 游戏数据加载完成、各页已就绪：显示辅助页面
        public void ShowAssistPage()
        {
            m_MainTab.SelectedTab = m_TabAssist;
        }

        private void menuLogin_Click(object sender, EventArgs e)
        {
            ShowLoginDialog();
        }

        private void menuRecharge_Click(object sender, EventArgs e)
        {
            m_User.ShowRechargeDialog();
        }

        private void menuRechargeCorp_Click(object sender, EventArgs e)
        {
            m_User.GotoRechargeCorpDlg();
        }

        private void menuBuyCard_Click(object sender, EventArgs e)
        {
            GoTaobaoSite();
        }

        private void menuCloudDownload_Click(object sender, EventArgs e)
        {
            ShowCloudSettingDlg();
            m_User.ConnectUpdateSetting();
            CheckCloudSettingStarted();
        }

        private void menuCloudUpload_Click(object sender, EventArgs e)
        {
            ShowCloudSettingDlg();
            m_User.ConnectUploadSetting();
            CheckCloudSettingStarted();
        }

        private void ShowCloudSettingDlg()
        {
            if (m_CloudDlg == null || m_CloudDlg.IsDisposed)
            {
                m_CloudDlg = new CloudSettingForm();
                m_CloudDlg.FormClosed += delegate { m_User.CloudSettingUI = null; };
                m_CloudDlg.Show(this);
            }
            m_User.CloudSettingUI = m_CloudDlg;
        }

        // GameClient 在已有同步进行或连接失败时什么也不做
        private void CheckCloudSettingStarted()
        {
            if (!m_User.IsUpdateCloudSetting())
            {
                m_CloudDlg.ShowUpdatingStatus("连接云服务器失败");
            }
        }

        private void txtReconnectSeconds_KeyDown(object sender, KeyEventArgs e)
        {
            int nSec;
            if (e.KeyCode == Keys.Return && int.TryParse(txtReconnectSeconds.Text.Trim(), out nSec) && nSec > 0)
            {
                AccountManager.Inst().SetReconnectSeconds(nSec);
                menuSetting.HideDropDown();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
            {
                return;
            }
            if (m_AssistPage.Enabled && m_AssistPage.HasRunningTask()
                && MessageBox.Show(this, "辅助任务正在运行，确定要退出吗？", this.Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            if (!m_User.PreExit())
            {
                e.Cancel = true;
                return;
            }
            Rectangle rect = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            AccountManager.Inst().SaveFrameRect(rect.Left, rect.Top, rect.Width, rect.Height);
            m_User.Exit();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Program 的 ApplicationContext 没有主窗口，需自行结束消息循环
            Application.ExitThread();
        }
    }
}
