/*
 * Hosts ten sub-page controls, one per tab, and passes each lifecycle call (enter, leave, SetUser,
 * SetActive, LoadFromXml, LoadUISetting, OnExit) to the first ISubPage found on every tab. Init
 * wires in the GameClient and its logger. BeginLoadGameData then moves OnGameDataLoaded onto the
 * UI thread, which hands the client to every page, arms the daily timer and sets m_bInit. Exit
 * only saves settings and notifies pages once m_bInit is set, and it always detaches the log
 * handler and disarms the daily timer. Log text, timer callbacks and formation-dialog events can
 * arrive off the UI thread, so most of them are moved back with BeginInvoke or InvokeIfAlive.
 */
namespace KingAssist
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// The order in which tabs are added in the Load handler sets the order every broadcast loop
    /// visits the pages, including the order pages write into the shared settings document.
    /// </summary>
    internal class AssistPage : UserControl
    {
        private PageManor m_PageManor;
        private PageDailyAffair m_PageDaily;
        private DailyAffairPage m_PageDaily2;
        private WorldMapPanel m_PageWorldMap;
        private LuoyangAffairPage m_PageLuoyang;
        private PageCorp m_PageCorp;
        private PagePersonalWar m_PagePersonalWar;
        private PageJunFu m_PageJunfu;
        private PageTravel m_PageTravel;
        private PageEscort m_PageEscort;
        /// <summary>
        /// Stays false until OnGameDataLoaded finishes and goes false again in Exit. It gates the
        /// daily checkbox handler and the save-on-exit path, so neither touches pages that have no
        /// user yet.
        /// </summary>
        private bool m_bInit;
        private GameClient m_User;
        /// <summary>
        /// Compared against the time of day of the Beijing server clock, not the local clock.
        /// </summary>
        public static TimeSpan DailyRefreshTime = new TimeSpan(5, 0, 0);
        /// <summary>
        /// Its callback runs on a thread-pool thread, not on the UI thread.
        /// </summary>
        protected System.Threading.Timer m_DailyCheckTimer;
        private IContainer components;
        private GroupBox m_grpInfo;
        private Label label1;
        private Label labelIron;
        private Label label8;
        private Label labelExpPercent;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label labelGold;
        private Label labelExp;
        private Label labelCoin;
        private Label labelLevel;
        private Label labelFood;
        private Label labelCredit;
        private Label label12;
        private Label labelRoleName;
        private Label label7;
        private RichTextBox m_rchMessage;
        private TabControl m_MainWorkTab;
        private Label labelCorps;
        private Button btnBuzhen;
        private CheckBox chkLogResChange;
        private Button m_btnOpenCloseFlash;
        private CheckBox chkDailyCheck;
        private GroupBox grpAutoUpgrade;
        private Button btnAutoUpgrade;
        private Label labelUpgradeStatus;
        private Label label3;
        private CheckBox chkNeverUpgrade;
        private Button btnHideAutoUpgrade;

        public AssistPage()
        {
            this.InitializeComponent();
            this.m_bInit = false;
            // Both due time and period are -1 (infinite), so the timer is created disarmed and
            // fires only after CheckDailyAffair calls Change.
            this.m_DailyCheckTimer = new System.Threading.Timer(new TimerCallback(this.DailyCheckTimerCallback), this, -1, -1);
        }

        public string TabName
        {
            get
            {
                return "辅助页面";
            }
        }

        /// <summary>
        /// Null until Init is called.
        /// </summary>
        public GameClient User
        {
            get
            {
                return this.m_User;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the same margin on the left, the right and the bottom of the message box. With
            // the designer size 905x612, a left of 3 and a height of 112, the width is 899 and the
            // top is 612-112-3 = 497.
            this.m_rchMessage.Width = this.ClientSize.Width - this.m_rchMessage.Left * 2;
            this.m_rchMessage.Top = (this.ClientSize.Height - this.m_rchMessage.Height) - this.m_rchMessage.Left;
            // Places the checkbox over the top-right corner of the message box, inset by 7 and 8
            // pixels.
            this.chkLogResChange.Top = this.m_rchMessage.Top + 7;
            this.chkLogResChange.Left = this.m_rchMessage.Right - this.chkLogResChange.Width - 8;
            this.m_MainWorkTab.Width = this.ClientSize.Width - this.m_MainWorkTab.Left * 2;
            // The tab control fills the space from its own top down to the message box, minus one
            // margin.
            this.m_MainWorkTab.Height = (this.m_rchMessage.Top - this.m_MainWorkTab.Top) - this.m_MainWorkTab.Left;
            // The overlay is resized only while shown. OnGameDataLoaded sets its bounds when it
            // first makes it visible.
            if (grpAutoUpgrade.Visible)
            {
                grpAutoUpgrade.Top = m_MainWorkTab.Top;
                grpAutoUpgrade.Left = m_MainWorkTab.Left;
                grpAutoUpgrade.Width = m_MainWorkTab.Width;
                grpAutoUpgrade.Height = m_MainWorkTab.Height;
            }
        }

        /// <summary>
        /// Runs on the Load event, so the page fields stay null until the control is first shown.
        /// UpdateAllZhenxingList and the page accessors depend on them being set.
        /// </summary>
        private void MainWorkPage_Load(object sender, EventArgs e)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            ToolStripMenuItem item = new ToolStripMenuItem("保存信息");
            item.Click += new EventHandler(this.SaveMessage_Click);
            strip.Items.Add(item);
            item = new ToolStripMenuItem("清除信息");
            item.Click += new EventHandler(this.ClearMessage_Click);
            strip.Items.Add(item);
            this.m_rchMessage.ContextMenuStrip = strip;

            // Every tab follows the same pattern: a docked ISubPage, a tab titled with its
            // TabName, and Enter and Leave forwarded through Page_Enter and Page_Leave.
            this.m_PageDaily = new PageDailyAffair();
            this.m_PageDaily.Dock = DockStyle.Fill;
            TabPage page = new TabPage(this.m_PageDaily.TabName);
            page.Controls.Add(this.m_PageDaily);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageDaily2 = new DailyAffairPage();
            this.m_PageDaily2.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageDaily2.TabName);
            page.Controls.Add(this.m_PageDaily2);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageLuoyang = new LuoyangAffairPage();
            this.m_PageLuoyang.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageLuoyang.TabName);
            page.Controls.Add(this.m_PageLuoyang);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageManor = new PageManor();
            this.m_PageManor.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageManor.TabName);
            page.Controls.Add(this.m_PageManor);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageCorp = new PageCorp();
            this.m_PageCorp.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageCorp.TabName);
            page.Controls.Add(this.m_PageCorp);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PagePersonalWar = new PagePersonalWar();
            this.m_PagePersonalWar.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PagePersonalWar.TabName);
            page.Controls.Add(this.m_PagePersonalWar);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageWorldMap = new WorldMapPanel();
            this.m_PageWorldMap.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageWorldMap.TabName);
            page.Controls.Add(this.m_PageWorldMap);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageJunfu = new PageJunFu();
            this.m_PageJunfu.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageJunfu.TabName);
            page.Controls.Add(this.m_PageJunfu);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageTravel = new PageTravel();
            this.m_PageTravel.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageTravel.TabName);
            page.Controls.Add(this.m_PageTravel);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            this.m_PageEscort = new PageEscort();
            this.m_PageEscort.Dock = DockStyle.Fill;
            page = new TabPage(this.m_PageEscort.TabName);
            page.Controls.Add(this.m_PageEscort);
            this.MainTab.TabPages.Add(page);
            page.Enter += new EventHandler(this.Page_Enter);
            page.Leave += new EventHandler(this.Page_Leave);

            // Each tab is shown once so every sub-page runs its Load (which builds its settings
            // list) before OnGameDataLoaded hands it the user.
            foreach (TabPage tp in this.MainTab.TabPages)
            {
                this.MainTab.SelectedTab = tp;
            }
            this.MainTab.SelectedIndex = 0;

            // The tooltip is attached only to the daily checkbox.
            ToolTip tip = new ToolTip();
            tip.IsBalloon = false;
            tip.SetToolTip(this.chkDailyCheck, "每天早上5点自动处理已经勾选的每日事务");
        }

        /// <summary>
        /// Returns the world map panel, or null before Load has run.
        /// </summary>
        public WorldMapPanel AutoTaskPage
        {
            get
            {
                return this.m_PageWorldMap;
            }
        }

        public PagePersonalWar PersonalWarPage
        {
            get
            {
                return this.m_PagePersonalWar;
            }
        }

        public PageJunFu JufuPage
        {
            get
            {
                return this.m_PageJunfu;
            }
        }

        /// <summary>
        /// Nearly every other member dereferences m_User without a null check, so Init must run
        /// before BeginLoadGameData and before the user can click anything. Exit is the one path
        /// that tolerates a null user.
        /// </summary>
        public void Init(GameClient user)
        {
            this.m_User = user;
            this.m_User.m_Logger.AttachUpdateLogEvent(new FrameWork.Logger.UpdateLogEventHandler(this.UpdateLogMessage));
        }

        /// <summary>
        /// Notifies only the first ISubPage child of the tab that lost focus. The break guarantees
        /// one call per tab, even if a tab held several.
        /// </summary>
        private void Page_Leave(object sender, EventArgs e)
        {
            TabPage page = sender as TabPage;
            if (page != null)
            {
                IEnumerator enumerator = page.Controls.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ISubPage current = enumerator.Current as ISubPage;
                    if (current != null)
                    {
                        current.OnPageLeave();
                        break;
                    }
                }
            }
        }

        private void Page_Enter(object sender, EventArgs e)
        {
            TabPage page = sender as TabPage;
            if (page != null)
            {
                IEnumerator enumerator = page.Controls.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ISubPage current = enumerator.Current as ISubPage;
                    if (current != null)
                    {
                        current.OnPageEnter();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored before initialization. OnGameDataLoaded reads the checkbox itself, so a change
        /// made earlier still takes effect.
        /// </summary>
        private void chkDailyCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_bInit)
            {
                this.CheckDailyAffair(this.chkDailyCheck.Checked);
            }
        }

        /// <summary>
        /// Arms the timer for 10 seconds after the next 05:00 server time, with a period of
        /// 86,410,000 ms (24 h plus 10 s). At 03:00 the span is 2 h, so the due time is 7,200,000 +
        /// 10,000 ms. At 06:30 the span is 5 + 24 − 6.5 = 22.5 h. At exactly 05:00 the time is not
        /// greater than the refresh time, so the span is zero and the timer fires in 10 s. The span
        /// never exceeds 24 h, so the int cast cannot overflow.
        /// </summary>
        private void CheckDailyAffair(bool bCheck)
        {
            if (bCheck)
            {
                DateTime dateTime = this.m_User.Player.GetBeijingServerDateTime();
                TimeSpan span = new TimeSpan();
                if (dateTime.TimeOfDay > DailyRefreshTime)
                {
                    span = DailyRefreshTime + new TimeSpan(24, 0, 0) - dateTime.TimeOfDay;
                }
                else
                {
                    span = DailyRefreshTime - dateTime.TimeOfDay;
                }
                int millisecondsDueTime = ((int)span.TotalMilliseconds) + 10000;
                this.m_DailyCheckTimer.Change(millisecondsDueTime, 86410000);
            }
            else if (this.m_DailyCheckTimer != null)
            {
                // Unchecking disarms the timer without disposing it, so checking again re-arms it.
                this.m_DailyCheckTimer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Called on a thread-pool thread. RunDailyAffairs therefore calls each page's SetActive
        /// off the UI thread here.
        /// </summary>
        public void DailyCheckTimerCallback(object state)
        {
            this.m_User.m_Logger.LogTips("开启每日事务");
            this.RunDailyAffairs(true);
        }

        /// <summary>
        /// Calls SetActive with the same flag on the first ISubPage of every tab, whether or not
        /// that tab is selected.
        /// </summary>
        public void RunDailyAffairs(bool bDo)
        {
            IEnumerator enumerator = this.MainTab.TabPages.GetEnumerator();
            while (enumerator.MoveNext())
            {
                TabPage current = (TabPage)enumerator.Current;
                foreach (Control control in current.Controls)
                {
                    ISubPage page = control as ISubPage;
                    if (page != null)
                    {
                        page.SetActive(bDo);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stops at the first tab whose sub-page's CanExit returns true and returns true. It
        /// returns false when no page does, or when there are no tabs.
        /// </summary>
        public bool HasRunningTask()
        {
            bool hr = false;
            foreach (TabPage tp in MainTab.TabPages)
            {
                foreach (Control ctrl in tp.Controls)
                {
                    ISubPage sp = ctrl as ISubPage;
                    if (sp != null)
                    {
                        hr = sp.CanExit();
                        break;
                    }
                }
                if (hr)
                {
                    break;
                }
            }
            return hr;
        }

        /// <summary>
        /// Requests manor information only when the player's building list is empty, before the UI
        /// update is queued.
        /// </summary>
        public void BeginLoadGameData() //登录后加载数据
        {
            if (this.m_User.Player.Buildings.buildingVos.Count == 0)
                this.m_User.manorMessage.getManorInfo();

            // Moves the UI work onto this control's thread. The call is skipped by InvokeIfAlive
            // under conditions decided inside GameClient.
            this.m_User.InvokeIfAlive(this, new RefreshAction(this.OnGameDataLoaded), new object[0]);
        }
        /// <summary>
        /// The order matters: formation and decree settings are loaded before any page receives the
        /// user. The timer is armed before m_bInit is set, so the checkbox handler cannot arm it a
        /// second time during this method.
        /// </summary>
        private void OnGameDataLoaded()
        {
            this.Enabled = true;
            this._UpdateUserInfo();
            this.m_User.LoadBuzhenInfo(
                this.m_User.Player.Formations, "Buzhen");
            this.m_User.LoadDecreeSettings();
            // The JunFu page gets the user first and is skipped in the loop below, so its SetUser
            // runs exactly once.
            this.m_PageJunfu.SetUser(this.m_User);
            IEnumerator enumerator = this.MainTab.TabPages.GetEnumerator();
            while (enumerator.MoveNext())
            {
                TabPage current = (TabPage)enumerator.Current;
                foreach (Control control in current.Controls)
                {
                    ISubPage subPage = control as ISubPage;
                    if ((subPage != null) && (subPage != this.m_PageJunfu))
                    {
                        // A failing SetUser is logged, and the loop moves on to the next tab, so
                        // one broken page does not leave the rest without a user.
                        try
                        {
                            subPage.SetUser(this.m_User);
                            break;
                        }
                        catch (Exception exception)
                        {
                            this.m_User.LogInfo("ert4599502 Error" + exception.Message);
                            break;
                        }
                    }
                }
            }

            if (this.chkDailyCheck.Checked)
            {
                this.CheckDailyAffair(true);
            }
            this.m_bInit = true;
            this.m_User.TopForm.ShowAssistPage();

            this.UpdateOpenFlashBtn();

            // The overlay covers the tab control's exact bounds and is brought in front of it, so
            // the pages stay out of reach while levelling is active.
            if (m_User.IsAutoUpgrading())
            {
                grpAutoUpgrade.Visible = true;
                grpAutoUpgrade.BringToFront();
                grpAutoUpgrade.Top = m_MainWorkTab.Top;
                grpAutoUpgrade.Left = m_MainWorkTab.Left;
                grpAutoUpgrade.Width = m_MainWorkTab.Width;
                grpAutoUpgrade.Height = m_MainWorkTab.Height;
                UpdateAutoUpgradeUI();
            }
        }

        /// <summary>
        /// Does nothing if there is no upgrade action. For Finished, the overlay hides only at
        /// level 30 or above. Below that it offers a restart. Statuses not listed leave the text
        /// unchanged.
        /// </summary>
        public void UpdateAutoUpgradeUI()
        {
            if (m_User.m_ActionUpgrade == null)
                return;
            ActionStatus status = m_User.m_ActionUpgrade.WorkStatus;
            switch (status)
            {
                case ActionStatus.Doing:
                    this.btnAutoUpgrade.Text = "暂停升级";
                    this.labelUpgradeStatus.Text = "正在升级...";
                    break;
                case ActionStatus.Ready:
                    this.btnAutoUpgrade.Text = "开始升级";
                    this.labelUpgradeStatus.Text = "自动升级已暂停";
                    break;
                case ActionStatus.Paused:
                    this.labelUpgradeStatus.Text = "正在暂停...";
                    this.btnAutoUpgrade.Text = "正在暂停";
                    break;
                case ActionStatus.Finished:
                    if (m_User.Player.Resource.LEVEL >= UpgradeAction.TARGET_LEVEL)
                    {
                        grpAutoUpgrade.Visible = false;
                    }
                    else
                    {
                        this.btnAutoUpgrade.Text = "开始升级";
                        this.labelUpgradeStatus.Text = "自动升级已完成";
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the player data directly into labels, so it must run on the UI thread.
        /// UpdateUserInfo is the entry point for other threads.
        /// </summary>
        private void _UpdateUserInfo()
        {
            this.labelRoleName.Text = this.m_User.Player.LoginInfo.nickName;
            this.labelLevel.Text = this.m_User.Player.Resource.LEVEL.ToString();
            this.labelExp.Text = this.GetLabelText(this.m_User.Player.Resource.EXP);

            // EXP is multiplied by 100 as an int and divided as a double, then truncated. EXP
            // 2,500 of 10,000 gives 25%.
            double percent = this.m_User.Player.Resource.EXP * 100 / (double)this.m_User.Player.Resource.LEVEL_UP_EXP;
            this.labelExpPercent.Text = string.Format("{0}%", (int)percent);

            this.labelGold.Text = this.GetLabelText(this.m_User.Player.Resource.GOLD);
            this.labelCoin.Text = this.GetLabelText(this.m_User.Player.Resource.SILVER);
            this.labelFood.Text = this.GetLabelText(this.m_User.Player.Resource.FOOD);
            this.labelCredit.Text = this.GetLabelText(this.m_User.Player.Resource.EXPLOIT);
            this.labelIron.Text = this.GetLabelText(this.m_User.Player.Resource.IRON);
            this.labelCorps.Text = m_User.Player.Resource.CORPS_NAME;
        }

        /// <summary>
        /// Queued asynchronously with BeginInvoke, which needs the control's window handle to
        /// exist.
        /// </summary>
        public void UpdateUserInfo()
        {
            BeginInvoke(new RefreshAction(this._UpdateUserInfo));
        }

        /// <summary>
        /// Values below 100,000 are shown in full. Larger ones are shown in whole units of 10,000,
        /// truncated: 123,456 becomes "12万" and 99,999 stays "99999". Negative values are always
        /// shown in full.
        /// </summary>
        private string GetLabelText(int nValue)
        {
            if (nValue < 100000)
            {
                return nValue.ToString();
            }
            else
            {
                return string.Format("{0}万", nValue / 10000);
            }
        }

        /// <summary>
        /// Writes the plain text, not the RTF, and converts the box's \n line breaks to \r\n.
        /// Closing the writer also closes the stream returned by the dialog.
        /// </summary>
        private void SaveMessage_Click(object sender, EventArgs e)
        {
            Stream stream;
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                stream = dialog.OpenFile();
                if (stream != null)
                {
                    StreamWriter streamWriter = new StreamWriter(stream);
                    streamWriter.Write(this.m_rchMessage.Text.Replace("\n", "\r\n"));
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
        }

        /// <summary>
        /// Asks the logger to clear its log. The box itself is not cleared here.
        /// </summary>
        private void ClearMessage_Click(object sender, EventArgs e)
        {
            this.m_User.m_Logger.ClearLog();
        }

        /// <summary>
        /// Replaces the whole box with the RTF text received, then puts the caret at the end and
        /// scrolls, so the newest line stays visible.
        /// </summary>
        private void LogMessageUpdate(string sText)
        {
            this.m_rchMessage.Rtf = sText;
            this.m_rchMessage.Select(this.m_rchMessage.Text.Length, 0);
            this.m_rchMessage.ScrollToCaret();
        }

        /// <summary>
        /// Handler registered with the logger in Init, which may call it from any thread. It queues
        /// the update onto the UI thread and does nothing once the user has exited.
        /// </summary>
        public void UpdateLogMessage(string sText)
        {
            if (!this.m_User.IsExited)
            {
                BeginInvoke(new dltStringParamHandler(this.LogMessageUpdate), new object[] { sText });
            }
        }

        public TabControl MainTab
        {
            get
            {
                return this.m_MainWorkTab;
            }
        }

        /// <summary>
        /// Settings are saved only after a full load, so the defaults of pages that never received
        /// a user are not written. The file is written only when IsSettingOutdated reports a
        /// change.
        /// </summary>
        public void Exit()
        {
            if (this.m_bInit)
            {

                XmlDocument doc = this.BuildSettingsXml();
                if (doc != null && this.m_User.IsSettingOutdated(doc))
                {
                    if (this.m_User.SaveSetting(doc, true))
                    {
                        this.m_User.LogInfo("配置文件保存成功。");
                    }
                    else
                    {
                        m_User.m_Logger.LogImportant("配置文件保存失败。");
                    }
                }

                // Pages receive OnExit after the settings document has been built from them.
                IEnumerator enumerator = this.MainTab.TabPages.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    TabPage current = (TabPage)enumerator.Current;
                    foreach (Control control in current.Controls)
                    {
                        ISubPage page = control as ISubPage;
                        if (page != null)
                        {
                            page.OnExit();
                            break;
                        }
                    }
                }
            }
            if (this.m_User != null)
            {

                // Runs even when m_bInit is false, so a client that was initialized but never
                // loaded is still detached from the log handler.
                this.m_User.m_Logger.DetachUpdateLogEvent(new FrameWork.Logger.UpdateLogEventHandler(this.UpdateLogMessage));
            }
            // Resetting the flag makes a second Exit skip the save and page notification.
            this.m_bInit = false;
            // OnGameDataLoaded arms the timer again for the next user.
            this.m_DailyCheckTimer.Change(-1, -1);
        }

        /// <summary>
        /// Builds one document with a root element named setting. Each page's LoadFromXml receives
        /// the document in tab order, followed by the auto-upgrade flag, formations and decrees. If
        /// any step throws, the message is logged and null is returned, so no partial document is
        /// saved.
        /// </summary>
        public XmlDocument BuildSettingsXml()
        {
            XmlDocument hr = new XmlDocument();
            try
            {
                XmlElement elem = hr.CreateElement("setting");
                hr.AppendChild(elem);

                #region 遍历每个子页面取保存
                IEnumerator enumerator = this.MainTab.TabPages.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    TabPage current = (TabPage)enumerator.Current;
                    foreach (Control control in current.Controls)
                    {
                        ISubPage page = control as ISubPage;
                        if (page != null)
                        {
                            page.LoadFromXml(hr);
                            break;
                        }

                    }

                }
                #endregion 遍历每个子页面取保存

                // Always writes the flag, as "1" or "0", under AutoUpgrade/DisableUpgrade, so the
                // saved value follows the checkbox even when it is unchecked.
                if (this.chkNeverUpgrade.Checked)
                    m_User.SetSetting(hr,
                        "AutoUpgrade",
                        "DisableUpgrade",
                        "1");
                else
                    m_User.SetSetting(hr,
                        "AutoUpgrade",
                        "DisableUpgrade",
                        "0");

                this.m_User.SaveBuzhenInfo(hr,
                    this.m_User.Player.Formations, "Buzhen");
                this.m_User.SaveDecreeSettings(hr);
            }
            catch (Exception exception)
            {
                this.m_User.LogInfo("BuildSettingsXml: " + exception.Message);
                hr = null;
            }
            return hr;
        }

        /// <summary>
        /// Entry point that can be called from any thread. It moves the reload onto the UI thread
        /// through InvokeIfAlive.
        /// </summary>
        public void UpdateSettingToUI()
        {
            m_User.InvokeIfAlive(this,
                new RefreshAction(this.DoUpdateSettingToUI), new object[0]);
        }

        /// <summary>
        /// Reloads formations and decrees before the pages reread their UI settings. The inner try
        /// lets the remaining pages continue when one fails, while the outer catch covers the two
        /// loads.
        /// </summary>
        private void DoUpdateSettingToUI()
        {
            try
            {
                this.m_User.LoadBuzhenInfo(
                    this.m_User.Player.Formations, "Buzhen");
                this.m_User.LoadDecreeSettings();
                IEnumerator enumerator = this.MainTab.TabPages.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    TabPage current = (TabPage)enumerator.Current;
                    foreach (Control control in current.Controls)
                    {
                        ISubPage page = control as ISubPage;
                        if (page != null)
                        {
                            try
                            {
                                page.LoadUISetting();
                                break;
                            }
                            catch (Exception ex)
                            {
                                this.m_User.LogInfo("DoUpdateSettingToUI Error: " + ex.Message);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_User.LogInfo("Update SettingFile: " + exception.Message);
            }
        }

        /// <summary>
        /// The handler is attached only for the lifetime of the modal dialog and removed once
        /// ShowDialog returns.
        /// </summary>
        private void btnBuzhen_Click(object sender, EventArgs e)
        {
            FormationForm buzhenDlg = new FormationForm(this.m_User, this.m_User.Player.Formations);
            buzhenDlg.ZhenxingListChanged += new GameClient.VoidHandler(this.buzhenDlg_ZhenxingListChanged);
            buzhenDlg.ShowDialog(this);
            buzhenDlg.ZhenxingListChanged -= new GameClient.VoidHandler(this.buzhenDlg_ZhenxingListChanged);
        }

        /// <summary>
        /// May be raised from the dialog's code on any thread, so the list refresh is moved onto
        /// the UI thread.
        /// </summary>
        public void buzhenDlg_ZhenxingListChanged()
        {
            m_User.InvokeIfAlive(this, new RefreshAction(this.UpdateAllZhenxingList), new object[0]);
        }

        /// <summary>
        /// Fires only when the user changes the checkbox. The designer sets its initial checked
        /// state before attaching this handler, so that default is not pushed into m_User.
        /// </summary>
        private void chkLogResChange_CheckedChanged(object sender, EventArgs e)
        {
            this.m_User.LogResChange = this.chkLogResChange.Checked;
        }

        /// <summary>
        /// IsMainFormReady decides the direction: a ready form is closed, otherwise it is opened.
        /// The caption is then refreshed from the new state.
        /// </summary>
        private void btnOpenCloseFlash_Click(object sender, EventArgs e)
        {
            if (this.m_User.IsMainFormReady)
            {
                this.m_User.CloseFlash();
            }
            else
            {
                this.m_User.OpenFlash();
            }
            this.UpdateOpenFlashBtn();
        }

        private void UpdateOpenFlashBtn()
        {
            if (this.m_User.IsMainFormReady)
            {
                this.m_btnOpenCloseFlash.Text = "关闭Flash";
            }
            else
            {
                this.m_btnOpenCloseFlash.Text = "开启Flash";
            }
        }

        /// <summary>
        /// Doing stops the action, and Ready or Finished starts it. Paused is ignored, because a
        /// pause is still in progress. The button text is not changed here.
        /// </summary>
        private void btnAutoUpgrade_Click(object sender, EventArgs e)
        {
            if (m_User.m_ActionUpgrade == null)
                return;
            ActionStatus status = m_User.m_ActionUpgrade.WorkStatus;
            if (status == ActionStatus.Doing)
            {
                m_User.m_ActionUpgrade.Stop();
            }
            else if ((status == ActionStatus.Ready)
                || (status == ActionStatus.Finished))
            {
                m_User.m_ActionUpgrade.Start();
            }
        }

        private void chkNeverUpgrade_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnHideAutoUpgrade_Click(object sender, EventArgs e)
        {
            HideAutoUpgradeUI();
        }

        /// <summary>
        /// Only hides the overlay. The upgrade action keeps running or stays paused as it was.
        /// </summary>
        public void HideAutoUpgradeUI()
        {
            grpAutoUpgrade.Visible = false;
        }

        /// <summary>
        /// Refreshes the formation choices on the six pages that show them. It needs Load to have
        /// created those pages and must run on the UI thread.
        /// </summary>
        private void UpdateAllZhenxingList()
        {
            this.m_PageDaily.RefreshBuzhenList();
            this.m_PageDaily2.RefreshComboItems();
            this.m_PageCorp.RefreshZhenCombos();
            this.m_PagePersonalWar.RefreshTeamCombos();
            this.m_PageTravel.RefreshFormationLists();
            this.m_PageEscort.RefreshJiebiaoFormations();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                this.m_DailyCheckTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes and positions here are starting values only. OnSizeChanged recomputes the message
        /// box, tab control and overlay. grpAutoUpgrade is added to Controls first, which puts it
        /// at the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_grpInfo = new System.Windows.Forms.GroupBox();
            this.labelCorps = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelIron = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelExpPercent = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.labelGold = new System.Windows.Forms.Label();
            this.labelExp = new System.Windows.Forms.Label();
            this.labelCoin = new System.Windows.Forms.Label();
            this.labelLevel = new System.Windows.Forms.Label();
            this.labelFood = new System.Windows.Forms.Label();
            this.labelCredit = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.labelRoleName = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_rchMessage = new System.Windows.Forms.RichTextBox();
            this.m_MainWorkTab = new System.Windows.Forms.TabControl();
            this.btnBuzhen = new System.Windows.Forms.Button();
            this.chkLogResChange = new System.Windows.Forms.CheckBox();
            this.m_btnOpenCloseFlash = new System.Windows.Forms.Button();
            this.chkDailyCheck = new System.Windows.Forms.CheckBox();
            this.grpAutoUpgrade = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkNeverUpgrade = new System.Windows.Forms.CheckBox();
            this.btnHideAutoUpgrade = new System.Windows.Forms.Button();
            this.labelUpgradeStatus = new System.Windows.Forms.Label();
            this.btnAutoUpgrade = new System.Windows.Forms.Button();
            this.m_grpInfo.SuspendLayout();
            this.grpAutoUpgrade.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_grpInfo
            // 
            this.m_grpInfo.Controls.Add(this.labelCorps);
            this.m_grpInfo.Controls.Add(this.label1);
            this.m_grpInfo.Controls.Add(this.labelIron);
            this.m_grpInfo.Controls.Add(this.label8);
            this.m_grpInfo.Controls.Add(this.labelExpPercent);
            this.m_grpInfo.Controls.Add(this.label9);
            this.m_grpInfo.Controls.Add(this.label10);
            this.m_grpInfo.Controls.Add(this.label11);
            this.m_grpInfo.Controls.Add(this.labelGold);
            this.m_grpInfo.Controls.Add(this.labelExp);
            this.m_grpInfo.Controls.Add(this.labelCoin);
            this.m_grpInfo.Controls.Add(this.labelLevel);
            this.m_grpInfo.Controls.Add(this.labelFood);
            this.m_grpInfo.Controls.Add(this.labelCredit);
            this.m_grpInfo.Controls.Add(this.label12);
            this.m_grpInfo.Controls.Add(this.labelRoleName);
            this.m_grpInfo.Controls.Add(this.label7);
            this.m_grpInfo.Location = new System.Drawing.Point(3, 3);
            this.m_grpInfo.Name = "m_grpInfo";
            this.m_grpInfo.Size = new System.Drawing.Size(540, 43);
            this.m_grpInfo.TabIndex = 80;
            this.m_grpInfo.TabStop = false;
            // 
            // labelCorps
            // 
            this.labelCorps.AutoSize = true;
            this.labelCorps.Location = new System.Drawing.Point(5, 27);
            this.labelCorps.Name = "labelCorps";
            this.labelCorps.Size = new System.Drawing.Size(70, 13);
            this.labelCorps.TabIndex = 76;
            this.labelCorps.Text = "                     ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(489, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 74;
            this.label1.Text = "精铁:";
            // 
            // labelIron
            // 
            this.labelIron.AutoSize = true;
            this.labelIron.Location = new System.Drawing.Point(489, 27);
            this.labelIron.Name = "labelIron";
            this.labelIron.Size = new System.Drawing.Size(35, 13);
            this.labelIron.TabIndex = 75;
            this.labelIron.Text = "label7";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(265, 11);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 53;
            this.label8.Text = "黄金:";
            // 
            // labelExpPercent
            // 
            this.labelExpPercent.AutoSize = true;
            this.labelExpPercent.Location = new System.Drawing.Point(207, 27);
            this.labelExpPercent.Name = "labelExpPercent";
            this.labelExpPercent.Size = new System.Drawing.Size(33, 13);
            this.labelExpPercent.TabIndex = 73;
            this.labelExpPercent.Text = "100%";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(316, 11);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(34, 13);
            this.label9.TabIndex = 54;
            this.label9.Text = "银币:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(377, 11);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(34, 13);
            this.label10.TabIndex = 55;
            this.label10.Text = "粮食:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(438, 11);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(34, 13);
            this.label11.TabIndex = 56;
            this.label11.Text = "功勋:";
            // 
            // labelGold
            // 
            this.labelGold.AutoSize = true;
            this.labelGold.Location = new System.Drawing.Point(265, 27);
            this.labelGold.Name = "labelGold";
            this.labelGold.Size = new System.Drawing.Size(35, 13);
            this.labelGold.TabIndex = 59;
            this.labelGold.Text = "label7";
            // 
            // labelExp
            // 
            this.labelExp.AutoSize = true;
            this.labelExp.Location = new System.Drawing.Point(208, 11);
            this.labelExp.Name = "labelExp";
            this.labelExp.Size = new System.Drawing.Size(41, 13);
            this.labelExp.TabIndex = 69;
            this.labelExp.Text = "label16";
            // 
            // labelCoin
            // 
            this.labelCoin.AutoSize = true;
            this.labelCoin.Location = new System.Drawing.Point(316, 27);
            this.labelCoin.Name = "labelCoin";
            this.labelCoin.Size = new System.Drawing.Size(35, 13);
            this.labelCoin.TabIndex = 60;
            this.labelCoin.Text = "label7";
            // 
            // labelLevel
            // 
            this.labelLevel.AutoSize = true;
            this.labelLevel.Location = new System.Drawing.Point(141, 16);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(19, 13);
            this.labelLevel.TabIndex = 68;
            this.labelLevel.Text = "44";
            // 
            // labelFood
            // 
            this.labelFood.AutoSize = true;
            this.labelFood.Location = new System.Drawing.Point(377, 27);
            this.labelFood.Name = "labelFood";
            this.labelFood.Size = new System.Drawing.Size(35, 13);
            this.labelFood.TabIndex = 61;
            this.labelFood.Text = "label7";
            // 
            // labelCredit
            // 
            this.labelCredit.AutoSize = true;
            this.labelCredit.Location = new System.Drawing.Point(438, 27);
            this.labelCredit.Name = "labelCredit";
            this.labelCredit.Size = new System.Drawing.Size(35, 13);
            this.labelCredit.TabIndex = 62;
            this.labelCredit.Text = "label7";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(174, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(34, 13);
            this.label12.TabIndex = 66;
            this.label12.Text = "经验:";
            // 
            // labelRoleName
            // 
            this.labelRoleName.AutoSize = true;
            this.labelRoleName.Location = new System.Drawing.Point(6, 10);
            this.labelRoleName.Name = "labelRoleName";
            this.labelRoleName.Size = new System.Drawing.Size(35, 13);
            this.labelRoleName.TabIndex = 63;
            this.labelRoleName.Text = "label7";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(107, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 65;
            this.label7.Text = "等级:";
            // 
            // m_rchMessage
            // 
            this.m_rchMessage.Location = new System.Drawing.Point(3, 482);
            this.m_rchMessage.Name = "m_rchMessage";
            this.m_rchMessage.ReadOnly = true;
            this.m_rchMessage.Size = new System.Drawing.Size(899, 112);
            this.m_rchMessage.TabIndex = 81;
            this.m_rchMessage.Text = "";
            // 
            // m_MainWorkTab
            // 
            this.m_MainWorkTab.Location = new System.Drawing.Point(3, 52);
            this.m_MainWorkTab.Name = "m_MainWorkTab";
            this.m_MainWorkTab.SelectedIndex = 0;
            this.m_MainWorkTab.Size = new System.Drawing.Size(899, 436);
            this.m_MainWorkTab.TabIndex = 82;
            // 
            // btnBuzhen
            // 
            this.btnBuzhen.Location = new System.Drawing.Point(670, 11);
            this.btnBuzhen.Name = "btnBuzhen";
            this.btnBuzhen.Size = new System.Drawing.Size(75, 29);
            this.btnBuzhen.TabIndex = 83;
            this.btnBuzhen.Text = "布阵";
            this.btnBuzhen.UseVisualStyleBackColor = true;
            this.btnBuzhen.Click += new System.EventHandler(this.btnBuzhen_Click);
            // 
            // chkLogResChange
            // 
            this.chkLogResChange.AutoSize = true;
            this.chkLogResChange.Checked = true;
            this.chkLogResChange.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLogResChange.Location = new System.Drawing.Point(774, 494);
            this.chkLogResChange.Name = "chkLogResChange";
            this.chkLogResChange.Size = new System.Drawing.Size(122, 17);
            this.chkLogResChange.TabIndex = 84;
            this.chkLogResChange.Text = "显示资源变化日志";
            this.chkLogResChange.UseVisualStyleBackColor = true;
            this.chkLogResChange.CheckedChanged += new System.EventHandler(this.chkLogResChange_CheckedChanged);
            // 
            // m_btnOpenCloseFlash
            // 
            this.m_btnOpenCloseFlash.Location = new System.Drawing.Point(751, 11);
            this.m_btnOpenCloseFlash.Name = "m_btnOpenCloseFlash";
            this.m_btnOpenCloseFlash.Size = new System.Drawing.Size(75, 29);
            this.m_btnOpenCloseFlash.TabIndex = 83;
            this.m_btnOpenCloseFlash.Text = "关闭Flash";
            this.m_btnOpenCloseFlash.UseVisualStyleBackColor = true;
            this.m_btnOpenCloseFlash.Click += new System.EventHandler(this.btnOpenCloseFlash_Click);
            // 
            // chkDailyCheck
            // 
            this.chkDailyCheck.AutoSize = true;
            this.chkDailyCheck.Checked = true;
            this.chkDailyCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDailyCheck.Location = new System.Drawing.Point(549, 13);
            this.chkDailyCheck.Name = "chkDailyCheck";
            this.chkDailyCheck.Size = new System.Drawing.Size(116, 17);
            this.chkDailyCheck.TabIndex = 85;
            this.chkDailyCheck.Text = "每天5点自动挂机";
            this.chkDailyCheck.UseVisualStyleBackColor = true;
            this.chkDailyCheck.CheckedChanged += new System.EventHandler(this.chkDailyCheck_CheckedChanged);
            // 
            // grpAutoUpgrade
            // 
            this.grpAutoUpgrade.Controls.Add(this.label3);
            this.grpAutoUpgrade.Controls.Add(this.chkNeverUpgrade);
            this.grpAutoUpgrade.Controls.Add(this.btnHideAutoUpgrade);
            this.grpAutoUpgrade.Controls.Add(this.labelUpgradeStatus);
            this.grpAutoUpgrade.Controls.Add(this.btnAutoUpgrade);
            this.grpAutoUpgrade.Location = new System.Drawing.Point(3, 46);
            this.grpAutoUpgrade.Name = "grpAutoUpgrade";
            this.grpAutoUpgrade.Size = new System.Drawing.Size(883, 410);
            this.grpAutoUpgrade.TabIndex = 86;
            this.grpAutoUpgrade.TabStop = false;
            this.grpAutoUpgrade.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(347, 230);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(319, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "（勾选后该游戏帐号下次启动时将不再自动升级，请谨慎）";
            // 
            // chkNeverUpgrade
            // 
            this.chkNeverUpgrade.AutoSize = true;
            this.chkNeverUpgrade.Location = new System.Drawing.Point(228, 229);
            this.chkNeverUpgrade.Name = "chkNeverUpgrade";
            this.chkNeverUpgrade.Size = new System.Drawing.Size(122, 17);
            this.chkNeverUpgrade.TabIndex = 3;
            this.chkNeverUpgrade.Text = "以后不再自动升级";
            this.chkNeverUpgrade.UseVisualStyleBackColor = true;
            this.chkNeverUpgrade.CheckedChanged += new System.EventHandler(this.chkNeverUpgrade_CheckedChanged);
            // 
            // btnHideAutoUpgrade
            // 
            this.btnHideAutoUpgrade.Location = new System.Drawing.Point(771, 19);
            this.btnHideAutoUpgrade.Name = "btnHideAutoUpgrade";
            this.btnHideAutoUpgrade.Size = new System.Drawing.Size(75, 26);
            this.btnHideAutoUpgrade.TabIndex = 2;
            this.btnHideAutoUpgrade.Text = "隐藏";
            this.btnHideAutoUpgrade.UseVisualStyleBackColor = true;
            this.btnHideAutoUpgrade.Click += new System.EventHandler(this.btnHideAutoUpgrade_Click);
            // 
            // labelUpgradeStatus
            // 
            this.labelUpgradeStatus.AutoSize = true;
            this.labelUpgradeStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelUpgradeStatus.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelUpgradeStatus.Location = new System.Drawing.Point(265, 171);
            this.labelUpgradeStatus.Name = "labelUpgradeStatus";
            this.labelUpgradeStatus.Size = new System.Drawing.Size(101, 24);
            this.labelUpgradeStatus.TabIndex = 1;
            this.labelUpgradeStatus.Text = "正在升级...";
            // 
            // btnAutoUpgrade
            // 
            this.btnAutoUpgrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAutoUpgrade.Location = new System.Drawing.Point(268, 90);
            this.btnAutoUpgrade.Name = "btnAutoUpgrade";
            this.btnAutoUpgrade.Size = new System.Drawing.Size(131, 62);
            this.btnAutoUpgrade.TabIndex = 0;
            this.btnAutoUpgrade.Text = "暂停升级";
            this.btnAutoUpgrade.UseVisualStyleBackColor = true;
            this.btnAutoUpgrade.Click += new System.EventHandler(this.btnAutoUpgrade_Click);
            // 
            // AssistPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAutoUpgrade);
            this.Controls.Add(this.m_MainWorkTab);
            this.Controls.Add(this.chkDailyCheck);
            this.Controls.Add(this.chkLogResChange);
            this.Controls.Add(this.m_btnOpenCloseFlash);
            this.Controls.Add(this.btnBuzhen);
            this.Controls.Add(this.m_rchMessage);
            this.Controls.Add(this.m_grpInfo);
            this.Name = "AssistPage";
            this.Size = new System.Drawing.Size(905, 612);
            this.Load += new System.EventHandler(this.MainWorkPage_Load);
            this.m_grpInfo.ResumeLayout(false);
            this.m_grpInfo.PerformLayout();
            this.grpAutoUpgrade.ResumeLayout(false);
            this.grpAutoUpgrade.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Parameterless callback used to move UI updates onto the control's thread through
        /// BeginInvoke and InvokeIfAlive.
        /// </summary>
        public delegate void RefreshAction();

        /// <summary>
        /// Carries one RTF string to LogMessageUpdate through BeginInvoke.
        /// </summary>
        public delegate void dltStringParamHandler(string str);
    }
}
