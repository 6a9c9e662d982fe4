/*
 * Connects a settings page to a game client. PageCorp_Load groups the formation combo boxes into
 * three ordered lists (expedition, defence, attack) and collects every persisted control into one
 * list. SetUser must then run once to create the NorthMarchTask and NationWarAction workers,
 * subscribe to the client's city and troop events, and load saved values into those controls.
 * Combo and checkbox handlers push each choice into the workers, and many of them then ask
 * NationWarAction to try sending troops. Client events and the once-a-second countdown timer
 * arrive off the UI thread and are marshalled back through InvokeIfAlive. Recall buttons run their
 * network calls on new threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using KingAssist.Game;
using System.Drawing;
using KingAssist.Config;

namespace KingAssist
{
    internal class PageCorp : UserControl, ISubPage
    {
        /// <summary>
        /// Assigned once, in the first SetUser call. Nearly every method dereferences it, so those
        /// methods need SetUser to have run first.
        /// </summary>
        private GameClient m_user;
        private bool bBussing = true;
        /// <summary>
        /// Controls whose values are loaded and saved under TabName. PageCorp_Load builds the list
        /// and OnExit empties it.
        /// </summary>
        private List<Control> m_SettingControls;
        /// <summary>
        /// Guards the one-time wiring in SetUser, so later calls neither subscribe to client events
        /// twice nor replace the workers.
        /// </summary>
        private bool m_bInited = false;
        /// <summary>
        /// A combo's position in each of these lists is the slot index its handler writes, in
        /// Settings, RightSlots or LeftSlots. Position 0 has no "不上阵" entry, so its item indexes
        /// are shifted by one compared with the other combos.
        /// </summary>
        private List<ComboBox> m_NorthMatchZhenCombs = new List<ComboBox>();
        private List<ComboBox> m_NationWarAttZhenCombs = new List<ComboBox>();
        private List<ComboBox> m_NationWarDefZhenCombs = new List<ComboBox>();

        private ToolTip m_TipsCtrl;
        /// <summary>
        /// Created stopped. It ticks every 1000 ms only while lsvCorpState has rows, and its
        /// callback runs on a thread-pool thread.
        /// </summary>
        private System.Threading.Timer m_RefreshTimer;
        private NorthMarchTask m_WorkNorthMarch;
        private NationWarAction m_WorkNationWar;
        /// <summary>
        /// Filled by the first GetAllCorpList call and reused after that.
        /// </summary>
        private System.Collections.Generic.List<string> m_AllCorpList;

        private IContainer components = null;
        private GroupBox groupBox2;
        private CheckBox chkDefMyCorpFromNPC;
        private CheckBox chkDefFromOtherCorp;
        private CheckBox chkDefOtherCorpFromNPC;
        private GroupBox groupBox3;
        private CheckBox chkAttachWithCorp;
        private GroupBox groupBox5;
        private Label label6;
        private Label labelNorthMarchLimit;
        private Label label5;
        private Label label4;
        private ComboBox combNorthMarch2;
        private ComboBox combNorthMarch1;
        private CheckBox chkAutoJoinXiongnu;
        private ListView lsvCorpState;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label label2;
        private Label label1;
        private Label label3;
        private ComboBox comboBox6;
        private ComboBox comboBox5;
        private CheckBox chkSendTroopToCorp;
        private Label label7;
        private Label label8;
        private ComboBox comboBox10;
        private ComboBox comboBox9;
        private Label label9;
        private Label label10;
        private ComboBox comboBox4;
        private ComboBox comboBox3;
        private Label label11;
        private Label label12;
        private ComboBox comboBox8;
        private ComboBox comboBox7;
        private Label label13;
        private Label label14;
        private ComboBox comboBox12;
        private ComboBox comboBox11;
        private ListView lstMyTroops;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private Button btnRightSetting;
        private Button btnLeftSetting;
        private ColumnHeader columnHeader6;
        private CheckBox chkAutoNationWar;
        private Button btnRetreatTroop;
        private Button btnRetreatAllRightTroop;
        private Button btnRetreatAllLeftTroops;
        private Label label15;
        private Label labelRightCorpList;
        private Label labelRightCityList;
        private Label label16;
        private Label labelLeftCorpList;
        private Label labelLeftCityList;
        private Label label17;
        private Label label18;
        private CheckBox chkTimeFirst;
        private Label label19;
        private ComboBox combWarBuffSec;
        private Label label20;

        public PageCorp()
        {
            InitializeComponent();
            // Both due time and period are Infinite, so RefreshCorpState never fires until a later
            // Change call starts the timer.
            m_RefreshTimer = new System.Threading.Timer(new TimerCallback(RefreshCorpState), this, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// The order of the Add calls fixes each combo's slot index. m_SettingControls must exist
        /// before SetUser's first call, because LoadUISetting passes it to LoadControlSettings.
        /// </summary>
        private void PageCorp_Load(object sender, EventArgs e)
        {
            m_NorthMatchZhenCombs.Add(combNorthMarch1);
            m_NorthMatchZhenCombs.Add(combNorthMarch2);
            m_NorthMatchZhenCombs.Add(comboBox3);
            m_NorthMatchZhenCombs.Add(comboBox4);

            m_NationWarDefZhenCombs.Add(comboBox5);
            m_NationWarDefZhenCombs.Add(comboBox6);
            m_NationWarDefZhenCombs.Add(comboBox7);
            m_NationWarDefZhenCombs.Add(comboBox8);

            m_NationWarAttZhenCombs.Add(comboBox9);
            m_NationWarAttZhenCombs.Add(comboBox10);
            m_NationWarAttZhenCombs.Add(comboBox11);
            m_NationWarAttZhenCombs.Add(comboBox12);

            m_SettingControls = new List<Control>();
            m_SettingControls.Add(chkAutoJoinXiongnu);
            m_SettingControls.AddRange(m_NorthMatchZhenCombs.ToArray());
            m_SettingControls.AddRange(m_NationWarDefZhenCombs.ToArray());
            m_SettingControls.AddRange(m_NationWarAttZhenCombs.ToArray());
            m_SettingControls.Add(chkDefMyCorpFromNPC);
            m_SettingControls.Add(chkDefOtherCorpFromNPC);
            m_SettingControls.Add(chkDefFromOtherCorp);
            m_SettingControls.Add(chkAttachWithCorp);
            m_SettingControls.Add(chkSendTroopToCorp);
            m_SettingControls.Add(chkAutoNationWar);
            m_SettingControls.Add(labelLeftCityList);
            m_SettingControls.Add(labelLeftCorpList);
            m_SettingControls.Add(labelRightCityList);
            m_SettingControls.Add(labelRightCorpList);
            m_SettingControls.Add(chkTimeFirst);
            m_SettingControls.Add(combWarBuffSec);

            bBussing = true;

            m_TipsCtrl = new ToolTip();
            m_TipsCtrl.IsBalloon = false;
            // Setting the index raises combWarBuffSec_SelectedIndexChanged. That handler returns
            // early if SetUser has not yet created m_WorkNationWar.
            combWarBuffSec.SelectedIndex = 0;
            m_TipsCtrl.SetToolTip(chkTimeFirst, "遇到战事开始时间比当前队伍所在城早20分钟以上的，会召回队伍并派遣到这个城市");
        }

        #region ISubPage 成员

        /// <summary>
        /// Used as the key for both loading and saving control settings. Changing this string would
        /// separate the page from values saved under the old key.
        /// </summary>
        public string TabName
        {
            get
            {
                return "势力城战";
            }
        }

        /// <summary>
        /// Only the first call uses _user. The steps run in a fixed order: the workers are created
        /// first, because LoadUISetting writes into m_WorkNationWar directly, and restoring control
        /// values raises handlers that write into both workers. Every call, including later ones,
        /// refreshes the expedition label.
        /// </summary>
        public void SetUser(GameClient _user)
        {
            bBussing = true;

            if (!m_bInited)
            {
                m_user = _user;
                m_WorkNorthMarch = new NorthMarchTask(m_user);
                m_WorkNationWar = new NationWarAction(m_user);

                // These events are raised by the client. Both handlers reach controls only through
                // InvokeIfAlive.
                m_user.CitySituationUpdated += new GameClient.IntHandler(m_user_CitySituationUpdated);
                m_user.MyTroopsUpdated += new GameClient.VoidHandler(m_user_MyTroopsUpdated);

                UpdateCorpStateListView();

                m_bInited = true;

                LoadUISetting();

                UpdateMyTroopsListView();
            }

            UpdateNorthMarchWeatherInfo();

            bBussing = false;
        }

        /// <summary>
        /// RefreshZhenCombos runs first so the combos already hold their formation items when saved
        /// selections are restored; an index past the item count could not be restored. Each
        /// whitelist label is then parsed back into its list. For example, the label text "A,B"
        /// becomes ["A","B"], and a blank label clears the list.
        /// </summary>
        public void LoadUISetting()
        {
            RefreshZhenCombos();
            m_user.LoadControlSettings(TabName, m_SettingControls);
            
            // The designer fills these labels with runs of spaces. Without Trim, IsNullOrEmpty
            // would be false and a whitespace entry would be added to the whitelist.
            string str = labelRightCityList.Text.Trim();
            m_WorkNationWar.RightCityWhiteList.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(',');
                m_WorkNationWar.RightCityWhiteList.AddRange(strs);
            }

            str = labelRightCorpList.Text.Trim();
            m_WorkNationWar.RightCorpWhiteList.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(',');
                m_WorkNationWar.RightCorpWhiteList.AddRange(strs);
            }

            str = labelLeftCityList.Text.Trim();
            m_WorkNationWar.LeftCityWhiteList.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(',');
                m_WorkNationWar.LeftCityWhiteList.AddRange(strs);
            }

            str = labelLeftCorpList.Text.Trim();
            m_WorkNationWar.LeftCorpWhiteList.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                string[] strs = str.Split(',');
                m_WorkNationWar.LeftCorpWhiteList.AddRange(strs);
            }
        }

        public void LoadFromXml(System.Xml.XmlDocument xmlDoc)
        {
            m_user.SaveControlSettings(xmlDoc, TabName, m_SettingControls);
        }

        /// <summary>
        /// A newly built delegate with the same target and method compares equal to the subscribed
        /// one, so these removals detach the original handlers.
        /// </summary>
        public void OnExit()
        {
            m_user.CitySituationUpdated -= new GameClient.IntHandler(m_user_CitySituationUpdated);
            m_user.MyTroopsUpdated -= new GameClient.VoidHandler(m_user_MyTroopsUpdated);
            m_SettingControls.Clear();
        }

        /// <summary>
        /// The countdown timer restarts only when there are battles to show. With an empty list it
        /// stays stopped until UpdateCorpStateListView finds rows.
        /// </summary>
        public void OnPageEnter()
        {
            if (lsvCorpState.Items.Count > 0)
            {
                m_RefreshTimer.Change(0, 1000);
            }
        }

        public void OnPageLeave()
        {
            // Stops the ticks while the page is hidden, so no UI updates are queued for it.
            m_RefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Only checked boxes are forwarded, each passing true. An unchecked box leaves the worker
        /// as the CheckedChanged handler last set it.
        /// </summary>
        public void SetActive(bool bDo)
        {
            if (chkAutoNationWar.Checked)
            {
                m_WorkNationWar.SetAutoWar(chkAutoNationWar.Checked);
            }
            if (chkAutoJoinXiongnu.Checked)
            {
                m_WorkNorthMarch.SetAutoJoin(chkAutoJoinXiongnu.Checked);
            }
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool CanExit()
        {
            return false;
        }
        #endregion

        public void RefreshZhenCombos()
        {
            RefreshZhenCombos(m_NorthMatchZhenCombs);
            RefreshZhenCombos(m_NationWarDefZhenCombs);
            RefreshZhenCombos(m_NationWarAttZhenCombs);
        }

        /// <summary>
        /// Rebuilds each combo's fixed entries and then appends the formations. The first combo
        /// gets "自动匹配" at index 0. Every other combo gets "不上阵" at 0 and "自动匹配" at 1. Each box's
        /// old index is restored if it still fits, otherwise it falls back to 0. For example, index
        /// 5 with only two formations left (4 items) falls back to 0.
        /// </summary>
        private void RefreshZhenCombos(List<ComboBox> lstCombs)
        {
            List<int> oldSel = new List<int>();
            for (int i = 0; i < lstCombs.Count; i++)
            {
                oldSel.Add(lstCombs[i].SelectedIndex);
                lstCombs[i].Items.Clear();
                if (i != 0)
                {
                    lstCombs[i].Items.Add("不上阵");
                }
                lstCombs[i].Items.Add("自动匹配");
            }
            // Locks the dictionary itself, so the enumeration does not overlap with other code
            // that changes it under the same lock.
            lock (m_user.Player.Formations.ZhengxingListDict)
            {
                foreach (Formation z in m_user.Player.Formations.ZhengxingListDict.Values)
                {
                    foreach (ComboBox comb in lstCombs)
                    {
                        // The same Formation instance is added to every combo in the list, and the
                        // handlers later store that instance as FightZhenxing.
                        comb.Items.Add(z);
                    }
                }
            }
            for (int i = 0; i < lstCombs.Count; i++)
            {
                // Assigning an index that differs from the current one (-1 after Clear) raises the
                // slot handler. The worker's slot setting is therefore rewritten from the restored
                // choice.
                if (oldSel[i] >= 0 && oldSel[i] < lstCombs[i].Items.Count)
                {
                    lstCombs[i].SelectedIndex = oldSel[i];
                }
                else
                {
                    lstCombs[i].SelectedIndex = 0;
                }
            }
        }

        public void UpdateNorthMarchWeatherInfo()
        {
            // Looks up the expedition config by the current buff. A null config leaves the label
            // text as it was.
            MarchProgressResponseVo marchprogress = m_user.reserveMessage.marchProgress();
            NorthMarchWeatherConfig config = m_user.Config.getNorthMarchWeatherConfigs(marchprogress.buff);
            if (config != null)
            {
                labelNorthMarchLimit.Text = "兵种限制：" + config.description;
            }
        }

        /// <summary>
        /// Runs on the client's thread. cityId 129 takes its own path: it retries the expedition
        /// join and rebuilds the battle list without reading any city situation.
        /// </summary>
        void m_user_CitySituationUpdated(int cityId)
        {
            if (cityId == 129)
            {
                m_WorkNorthMarch.RetryJoinNorthMarch();
                m_user.InvokeIfAlive(this, new AssistPage.RefreshAction(UpdateCorpStateListView), new object[0]);
                return;
            }

            CityInfo cityInfo = m_user.Player.Map.GetCityInfoByID(cityId);
            // Any other city triggers work only when its situation names attacking corps. The page
            // then requests a troop send and rebuilds the list on the UI thread.
            if (cityInfo != null && cityInfo.citySituationVo != null)
            {
                if (!string.IsNullOrEmpty(cityInfo.citySituationVo.attCorps))
                {
                    m_WorkNationWar.TrySendNationWarTroops(500);
                    m_user.InvokeIfAlive(this, new AssistPage.RefreshAction(UpdateCorpStateListView), new object[0]);
                }
            }
        }

        void m_user_MyTroopsUpdated()
        {
            // The troop list is rebuilt on the UI thread because the event arrives from the
            // client.
            m_user.InvokeIfAlive(this, new AssistPage.RefreshAction(UpdateMyTroopsListView), new object[0]);
        }

        private void chkAutoJoinXiongnu_CheckedChanged(object sender, EventArgs e)
        {
            m_WorkNorthMarch.SetAutoJoin(chkAutoJoinXiongnu.Checked);
        }

        /// <summary>
        /// Shared by all four expedition combos. The loop finds the sender's position, which is the
        /// slot index. JoinOption becomes 0 for "不上阵", 1 for "自动匹配" and 2 for a chosen formation.
        /// For example, the third combo (i=2) at index 3 holds a Formation, so slot 2 gets
        /// JoinOption 2 with that formation.
        /// </summary>
        private void combNorthMarch1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comb = sender as ComboBox;
            for (int i = 0; i < m_NorthMatchZhenCombs.Count; i++)
            {
                if (comb == m_NorthMatchZhenCombs[i])
                {
                    if (i == 0)
                    {
                        if (comb.SelectedIndex == 0) //自动匹配
                        {
                            m_WorkNorthMarch.Settings[i].JoinOption = 1;
                            m_WorkNorthMarch.Settings[i].FightZhenxing = null;
                        }
                        else
                        {
                            // An index of -1, seen while items are rebuilt, has no Formation as
                            // its SelectedItem. In that case the slot keeps its previous setting.
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNorthMarch.Settings[i].JoinOption = 2;
                                m_WorkNorthMarch.Settings[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    else
                    {
                        if (comb.SelectedIndex == 0) //不上阵
                        {
                            m_WorkNorthMarch.Settings[i].JoinOption = 0;
                            m_WorkNorthMarch.Settings[i].FightZhenxing = null;
                        }
                        else if (comb.SelectedIndex == 1) //自动匹配
                        {
                            m_WorkNorthMarch.Settings[i].JoinOption = 1;
                            m_WorkNorthMarch.Settings[i].FightZhenxing = null;
                        }
                        else
                        {
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNorthMarch.Settings[i].JoinOption = 2;
                                m_WorkNorthMarch.Settings[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    UpdateZhenxingTips(sender as ComboBox);
                    break;
                }
            }
        }

        /// <summary>
        /// A chosen formation gets its tip text from GetTipsText. Any other choice sets an empty
        /// tip, which clears the tooltip.
        /// </summary>
        private void UpdateZhenxingTips(ComboBox comb)
        {
            Formation z = comb.SelectedItem as Formation;
            if (z != null)
            {
                m_TipsCtrl.SetToolTip(comb, z.GetTipsText(m_user));
            }
            else
            {
                m_TipsCtrl.SetToolTip(comb, string.Empty);
            }
        }

        /// <summary>
        /// The timer callback runs on a thread-pool thread, so the list update is marshalled to the
        /// UI thread. If no client has been set yet, the tick does nothing.
        /// </summary>
        protected void RefreshCorpState(object state)
        {
            if (m_user == null) return;
            m_user.InvokeIfAlive(this, new AssistPage.RefreshAction(UpdateCorpStateLeftSeconds), new object[0]);
        }

        /// <summary>
        /// Lists each city whose situation exists, is not "IDLE" and reports HaveCorpWar. Each
        /// row's Tag keeps its CitySituationVo so the timer can recompute the countdown without
        /// querying again. At the end the timer is started or stopped to match whether any rows
        /// exist. Exceptions are logged with the method name as a prefix.
        /// </summary>
        private void UpdateCorpStateListView()
        {
            if (m_user == null)
                return;
            try
            {
                lsvCorpState.Items.Clear();


                foreach (CityInfo cityInfo in m_user.Player.Map.m_CityDict.Values)
                {
                    CitySituationVo csi = cityInfo.citySituationVo;
                    if (csi != null && csi.st != "IDLE" && csi.HaveCorpWar())
                    {
                        ListViewItem lstItem = new ListViewItem();
                        lstItem.Tag = csi;
                        // Seconds until the battle starts, from the server clock. A value of zero
                        // or less means the battle has started.
                        int countdown = csi.startT - m_user.Player.GetServerSecondTime();
                        DateTime dt = m_user.Player.GetBeijingServerDateTime().AddSeconds(countdown);
                        // Only the time of day is kept for the "{1:c}" text. For example, a server
                        // time of 13:50:00 plus 900 seconds shows 14:05:00, and the date is
                        // dropped.
                        TimeSpan t = new TimeSpan(dt.Hour, dt.Minute, dt.Second);
                        // The two message formats differ only in the word inserted when attFlag is
                        // set. A null owner is shown as empty.
                        if (string.IsNullOrEmpty(csi.attFlag))
                        {
                            lstItem.SubItems[0].Text = string.Format("<{0}>将于{1:c}攻打<{2}>的<{3}>", csi.attCorps, t, csi.owner == null ? "" : csi.owner, cityInfo.name);
                        }
                        else
                        {
                            lstItem.SubItems[0].Text = string.Format("<{0}>势力将于{1:c}攻打<{2}>的<{3}>", csi.attCorps, t, csi.owner == null ? "" : csi.owner, cityInfo.name);
                        }
                        if (countdown > 0)
                        {
                            // For example, 900 seconds is shown as "00:15:00".
                            TimeSpan ts = new TimeSpan(0, 0, countdown);
                            lstItem.SubItems.Add(ts.ToString());
                        }
                        else
                        {
                            lstItem.SubItems.Add("正在交战中");
                        }
                        lsvCorpState.Items.Add(lstItem);
                    }
                }

                if (lsvCorpState.Items.Count > 0)
                {
                    m_RefreshTimer.Change(0, 1000);
                }
                else
                {
                    m_RefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
            catch (Exception exp)
            {
                m_user.LogInfo("UpdateCorpStateListView" + exp.Message);
            }
        }

        /// <summary>
        /// Recomputes only the second column from each row's stored Tag. Rows are never added or
        /// removed here, so new battles appear only after UpdateCorpStateListView runs. For
        /// example, startT 1000 with a server time of 940 shows "00:01:00".
        /// </summary>
        private void UpdateCorpStateLeftSeconds()
        {
            try
            {
                if (lsvCorpState.Items.Count == 0)
                {
                    return;
                }
                
                // Suppresses repainting while every row is updated, so the list redraws once per
                // tick.
                lsvCorpState.BeginUpdate();
                foreach (ListViewItem item in lsvCorpState.Items)
                {
                    CitySituationVo csi = item.Tag as CitySituationVo;
                    int countdown = csi.startT - m_user.Player.GetServerSecondTime();
                    if (countdown > 0)
                    {
                        TimeSpan ts = new TimeSpan(0, 0, countdown);
                        item.SubItems[1].Text = ts.ToString();
                    }
                    else
                    {
                        item.SubItems[1].Text = "正在交战中";
                    }
                }
                lsvCorpState.EndUpdate();
            }
            catch (Exception exp)
            {
                m_user.LogInfo("UpdateCorpStateLeftSeconds" + exp.Message);
                // The timer is stopped so a failing update is logged once instead of every second.
                m_RefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void chkAutoNationWar_CheckedChanged(object sender, EventArgs e)
        {
            m_WorkNationWar.SetAutoWar(chkAutoNationWar.Checked);
        }

        /// <summary>
        /// Shared by the three defence checkboxes and chkAttachWithCorp. The checkbox's Name is the
        /// key into LeftChecks and then RightChecks, so renaming a control breaks the lookup. A
        /// name found in neither dictionary sets no flag. Only checking a box, not unchecking it,
        /// asks for an immediate troop send.
        /// </summary>
        private void chkDefMyCorpFromNPC_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
            {
                if (m_WorkNationWar.LeftChecks.ContainsKey(chk.Name))
                {
                    m_WorkNationWar.LeftChecks[chk.Name].ShouldCheck = chk.Checked;
                }
                else if (m_WorkNationWar.RightChecks.ContainsKey(chk.Name))
                {
                    m_WorkNationWar.RightChecks[chk.Name].ShouldCheck = chk.Checked;
                }
                if (chk.Checked)
                {
                    m_WorkNationWar.TrySendNationWarTroops(500);
                }
            }
        }


        private void chkSendTroopToCorp_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box also requests an immediate troop send. Unchecking it only updates
            // the flag.
            m_WorkNationWar.chkSendTroopToCorp = chkSendTroopToCorp.Checked;
            if (chkSendTroopToCorp.Checked)
            {
                m_WorkNationWar.TrySendNationWarTroops(500);
            }
        }

        /// <summary>
        /// Rebuilds the list under a lock on the myTroops collection. "LEFT" troops are marked "攻",
        /// and every other side is marked "守". A city id that is not found is shown as "大营".
        /// </summary>
        private void UpdateMyTroopsListView()
        {
            if (m_user == null)
                return;
            try
            {
                lstMyTroops.Items.Clear();
                lock (m_user.Player.m_NationWarInfo.myTroops)
                {
                    foreach (MyTroopsInfoVo troop in m_user.Player.m_NationWarInfo.myTroops)
                    {
                        ListViewItem item = new ListViewItem();
                        item.Tag = troop;
                        if (troop.sd == "LEFT")
                        {
                            item.SubItems[0].Text = "攻";
                        }
                        else
                        {
                            item.SubItems[0].Text = "守";
                        }
                        CityInfo cityInfo = m_user.Player.Map.GetCityInfoByID(troop.city);
                        if (cityInfo!=null)
                        {
                            item.SubItems.Add(cityInfo.name);
                        }
                        else
                        {
                            item.SubItems.Add("大营");
                        }
                        
                        string heroList = troop.GetHeroList();
                        item.SubItems.Add(heroList);
                        lstMyTroops.Items.Add(item);
                    }

                    if (lstMyTroops.Items.Count > 0)
                    {
                        // Selecting the first row raises ItemSelectionChanged, which moves the
                        // recall button next to that row.
                        lstMyTroops.Items[0].Selected = true;
                    }
                }
            }
            catch (Exception exp)
            {
                m_user.LogInfo("UpdateMyTroopsListView" + exp.Message);
            }
        }

        /// <summary>
        /// Acts only when exactly one row is selected and the user confirms. The recall runs on a
        /// new thread so the network call does not block the UI, and the button is hidden straight
        /// away.
        /// </summary>
        private void btnRetreatTroop_Click(object sender, EventArgs e)
        {
            if (lstMyTroops.SelectedIndices.Count != 1)
            {
                return;
            }

            if (MessageBox.Show("你确定要召回这支队伍吗？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            int selIndx = lstMyTroops.SelectedIndices[0];
            ListViewItem item = lstMyTroops.Items[selIndx];
            MyTroopsInfoVo t = item.Tag as MyTroopsInfoVo;
            if (t != null)
            {
                Thread th = new Thread(new ParameterizedThreadStart(RetreatTroop));
                th.Start(t);
                btnRetreatTroop.Visible = false;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by btnRetreatTroop_Click.
        /// </summary>
        private void RetreatTroop(object objTroop)
        {
            MyTroopsInfoVo t = objTroop as MyTroopsInfoVo;
            m_user.RetreatTroop(t);
        }

        /// <summary>
        /// The button is hidden first, so a deselection or an out-of-range index leaves it hidden.
        /// It is then placed in the fourth column of the selected row. For example, Left 24 plus
        /// row X 0 plus column widths 28, 60 and 166, plus 2, gives 280.
        /// </summary>
        private void lstMyTroops_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = e.Item;
            btnRetreatTroop.Visible = false;
            if (item == null || !e.IsSelected)
            {
                return;
            }
            if (e.ItemIndex < 0 || e.ItemIndex >= lstMyTroops.Items.Count)
            {
                return;
            }

            int iItem = lstMyTroops.Items.IndexOf(item);

            Rectangle rect = item.Bounds; 

            btnRetreatTroop.Left = lstMyTroops.Left + rect.X + lstMyTroops.Columns[0].Width + lstMyTroops.Columns[1].Width + lstMyTroops.Columns[2].Width + 2;
            btnRetreatTroop.Top = lstMyTroops.Top + rect.Y;
            btnRetreatTroop.Visible = true;

        }

        /// <summary>
        /// If GetTroopsCount returns zero or less for "RIGHT", the method returns without prompting.
        /// Otherwise, after confirmation, all "RIGHT" troops are recalled on a new thread.
        /// </summary>
        private void btnRetreatAllRightTroop_Click(object sender, EventArgs e)
        {
            if (m_user.Player.m_NationWarInfo.GetTroopsCount("RIGHT")<=0)
            {
                return;
            }
            
            if (MessageBox.Show("你确定要召回所有的防守队伍吗？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            Thread th = new Thread(new ParameterizedThreadStart(RetreatTroops));
            th.Start("RIGHT");
            btnRetreatTroop.Visible = false;
            
        }

        /// <summary>
        /// The same flow as the defence button, using the "LEFT" side.
        /// </summary>
        private void btnRetreatAllLeftTroops_Click(object sender, EventArgs e)
        {
            if (m_user.Player.m_NationWarInfo.GetTroopsCount("LEFT") <= 0)
            {
                return;
            }

            if (MessageBox.Show("你确定要召回所有的进攻队伍吗？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            Thread th = new Thread(new ParameterizedThreadStart(RetreatTroops));
            th.Start("LEFT");
            btnRetreatTroop.Visible = false;
        }
        
        /// <summary>
        /// Runs on a worker thread. The troops returned by GetHasTroopCity for the side are recalled one
        /// after another, each call finishing before the next starts.
        /// </summary>
        private void RetreatTroops(object objSide)
        {
            string se = objSide as string;
            List<MyTroopsInfoVo> troops = m_user.Player.m_NationWarInfo.GetHasTroopCity(se);
            foreach (MyTroopsInfoVo t in troops)
            {
                m_user.RetreatTroop(t);
            }
        }
      
        //防守设置页面：“高级设置”
        private void btnRightSetting_Click(object sender, EventArgs e)
        {
            // The dialog is seeded with the current defence whitelists. On OK both lists are
            // replaced and joined into the labels; for example, ["A","B"] becomes "A,B". Because
            // those labels are in m_SettingControls, the lists are saved, and LoadUISetting splits
            // them back on commas. Cancel changes nothing.
            NationWarSettingDlg dlg = new NationWarSettingDlg(m_user, GetAllCorpList());
            
            dlg.UpdateSetting(m_WorkNationWar.RightCityWhiteList, m_WorkNationWar.RightCorpWhiteList);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_WorkNationWar.RightCityWhiteList = dlg.GetCheckedCities();
                m_WorkNationWar.RightCorpWhiteList = dlg.GetCheckedCorps();
                labelRightCityList.Text = string.Join(",", m_WorkNationWar.RightCityWhiteList.ToArray());
                labelRightCorpList.Text = string.Join(",", m_WorkNationWar.RightCorpWhiteList.ToArray());
            }
        }

        private void btnLeftSetting_Click(object sender, EventArgs e)
        {
            // Mirrors the defence dialog for the attack whitelists and their labels.
            NationWarSettingDlg dlg = new NationWarSettingDlg(m_user, GetAllCorpList());
            
            dlg.UpdateSetting(m_WorkNationWar.LeftCityWhiteList, m_WorkNationWar.LeftCorpWhiteList);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_WorkNationWar.LeftCityWhiteList = dlg.GetCheckedCities();
                m_WorkNationWar.LeftCorpWhiteList = dlg.GetCheckedCorps();
                labelLeftCityList.Text = string.Join(",", m_WorkNationWar.LeftCityWhiteList.ToArray());
                labelLeftCorpList.Text = string.Join(",", m_WorkNationWar.LeftCorpWhiteList.ToArray());
            }
        }

        private List<string> GetAllCorpList()
        {
            // The first call builds the cache from one getAllCorps query. If that query returns no
            // items, an empty list is cached, and later calls never query again.
            if (m_AllCorpList == null)
            {
                m_AllCorpList = new List<string>();
                CorpsQueryResponseVo result = m_user.corpsJoinMessage.getAllCorps(50, string.Empty, 0);
                if (result.items != null)
                {
                    foreach (object item in result.items)
                    {
                        CorpsQueryItemVo c = item as CorpsQueryItemVo;
                        m_AllCorpList.Add(c.name);
                    }
                }
            }
            return m_AllCorpList;
        }

        /// <summary>
        /// Shared by the four defence combos. It writes RightSlots with the same JoinOption rules
        /// as the expedition handler, where slot 0 has no "不上阵" entry.
        /// </summary>
        private void comboBox5_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comb = sender as ComboBox;
            for (int i = 0; i < m_NationWarDefZhenCombs.Count; i++)
            {
                if (comb == m_NationWarDefZhenCombs[i])
                {
                    if (i == 0)
                    {
                        if (comb.SelectedIndex == 0) //自动匹配
                        {
                            m_WorkNationWar.RightSlots[i].JoinOption = 1;
                            m_WorkNationWar.RightSlots[i].FightZhenxing = null;
                        }
                        else
                        {
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNationWar.RightSlots[i].JoinOption = 2;
                                m_WorkNationWar.RightSlots[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    else
                    {
                        if (comb.SelectedIndex == 0) //不上阵
                        {
                            m_WorkNationWar.RightSlots[i].JoinOption = 0;
                            m_WorkNationWar.RightSlots[i].FightZhenxing = null;
                        }
                        else if (comb.SelectedIndex == 1) //自动匹配
                        {
                            m_WorkNationWar.RightSlots[i].JoinOption = 1;
                            m_WorkNationWar.RightSlots[i].FightZhenxing = null;
                        }
                        else
                        {
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNationWar.RightSlots[i].JoinOption = 2;
                                m_WorkNationWar.RightSlots[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    UpdateZhenxingTips(sender as ComboBox);
                    break;
                }
            }
        }

        /// <summary>
        /// Shared by the four attack combos. It writes LeftSlots with the same JoinOption rules as
        /// the expedition handler.
        /// </summary>
        private void comboBox9_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comb = sender as ComboBox;
            for (int i = 0; i < m_NationWarAttZhenCombs.Count; i++)
            {
                if (comb == m_NationWarAttZhenCombs[i])
                {
                    if (i == 0)
                    {
                        if (comb.SelectedIndex == 0) //自动匹配
                        {
                            m_WorkNationWar.LeftSlots[i].JoinOption = 1;
                            m_WorkNationWar.LeftSlots[i].FightZhenxing = null;
                        }
                        else
                        {
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNationWar.LeftSlots[i].JoinOption = 2;
                                m_WorkNationWar.LeftSlots[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    else
                    {
                        if (comb.SelectedIndex == 0) //不上阵
                        {
                            m_WorkNationWar.LeftSlots[i].JoinOption = 0;
                            m_WorkNationWar.LeftSlots[i].FightZhenxing = null;
                        }
                        else if (comb.SelectedIndex == 1) //自动匹配
                        {
                            m_WorkNationWar.LeftSlots[i].JoinOption = 1;
                            m_WorkNationWar.LeftSlots[i].FightZhenxing = null;
                        }
                        else
                        {
                            if (comb.SelectedItem is Formation)
                            {
                                m_WorkNationWar.LeftSlots[i].JoinOption = 2;
                                m_WorkNationWar.LeftSlots[i].FightZhenxing = comb.SelectedItem as Formation;
                            }
                        }
                    }
                    UpdateZhenxingTips(sender as ComboBox);
                    break;
                }
            }
        }

        private void chkTimeFirst_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box also requests an immediate troop send. Unchecking it only updates
            // the flag.
            m_WorkNationWar.TimeFirst = chkTimeFirst.Checked;
            if (chkTimeFirst.Checked)
            {
                m_WorkNationWar.TrySendNationWarTroops(500);
            }
        }

        private void combWarBuffSec_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns early when the handler fires before SetUser has created the worker, for
            // example from PageCorp_Load.
            if (m_WorkNationWar == null)
            {
                return;
            }
            // Index 0 is 600 seconds and index 1 is 1800. Any other index, including -1, falls to
            // 3600, which matches the items "10分钟", "半小时" and "1小时".
            if (combWarBuffSec.SelectedIndex == 0)
            {
                m_WorkNationWar.CorpWarBuffSecond = 10 * 60;
            }
            else if (combWarBuffSec.SelectedIndex == 1)
            {
                m_WorkNationWar.CorpWarBuffSecond = 30 * 60;
            }
            else
            {
                m_WorkNationWar.CorpWarBuffSecond = 60 * 60;
            }
        }

        /// <summary>
        /// Disposes components when disposing. The base call then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Lays out the page and wires the shared handlers: four expedition combos, four defence
        /// combos, four attack combos, and four checkboxes on chkDefMyCorpFromNPC_CheckedChanged.
        /// Default Checked values are set before their CheckedChanged handlers are attached, so
        /// these defaults raise no handlers during construction.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new GroupBox();
            this.labelRightCorpList = new Label();
            this.labelRightCityList = new Label();
            this.label16 = new Label();
            this.label15 = new Label();
            this.btnRetreatAllRightTroop = new Button();
            this.btnRightSetting = new Button();
            this.label11 = new Label();
            this.label12 = new Label();
            this.comboBox8 = new ComboBox();
            this.comboBox7 = new ComboBox();
            this.label1 = new Label();
            this.label3 = new Label();
            this.comboBox6 = new ComboBox();
            this.comboBox5 = new ComboBox();
            this.chkDefFromOtherCorp = new CheckBox();
            this.chkDefOtherCorpFromNPC = new CheckBox();
            this.chkDefMyCorpFromNPC = new CheckBox();
            this.groupBox3 = new GroupBox();
            this.labelLeftCorpList = new Label();
            this.labelLeftCityList = new Label();
            this.label17 = new Label();
            this.label18 = new Label();
            this.btnRetreatAllLeftTroops = new Button();
            this.btnLeftSetting = new Button();
            this.label13 = new Label();
            this.label14 = new Label();
            this.comboBox12 = new ComboBox();
            this.comboBox11 = new ComboBox();
            this.chkSendTroopToCorp = new CheckBox();
            this.label7 = new Label();
            this.label8 = new Label();
            this.comboBox10 = new ComboBox();
            this.comboBox9 = new ComboBox();
            this.chkAttachWithCorp = new CheckBox();
            this.groupBox5 = new GroupBox();
            this.label9 = new Label();
            this.label10 = new Label();
            this.comboBox4 = new ComboBox();
            this.comboBox3 = new ComboBox();
            this.label6 = new Label();
            this.labelNorthMarchLimit = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.combNorthMarch2 = new ComboBox();
            this.combNorthMarch1 = new ComboBox();
            this.chkAutoJoinXiongnu = new CheckBox();
            this.lsvCorpState = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.label2 = new Label();
            this.lstMyTroops = new ListView();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this.columnHeader6 = new ColumnHeader();
            this.chkAutoNationWar = new CheckBox();
            this.btnRetreatTroop = new Button();
            this.chkTimeFirst = new CheckBox();
            this.label19 = new Label();
            this.combWarBuffSec = new ComboBox();
            this.label20 = new Label();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelRightCorpList);
            this.groupBox2.Controls.Add(this.labelRightCityList);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.btnRetreatAllRightTroop);
            this.groupBox2.Controls.Add(this.btnRightSetting);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.comboBox8);
            this.groupBox2.Controls.Add(this.comboBox7);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.comboBox6);
            this.groupBox2.Controls.Add(this.comboBox5);
            this.groupBox2.Controls.Add(this.chkDefFromOtherCorp);
            this.groupBox2.Controls.Add(this.chkDefOtherCorpFromNPC);
            this.groupBox2.Controls.Add(this.chkDefMyCorpFromNPC);
            this.groupBox2.Location = new Point(22, 26);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(362, 178);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "防守设置";
            // 
            // labelRightCorpList
            // 
            this.labelRightCorpList.AutoSize = true;
            this.labelRightCorpList.ForeColor = SystemColors.Highlight;
            this.labelRightCorpList.Location = new Point(194, 160);
            this.labelRightCorpList.Name = "labelRightCorpList";
            this.labelRightCorpList.Size = new Size(88, 13);
            this.labelRightCorpList.TabIndex = 18;
            this.labelRightCorpList.Text = "                           ";
            // 
            // labelRightCityList
            // 
            this.labelRightCityList.AutoSize = true;
            this.labelRightCityList.ForeColor = SystemColors.Highlight;
            this.labelRightCityList.Location = new Point(194, 142);
            this.labelRightCityList.Name = "labelRightCityList";
            this.labelRightCityList.Size = new Size(88, 13);
            this.labelRightCityList.TabIndex = 18;
            this.labelRightCityList.Text = "                           ";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ForeColor = SystemColors.Highlight;
            this.label16.Location = new Point(95, 160);
            this.label16.Name = "label16";
            this.label16.Size = new Size(103, 13);
            this.label16.TabIndex = 17;
            this.label16.Text = "以下势力不防守：";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = SystemColors.Highlight;
            this.label15.Location = new Point(95, 142);
            this.label15.Name = "label15";
            this.label15.Size = new Size(103, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "以下城市不防守：";
            // 
            // btnRetreatAllRightTroop
            // 
            this.btnRetreatAllRightTroop.Location = new Point(237, 87);
            this.btnRetreatAllRightTroop.Name = "btnRetreatAllRightTroop";
            this.btnRetreatAllRightTroop.Size = new Size(91, 33);
            this.btnRetreatAllRightTroop.TabIndex = 15;
            this.btnRetreatAllRightTroop.Text = "召回防守队伍";
            this.btnRetreatAllRightTroop.UseVisualStyleBackColor = true;
            this.btnRetreatAllRightTroop.Click += new EventHandler(this.btnRetreatAllRightTroop_Click);
            // 
            // btnRightSetting
            // 
            this.btnRightSetting.Location = new Point(14, 142);
            this.btnRightSetting.Name = "btnRightSetting";
            this.btnRightSetting.Size = new Size(75, 29);
            this.btnRightSetting.TabIndex = 14;
            this.btnRightSetting.Text = "高级设置";
            this.btnRightSetting.UseVisualStyleBackColor = true;
            this.btnRightSetting.Click += new EventHandler(this.btnRightSetting_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(183, 50);
            this.label11.Name = "label11";
            this.label11.Size = new Size(55, 13);
            this.label11.TabIndex = 13;
            this.label11.Text = "第四队：";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(11, 49);
            this.label12.Name = "label12";
            this.label12.Size = new Size(55, 13);
            this.label12.TabIndex = 12;
            this.label12.Text = "第三队：";
            // 
            // comboBox8
            // 
            this.comboBox8.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox8.FormattingEnabled = true;
            this.comboBox8.Location = new Point(238, 46);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new Size(92, 21);
            this.comboBox8.TabIndex = 11;
            this.comboBox8.SelectedIndexChanged += new EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // comboBox7
            // 
            this.comboBox7.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox7.FormattingEnabled = true;
            this.comboBox7.Location = new Point(67, 46);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new Size(92, 21);
            this.comboBox7.TabIndex = 10;
            this.comboBox7.SelectedIndexChanged += new EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(183, 24);
            this.label1.Name = "label1";
            this.label1.Size = new Size(55, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "第二队：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 24);
            this.label3.Name = "label3";
            this.label3.Size = new Size(55, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "第一队：";
            // 
            // comboBox6
            // 
            this.comboBox6.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.Location = new Point(238, 20);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new Size(92, 21);
            this.comboBox6.TabIndex = 5;
            this.comboBox6.SelectedIndexChanged += new EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // comboBox5
            // 
            this.comboBox5.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox5.FormattingEnabled = true;
            this.comboBox5.Location = new Point(67, 20);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new Size(92, 21);
            this.comboBox5.TabIndex = 4;
            this.comboBox5.SelectedIndexChanged += new EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // chkDefFromOtherCorp
            // 
            this.chkDefFromOtherCorp.AutoSize = true;
            this.chkDefFromOtherCorp.Location = new Point(14, 119);
            this.chkDefFromOtherCorp.Name = "chkDefFromOtherCorp";
            this.chkDefFromOtherCorp.Size = new Size(194, 17);
            this.chkDefFromOtherCorp.TabIndex = 2;
            this.chkDefFromOtherCorp.Text = "自动防守其他势力攻击自己城市";
            this.chkDefFromOtherCorp.UseVisualStyleBackColor = true;
            this.chkDefFromOtherCorp.CheckedChanged += new EventHandler(this.chkDefMyCorpFromNPC_CheckedChanged);
            // 
            // chkDefOtherCorpFromNPC
            // 
            this.chkDefOtherCorpFromNPC.AutoSize = true;
            this.chkDefOtherCorpFromNPC.Location = new Point(14, 96);
            this.chkDefOtherCorpFromNPC.Name = "chkDefOtherCorpFromNPC";
            this.chkDefOtherCorpFromNPC.Size = new Size(192, 17);
            this.chkDefOtherCorpFromNPC.TabIndex = 1;
            this.chkDefOtherCorpFromNPC.Text = "自动防守NPC攻击其他势力城市";
            this.chkDefOtherCorpFromNPC.UseVisualStyleBackColor = true;
            this.chkDefOtherCorpFromNPC.CheckedChanged += new EventHandler(this.chkDefMyCorpFromNPC_CheckedChanged);
            // 
            // chkDefMyCorpFromNPC
            // 
            this.chkDefMyCorpFromNPC.AutoSize = true;
            this.chkDefMyCorpFromNPC.Checked = true;
            this.chkDefMyCorpFromNPC.CheckState = CheckState.Checked;
            this.chkDefMyCorpFromNPC.Location = new Point(14, 73);
            this.chkDefMyCorpFromNPC.Name = "chkDefMyCorpFromNPC";
            this.chkDefMyCorpFromNPC.Size = new Size(192, 17);
            this.chkDefMyCorpFromNPC.TabIndex = 0;
            this.chkDefMyCorpFromNPC.Text = "自动防守NPC攻击自己势力城市";
            this.chkDefMyCorpFromNPC.UseVisualStyleBackColor = true;
            this.chkDefMyCorpFromNPC.CheckedChanged += new EventHandler(this.chkDefMyCorpFromNPC_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.labelLeftCorpList);
            this.groupBox3.Controls.Add(this.labelLeftCityList);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.btnRetreatAllLeftTroops);
            this.groupBox3.Controls.Add(this.btnLeftSetting);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.comboBox12);
            this.groupBox3.Controls.Add(this.comboBox11);
            this.groupBox3.Controls.Add(this.chkSendTroopToCorp);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.comboBox10);
            this.groupBox3.Controls.Add(this.comboBox9);
            this.groupBox3.Controls.Add(this.chkAttachWithCorp);
            this.groupBox3.Location = new Point(22, 212);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(362, 164);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "进攻设置";
            // 
            // labelLeftCorpList
            // 
            this.labelLeftCorpList.AutoSize = true;
            this.labelLeftCorpList.ForeColor = SystemColors.Highlight;
            this.labelLeftCorpList.Location = new Point(194, 144);
            this.labelLeftCorpList.Name = "labelLeftCorpList";
            this.labelLeftCorpList.Size = new Size(88, 13);
            this.labelLeftCorpList.TabIndex = 21;
            this.labelLeftCorpList.Text = "                           ";
            // 
            // labelLeftCityList
            // 
            this.labelLeftCityList.AutoSize = true;
            this.labelLeftCityList.ForeColor = SystemColors.Highlight;
            this.labelLeftCityList.Location = new Point(194, 126);
            this.labelLeftCityList.Name = "labelLeftCityList";
            this.labelLeftCityList.Size = new Size(88, 13);
            this.labelLeftCityList.TabIndex = 20;
            this.labelLeftCityList.Text = "                           ";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.ForeColor = SystemColors.Highlight;
            this.label17.Location = new Point(95, 144);
            this.label17.Name = "label17";
            this.label17.Size = new Size(103, 13);
            this.label17.TabIndex = 19;
            this.label17.Text = "以下势力不进攻：";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.ForeColor = SystemColors.Highlight;
            this.label18.Location = new Point(95, 126);
            this.label18.Name = "label18";
            this.label18.Size = new Size(103, 13);
            this.label18.TabIndex = 18;
            this.label18.Text = "以下城市不进攻：";
            // 
            // btnRetreatAllLeftTroops
            // 
            this.btnRetreatAllLeftTroops.Location = new Point(237, 86);
            this.btnRetreatAllLeftTroops.Name = "btnRetreatAllLeftTroops";
            this.btnRetreatAllLeftTroops.Size = new Size(91, 33);
            this.btnRetreatAllLeftTroops.TabIndex = 16;
            this.btnRetreatAllLeftTroops.Text = "召回进攻队伍";
            this.btnRetreatAllLeftTroops.UseVisualStyleBackColor = true;
            this.btnRetreatAllLeftTroops.Click += new EventHandler(this.btnRetreatAllLeftTroops_Click);
            // 
            // btnLeftSetting
            // 
            this.btnLeftSetting.Location = new Point(14, 125);
            this.btnLeftSetting.Name = "btnLeftSetting";
            this.btnLeftSetting.Size = new Size(75, 29);
            this.btnLeftSetting.TabIndex = 15;
            this.btnLeftSetting.Text = "高级设置";
            this.btnLeftSetting.UseVisualStyleBackColor = true;
            this.btnLeftSetting.Click += new EventHandler(this.btnLeftSetting_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(182, 51);
            this.label13.Name = "label13";
            this.label13.Size = new Size(55, 13);
            this.label13.TabIndex = 13;
            this.label13.Text = "第四队：";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(11, 51);
            this.label14.Name = "label14";
            this.label14.Size = new Size(55, 13);
            this.label14.TabIndex = 12;
            this.label14.Text = "第三队：";
            // 
            // comboBox12
            // 
            this.comboBox12.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox12.FormattingEnabled = true;
            this.comboBox12.Location = new Point(237, 47);
            this.comboBox12.Name = "comboBox12";
            this.comboBox12.Size = new Size(92, 21);
            this.comboBox12.TabIndex = 11;
            this.comboBox12.SelectedIndexChanged += new EventHandler(this.comboBox9_SelectedIndexChanged);
            // 
            // comboBox11
            // 
            this.comboBox11.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox11.FormattingEnabled = true;
            this.comboBox11.Location = new Point(66, 47);
            this.comboBox11.Name = "comboBox11";
            this.comboBox11.Size = new Size(92, 21);
            this.comboBox11.TabIndex = 10;
            this.comboBox11.SelectedIndexChanged += new EventHandler(this.comboBox9_SelectedIndexChanged);
            // 
            // chkSendTroopToCorp
            // 
            this.chkSendTroopToCorp.AutoSize = true;
            this.chkSendTroopToCorp.Checked = true;
            this.chkSendTroopToCorp.CheckState = CheckState.Checked;
            this.chkSendTroopToCorp.Location = new Point(15, 102);
            this.chkSendTroopToCorp.Name = "chkSendTroopToCorp";
            this.chkSendTroopToCorp.Size = new Size(134, 17);
            this.chkSendTroopToCorp.TabIndex = 8;
            this.chkSendTroopToCorp.Text = "自动派遣到势力大营";
            this.chkSendTroopToCorp.UseVisualStyleBackColor = true;
            this.chkSendTroopToCorp.CheckedChanged += new EventHandler(this.chkSendTroopToCorp_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(183, 23);
            this.label7.Name = "label7";
            this.label7.Size = new Size(55, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "第二队：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(12, 23);
            this.label8.Name = "label8";
            this.label8.Size = new Size(55, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "第一队：";
            // 
            // comboBox10
            // 
            this.comboBox10.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox10.FormattingEnabled = true;
            this.comboBox10.Location = new Point(238, 19);
            this.comboBox10.Name = "comboBox10";
            this.comboBox10.Size = new Size(92, 21);
            this.comboBox10.TabIndex = 5;
            this.comboBox10.SelectedIndexChanged += new EventHandler(this.comboBox9_SelectedIndexChanged);
            // 
            // comboBox9
            // 
            this.comboBox9.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox9.FormattingEnabled = true;
            this.comboBox9.Location = new Point(67, 19);
            this.comboBox9.Name = "comboBox9";
            this.comboBox9.Size = new Size(92, 21);
            this.comboBox9.TabIndex = 4;
            this.comboBox9.SelectedIndexChanged += new EventHandler(this.comboBox9_SelectedIndexChanged);
            // 
            // chkAttachWithCorp
            // 
            this.chkAttachWithCorp.AutoSize = true;
            this.chkAttachWithCorp.Location = new Point(15, 79);
            this.chkAttachWithCorp.Name = "chkAttachWithCorp";
            this.chkAttachWithCorp.Size = new Size(146, 17);
            this.chkAttachWithCorp.TabIndex = 0;
            this.chkAttachWithCorp.Text = "自动跟随势力宣战进攻";
            this.chkAttachWithCorp.UseVisualStyleBackColor = true;
            this.chkAttachWithCorp.CheckedChanged += new EventHandler(this.chkDefMyCorpFromNPC_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.comboBox4);
            this.groupBox5.Controls.Add(this.comboBox3);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.labelNorthMarchLimit);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.label4);
            this.groupBox5.Controls.Add(this.combNorthMarch2);
            this.groupBox5.Controls.Add(this.combNorthMarch1);
            this.groupBox5.Location = new Point(404, 327);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(338, 131);
            this.groupBox5.TabIndex = 122;
            this.groupBox5.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(178, 49);
            this.label9.Name = "label9";
            this.label9.Size = new Size(55, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "第四队：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(7, 49);
            this.label10.Name = "label10";
            this.label10.Size = new Size(55, 13);
            this.label10.TabIndex = 8;
            this.label10.Text = "第三队：";
            // 
            // comboBox4
            // 
            this.comboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Location = new Point(233, 45);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new Size(92, 21);
            this.comboBox4.TabIndex = 7;
            this.comboBox4.SelectedIndexChanged += new EventHandler(this.combNorthMarch1_SelectedIndexChanged);
            // 
            // comboBox3
            // 
            this.comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Location = new Point(62, 45);
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.Size = new Size(92, 21);
            this.comboBox3.TabIndex = 6;
            this.comboBox3.SelectedIndexChanged += new EventHandler(this.combNorthMarch1_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(7, 105);
            this.label6.Name = "label6";
            this.label6.Size = new Size(223, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "提示：不能上阵或重复的英雄将自动替换";
            this.label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelNorthMarchLimit
            // 
            this.labelNorthMarchLimit.AutoSize = true;
            this.labelNorthMarchLimit.ForeColor = SystemColors.Highlight;
            this.labelNorthMarchLimit.Location = new Point(7, 78);
            this.labelNorthMarchLimit.Name = "labelNorthMarchLimit";
            this.labelNorthMarchLimit.Size = new Size(73, 13);
            this.labelNorthMarchLimit.TabIndex = 4;
            this.labelNorthMarchLimit.Text = "                      ";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(178, 18);
            this.label5.Name = "label5";
            this.label5.Size = new Size(55, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "第二队：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 18);
            this.label4.Name = "label4";
            this.label4.Size = new Size(55, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "第一队：";
            // 
            // combNorthMarch2
            // 
            this.combNorthMarch2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combNorthMarch2.FormattingEnabled = true;
            this.combNorthMarch2.Location = new Point(233, 14);
            this.combNorthMarch2.Name = "combNorthMarch2";
            this.combNorthMarch2.Size = new Size(92, 21);
            this.combNorthMarch2.TabIndex = 1;
            this.combNorthMarch2.SelectedIndexChanged += new EventHandler(this.combNorthMarch1_SelectedIndexChanged);
            // 
            // combNorthMarch1
            // 
            this.combNorthMarch1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combNorthMarch1.FormattingEnabled = true;
            this.combNorthMarch1.Location = new Point(62, 14);
            this.combNorthMarch1.Name = "combNorthMarch1";
            this.combNorthMarch1.Size = new Size(92, 21);
            this.combNorthMarch1.TabIndex = 0;
            this.combNorthMarch1.SelectedIndexChanged += new EventHandler(this.combNorthMarch1_SelectedIndexChanged);
            // 
            // chkAutoJoinXiongnu
            // 
            this.chkAutoJoinXiongnu.AutoSize = true;
            this.chkAutoJoinXiongnu.ForeColor = SystemColors.Highlight;
            this.chkAutoJoinXiongnu.Location = new Point(394, 304);
            this.chkAutoJoinXiongnu.Name = "chkAutoJoinXiongnu";
            this.chkAutoJoinXiongnu.Size = new Size(122, 17);
            this.chkAutoJoinXiongnu.TabIndex = 121;
            this.chkAutoJoinXiongnu.Text = "自动加入北伐匈奴";
            this.chkAutoJoinXiongnu.UseVisualStyleBackColor = true;
            this.chkAutoJoinXiongnu.CheckedChanged += new EventHandler(this.chkAutoJoinXiongnu_CheckedChanged);
            // 
            // lsvCorpState
            // 
            this.lsvCorpState.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lsvCorpState.FullRowSelect = true;
            this.lsvCorpState.GridLines = true;
            this.lsvCorpState.Location = new Point(408, 38);
            this.lsvCorpState.Name = "lsvCorpState";
            this.lsvCorpState.Size = new Size(415, 221);
            this.lsvCorpState.TabIndex = 123;
            this.lsvCorpState.UseCompatibleStateImageBehavior = false;
            this.lsvCorpState.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "交战双方";
            this.columnHeader1.Width = 290;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "倒计时";
            this.columnHeader2.Width = 91;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(405, 18);
            this.label2.Name = "label2";
            this.label2.Size = new Size(67, 13);
            this.label2.TabIndex = 124;
            this.label2.Text = "天下大势：";
            // 
            // lstMyTroops
            // 
            this.lstMyTroops.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lstMyTroops.FullRowSelect = true;
            this.lstMyTroops.GridLines = true;
            this.lstMyTroops.Location = new Point(24, 384);
            this.lstMyTroops.Name = "lstMyTroops";
            this.lstMyTroops.Size = new Size(360, 96);
            this.lstMyTroops.TabIndex = 125;
            this.lstMyTroops.UseCompatibleStateImageBehavior = false;
            this.lstMyTroops.View = View.Details;
            this.lstMyTroops.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lstMyTroops_ItemSelectionChanged);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "   ";
            this.columnHeader3.Width = 28;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "所在城市";
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "英雄列表";
            this.columnHeader5.Width = 166;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "                ";
            // 
            // chkAutoNationWar
            // 
            this.chkAutoNationWar.AutoSize = true;
            this.chkAutoNationWar.ForeColor = SystemColors.Highlight;
            this.chkAutoNationWar.Location = new Point(15, 8);
            this.chkAutoNationWar.Name = "chkAutoNationWar";
            this.chkAutoNationWar.Size = new Size(98, 17);
            this.chkAutoNationWar.TabIndex = 126;
            this.chkAutoNationWar.Text = "开启自动城战";
            this.chkAutoNationWar.UseVisualStyleBackColor = true;
            this.chkAutoNationWar.CheckedChanged += new EventHandler(this.chkAutoNationWar_CheckedChanged);
            // 
            // btnRetreatTroop
            // 
            this.btnRetreatTroop.Location = new Point(280, 417);
            this.btnRetreatTroop.Name = "btnRetreatTroop";
            this.btnRetreatTroop.Size = new Size(51, 23);
            this.btnRetreatTroop.TabIndex = 127;
            this.btnRetreatTroop.Text = "召回";
            this.btnRetreatTroop.UseVisualStyleBackColor = true;
            this.btnRetreatTroop.Visible = false;
            this.btnRetreatTroop.Click += new EventHandler(this.btnRetreatTroop_Click);
            // 
            // chkTimeFirst
            // 
            this.chkTimeFirst.AutoSize = true;
            this.chkTimeFirst.Checked = true;
            this.chkTimeFirst.CheckState = CheckState.Checked;
            this.chkTimeFirst.Location = new Point(554, 268);
            this.chkTimeFirst.Name = "chkTimeFirst";
            this.chkTimeFirst.Size = new Size(74, 17);
            this.chkTimeFirst.TabIndex = 20;
            this.chkTimeFirst.Text = "时间优先";
            this.chkTimeFirst.UseVisualStyleBackColor = true;
            this.chkTimeFirst.CheckedChanged += new EventHandler(this.chkTimeFirst_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(145, 8);
            this.label19.Name = "label19";
            this.label19.Size = new Size(91, 13);
            this.label19.TabIndex = 128;
            this.label19.Text = "城市战斗开始前";
            // 
            // combWarBuffSec
            // 
            this.combWarBuffSec.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combWarBuffSec.FormattingEnabled = true;
            this.combWarBuffSec.Items.AddRange(new object[] {
            "10分钟",
            "半小时",
            "1小时"});
            this.combWarBuffSec.Location = new Point(239, 5);
            this.combWarBuffSec.Name = "combWarBuffSec";
            this.combWarBuffSec.Size = new Size(65, 21);
            this.combWarBuffSec.TabIndex = 129;
            this.combWarBuffSec.SelectedIndexChanged += new EventHandler(this.combWarBuffSec_SelectedIndexChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(311, 8);
            this.label20.Name = "label20";
            this.label20.Size = new Size(79, 13);
            this.label20.TabIndex = 130;
            this.label20.Text = "暂停个人城战";
            // 
            // PageCorp
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label20);
            this.Controls.Add(this.combWarBuffSec);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.chkTimeFirst);
            this.Controls.Add(this.btnRetreatTroop);
            this.Controls.Add(this.chkAutoNationWar);
            this.Controls.Add(this.lstMyTroops);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lsvCorpState);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.chkAutoJoinXiongnu);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Name = "PageCorp";
            this.Size = new Size(852, 489);
            this.Load += new EventHandler(this.PageCorp_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
