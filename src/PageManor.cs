/*
 * Shows the estate's buildings in a list view and keeps their target levels, the upgrade cost and
 * time to reach each target, and the time left on running upgrades up to date. SetUser is the
 * entry point: it creates the auto-upgrade controller, subscribes to two server responses that
 * rebuild the list and the queue label, and loads the saved targets into the building objects. A
 * thread-pool timer, started on page entry, ticks every second and refreshes only the rows whose
 * upgrade is running or has just ended. Picking a row shows a level combo over its target cell;
 * choosing a level writes the target back to the building and updates the controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Threading;

using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    internal partial class PageManor : UserControl, ISubPage
    {
        /// <summary>
        /// Set by SetUser; every other method assumes it is non-null except RefreshTimeUI, which
        /// checks.
        /// </summary>
        private GameClient m_LordUser;

        /// <summary>
        /// Controls whose state is saved and restored under TabName through the client's
        /// control-settings calls; filled in PageManor_Load.
        /// </summary>
        List<Control> m_UISettingControls = new List<Control>();

        /// <summary>
        /// Created disabled (due time and period of -1) and started only by OnPageEnter.
        /// </summary>
        private System.Threading.Timer m_RefreshTimer;

        private AutoManorController m_AutoUpgradeManor;

        /// <summary>
        /// Makes the setup in SetUser run once, so handlers are not registered twice when the user
        /// is set again.
        /// </summary>
        private bool m_bInited = false;

        /// <summary>
        /// Matches UpdateBuildingVoToListItem so the timer thread can pass it to InvokeIfAlive with
        /// one building argument.
        /// </summary>
        delegate bool UpdateBuildingVoHandler(ManorBuilding buildVo);

        public PageManor()
        {
            InitializeComponent();

            m_RefreshTimer = new System.Threading.Timer(RefreshTimeUI, this, -1, -1);
        }

        private void PageManor_Load(object sender, EventArgs e)
        {
            m_UISettingControls.Add(chkAutoStartUpgradeManor);

            this.cmboLevels.Visible = false;
        }

        #region ISubPage 成员

        public string TabName
        {
            get
            {
                return "封地";
            }
        }

        /// <summary>
        /// Later calls only replace m_LordUser; the controller and handlers stay bound to the first
        /// client passed in.
        /// </summary>
        public void SetUser(GameClient _user)
        {
            m_LordUser = _user;

            if (!m_bInited)
            {
                m_AutoUpgradeManor = new AutoManorController(_user);

                m_LordUser.RegisterHandler("Manor.getManorInfo", this.OngetManorInfo);
                m_LordUser.RegisterHandler("Manor.upgradeBuilding", this.OnupgradeBuilding);

                UpdateBuildQueueUI();

                LoadUISetting();

                // Checking chkAutoUpdateManor raises its CheckedChanged handler, which uses
                // m_AutoUpgradeManor, so the controller must be created before this line.
                if (chkAutoStartUpgradeManor.Checked)
                {
                    chkAutoUpdateManor.Checked = true;
                }

                m_bInited = true;
            }

        }

        /// <summary>
        /// Resets every target to the current level, then applies the saved string. Example:
        /// "3#10|7#5" sets field 3 to target 10 and field 7 to target 5, if each is above that
        /// building's level.
        /// </summary>
        public void LoadUISetting()
        {
            this.cmboLevels.Visible = false;

            m_LordUser.LoadControlSettings(TabName, m_UISettingControls);

            lock (m_LordUser.Player.Buildings.buildingVos)
            {
                foreach (ManorBuilding vo in m_LordUser.Player.Buildings.buildingVos)
                {
                    vo.upTargetLevel = vo.level;
                }
            }

            string strBuildingUpgradeTarget = m_LordUser.GetSetting(TabName, "BuildingUpgrade");
            if (!string.IsNullOrEmpty(strBuildingUpgradeTarget))
            {
                // Entries are split on '|', and each entry is split on '#' into field and target;
                // entries with any other part count are skipped.
                string[] items = strBuildingUpgradeTarget.Split('|');
                foreach (string strItem in items)
                {
                    string[] itemValues = strItem.Split('#');
                    if (itemValues.Length == 2)
                    {
                        int field;
                        // A number that fails to parse is left at 0, so a bad target is never
                        // above the level and is ignored.
                        int.TryParse(itemValues[0], out field);
                        int upTagLevel;
                        int.TryParse(itemValues[1], out upTagLevel);
                        ManorBuilding targetVo = m_LordUser.Player.Buildings.GetBuildingByField(field);
                        if (targetVo != null && upTagLevel > targetVo.level)
                        {
                            targetVo.upTargetLevel = upTagLevel;
                        }
                    }
                }
            }

            UpdateAllBuildList();

        }

        /// <summary>
        /// 保存UI上的配置
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            // Despite its name, this method writes the current settings into xmlDoc rather than
            // reading from it.
            m_LordUser.SaveControlSettings(xmlDoc, TabName, m_UISettingControls);

            List<string> targetUpgrades = new List<string>();

            foreach (ManorBuilding vo in m_LordUser.Player.Buildings.buildingVos)
            {

                // Only targets above the current level are stored, in the same "field#level" form
                // that LoadUISetting parses.
                if (vo.upTargetLevel > vo.level)
                {
                    string strSetting = string.Format("{0}#{1}", vo.field, vo.upTargetLevel);
                    targetUpgrades.Add(strSetting);
                }
            }

            // With no pending targets, the BuildingUpgrade key is not written.
            if (targetUpgrades.Count > 0)
            {
                m_LordUser.SetSetting(xmlDoc, TabName, "BuildingUpgrade", string.Join("|", targetUpgrades.ToArray()));
            }
        }

        public void OnExit()
        {
            // After this, the control-settings save and load calls receive an empty control list.
            m_UISettingControls.Clear();
        }

        public void OnPageEnter()
        {
            // First tick runs at once, then every 1000 ms.
            m_RefreshTimer.Change(0, 1000);
        }

        public void OnPageLeave()
        {

        }

        public void SetActive(bool bDo)
        {

        }

        /// <summary>
        /// Returns the state of the auto-upgrade checkbox.
        /// </summary>
        public bool CanExit()
        {
            return chkAutoUpdateManor.Checked;
        }

        #endregion

        /// <summary>
        /// Runs on a thread-pool thread, so rows are updated through InvokeIfAlive rather than
        /// directly.
        /// </summary>
        protected void RefreshTimeUI(object state)
        {
            if (m_LordUser == null)
            {
                return;
            }

            long svrTime = m_LordUser.Player.GetServerTime();
            foreach (ManorBuilding buildVo in m_LordUser.Player.Buildings.buildingVos)
            {
                // Times are in milliseconds. The one-second margin lets one tick run just after an
                // upgrade ends, so its remaining-time cell is cleared.
                if (buildVo.LevelEndTime > svrTime - 1000)
                {
                    m_LordUser.InvokeIfAlive(this, new UpdateBuildingVoHandler(UpdateBuildingVoToListItem), new object[] { buildVo });
                }
            }
        }

        /// <summary>
        /// Both server responses rebuild the building rows and the queue label on the control's
        /// thread.
        /// </summary>
        private void OngetManorInfo(string result)
        {
            m_LordUser.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateAllBuildList), new object[0]);
            m_LordUser.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateBuildQueueUI), new object[0]);
        }

        private void OnupgradeBuilding(string result)
        {
            m_LordUser.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateAllBuildList), new object[0]);
            m_LordUser.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateBuildQueueUI), new object[0]);
        }

        #region 界面控制
        /// <summary>
        /// Never removes rows: existing rows are updated in place and a row is added only for a
        /// field that has none yet. Columns are field, name, level, target, upgrade time, silver
        /// cost and time left.
        /// </summary>
        private void UpdateAllBuildList()
        {
            lvAllBuilds.BeginUpdate();

            long svrTime = m_LordUser.Player.GetServerTime();
            foreach (ManorBuilding buildVo in m_LordUser.Player.Buildings.buildingVos)
            {
                // Returns false only when no row has this field, so each field gets at most one
                // row.
                if (!UpdateBuildingVoToListItem(buildVo))
                {
                    ListViewItem item = lvAllBuilds.Items.Add(buildVo.field.ToString());
                    item.SubItems.Add(buildVo.BuildingName);
                    item.SubItems.Add(buildVo.level.ToString());

                    if (buildVo.upTargetLevel > buildVo.level)
                    {
                        item.SubItems.Add(buildVo.upTargetLevel.ToString());

                        int nCostSilver, nCostTime;
                        CalculateBuidingUpgradeCost(buildVo, out nCostSilver, out nCostTime);

                        TimeSpan timeOfUpgrade = new TimeSpan(0, 0, nCostTime);
                        item.SubItems.Add(timeOfUpgrade.ToString());
                        item.SubItems.Add(nCostSilver.ToString());
                    }
                    else
                    {
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(string.Empty);
                        item.SubItems.Add(string.Empty);
                    }

                    // Example: an end time 90500 ms after server time gives 90 s, shown as
                    // 00:01:30; an upgrade that has ended leaves the cell empty.
                    int nEndTime = (int)(buildVo.LevelEndTime - svrTime);
                    if (nEndTime > 0)
                    {
                        TimeSpan timeOfEnd = new TimeSpan(0, 0, nEndTime / 1000);
                        item.SubItems.Add(timeOfEnd.ToString());
                    }
                    else
                    {
                        item.SubItems.Add(string.Empty);
                    }

                }
            }

            lvAllBuilds.EndUpdate();
        }

        /// <summary>
        /// Finds rows by comparing column 0 text with the field number and rewrites columns 2 to 6;
        /// returns whether any row matched.
        /// </summary>
        private bool UpdateBuildingVoToListItem(ManorBuilding buildVo)
        {
            bool bFindBuild = false;

            long svrTime = m_LordUser.Player.GetServerTime();
            foreach (ListViewItem item in lvAllBuilds.Items)
            {
                if (item.SubItems[0].Text == buildVo.field.ToString())
                {
                    item.SubItems[2].Text = buildVo.level.ToString();

                    if (buildVo.upTargetLevel > buildVo.level)
                    {
                        item.SubItems[3].Text = buildVo.upTargetLevel.ToString();

                        int nCostSilver, nCostTime;
                        CalculateBuidingUpgradeCost(buildVo, out nCostSilver, out nCostTime);
                        TimeSpan timeOfUpgrade = new TimeSpan(0, 0, nCostTime);
                        item.SubItems[4].Text = timeOfUpgrade.ToString();
                        item.SubItems[5].Text = nCostSilver.ToString();
                    }
                    else
                    {
                        item.SubItems[3].Text = string.Empty;
                        item.SubItems[4].Text = string.Empty;
                        item.SubItems[5].Text = string.Empty;
                    }

                    int nEndTime = (int)(buildVo.LevelEndTime - svrTime);
                    if (nEndTime > 0)
                    {
                        TimeSpan timeOfEnd = new TimeSpan(0, 0, nEndTime / 1000);
                        item.SubItems[6].Text = timeOfEnd.ToString();
                    }
                    else
                    {
                        item.SubItems[6].Text = string.Empty;
                    }

                    bFindBuild = true;

                }
            }

            return bFindBuild;

        }

        /// <summary>
        /// Shows free and total queue slots: with queueNum 3 and one upgrade running, the label
        /// reads "2 / 3".
        /// </summary>
        private void UpdateBuildQueueUI()
        {
            int nCurrentCount = m_LordUser.Player.GetUpgradingBuildingCount();
            string str = string.Format("{0} / {1}", (m_LordUser.Player.Buildings.queueNum - nCurrentCount), m_LordUser.Player.Buildings.queueNum);
            this.labelQueueNum.Text = str;
        }

        #endregion

        /// <summary>
        /// Adds the silver cost and upgrade time in seconds of each level step, from level + 1 up
        /// to and including the target. Example: level 4 with target 6 sums the configs for levels
        /// 5 and 6. A target at or below the level gives 0 and 0.
        /// </summary>
        private void CalculateBuidingUpgradeCost(ManorBuilding buildVo, out int nCostSilver, out int nCostTime)
        {
            nCostSilver = 0;
            nCostTime = 0;

            for (int nLevel = buildVo.level + 1; nLevel <= buildVo.upTargetLevel; ++nLevel)
            {
                BuildingUpConfig config = m_LordUser.Config.getBuildingUpConfig(buildVo.type, nLevel);

                nCostSilver += config.costSilver;
                nCostTime += config.upTime;
            }
        }

        /// <summary>
        /// Fills the combo with levels from the building's current level to a cap, and preselects
        /// the index of its current target.
        /// </summary>
        private void InitLevelCombo(int iField)
        {

            try
            {
                ManorBuilding officeBuildVo = m_LordUser.Player.Buildings.GetOfficeBuildingVo();
                ManorBuilding buildVo = m_LordUser.Player.Buildings.GetBuildingByField(iField);

                int iStartLevel = buildVo.level;
                int iEndLevel = 0;
                // For the office building, the cap comes from the player's level.
                if (buildVo.type == "OFFICE")
                {
                    iEndLevel = m_LordUser.Config.GetOfficeUpgradeLimitLevel(m_LordUser.Player.Resource.LEVEL);
                }
                else
                {
                    // Other buildings are capped at the office's level or its planned target,
                    // whichever is higher.
                    iEndLevel = Math.Max(officeBuildVo.level, officeBuildVo.upTargetLevel);
                }

                this.cmboLevels.Items.Clear();
                int iSel = -1;
                for (int i = iStartLevel; i <= iEndLevel; ++i)
                {
                    this.cmboLevels.Items.Add(i.ToString());
                    if (buildVo.upTargetLevel == i)
                    {
                        // Example: level 5 with a cap of 8 lists 5 to 8; a target of 7 gives index
                        // 2. A target outside the range leaves nothing selected.
                        iSel = i - iStartLevel;
                    }
                }

                // With one item nothing is selected. Setting the index after Clear raises
                // SelectedIndexChanged, which writes that level back as the target.
                if (this.cmboLevels.Items.Count > 1 && iSel >= 0)
                {
                    this.cmboLevels.SelectedIndex = iSel;
                }
            }
            catch (Exception ex)
            {
                string strErr = ex.Message;
            }
        }

        /// <summary>
        /// Applies the chosen level to the selected row's building, refreshes that row, and passes
        /// the auto-upgrade state to the controller again.
        /// </summary>
        private void cmboLevels_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                int iSel = lvAllBuilds.SelectedIndices[0];
                ListViewItem item = this.lvAllBuilds.Items[iSel];
                int iField = Int32.Parse(item.SubItems[0].Text);

                ManorBuilding buildVo = m_LordUser.Player.Buildings.GetBuildingByField(iField);

                int iLevel = Int32.Parse(this.cmboLevels.SelectedItem as string);
                buildVo.upTargetLevel = iLevel;
                UpdateBuildingVoToListItem(buildVo);
                m_AutoUpgradeManor.SetAutoUpgrade(chkAutoUpdateManor.Checked);
            }
            catch (Exception ex)
            {
                m_LordUser.LogInfo("cmboLevels_SelectedIndexChanged: " + ex.Message);
            }

            return;
        }

        /// <summary>
        /// Places the level combo over the target-level cell (column 3) of the newly selected row.
        /// Hides it on deselection, when too little of the cell is visible, or when there are no
        /// levels to offer.
        /// </summary>
        private void lvAllBuilds_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = e.Item;
            this.cmboLevels.Visible = false;
            if (item == null || !e.IsSelected || e.ItemIndex < 0 || e.ItemIndex >= lvAllBuilds.Items.Count)
            {
                return;
            }

            int nSel = lvAllBuilds.Items.IndexOf(item);

            Rectangle rt = item.Bounds;

            // Item bounds are in list-view client coordinates; the cell starts after the widths of
            // columns 0 to 2.
            Rectangle editRt = new Rectangle(rt.X, rt.Y, lvAllBuilds.Columns[3].Width, rt.Height);
            editRt.Offset(lvAllBuilds.Columns[0].Width + lvAllBuilds.Columns[1].Width + lvAllBuilds.Columns[2].Width, 0);

            Rectangle lvRect = lvAllBuilds.Bounds;
            // Clips the cell to the list view's left or right edge, reducing its width by the part
            // that lies outside.
            if (editRt.X < 0)
            {
                editRt.Width += editRt.X;
                editRt.X = 0;
            }
            else if (editRt.X > lvRect.Width)
            {
                editRt.Width += (lvRect.Width - editRt.X);
                editRt.X = lvRect.Width;
            }
            editRt.X += 2;

            // Below about 20 visible pixels the combo is not shown.
            if (editRt.Width <= 20)
            {
                return;
            }

            int iField = Int32.Parse(item.SubItems[0].Text);

            InitLevelCombo(iField);

            if (this.cmboLevels.Items.Count <= 0)
            {
                return;
            }

            // Converts from list-view coordinates to this page's coordinates, since the combo is a
            // child of the page.
            editRt.Y += lvAllBuilds.Top;
            editRt.X += lvAllBuilds.Left;

            this.cmboLevels.Bounds = editRt;
            this.cmboLevels.Visible = true;
            cmboLevels.BringToFront();
            cmboLevels.Focus();
        }

        private void chkAutoUpdateManor_CheckedChanged(object sender, EventArgs e)
        {
            m_AutoUpgradeManor.SetAutoUpgrade(chkAutoUpdateManor.Checked);
        }

        /// <summary>
        /// Sets every building's target, the office included, to the office cap for the player's
        /// level, then rebuilds the rows and updates the controller.
        /// </summary>
        private void btnAddAll_Click(object sender, EventArgs e)
        {
            ManorBuilding officeBuildVo = m_LordUser.Player.Buildings.GetOfficeBuildingVo();

            int iOfficeCouldUpLevel = 0;
            iOfficeCouldUpLevel = m_LordUser.Config.GetOfficeUpgradeLimitLevel(m_LordUser.Player.Resource.LEVEL);

            foreach (ManorBuilding buildVo in m_LordUser.Player.Buildings.buildingVos)
            {
                buildVo.upTargetLevel = iOfficeCouldUpLevel;
            }

            UpdateAllBuildList();
            m_AutoUpgradeManor.SetAutoUpgrade(chkAutoUpdateManor.Checked);
        }
    }
}
