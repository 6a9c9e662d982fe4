/*
 * Lets the user set up and start a group of daily game tasks: elite battles with optional gold
 * purchases, militia training in the faction's cities, hero training in training buildings, the
 * long expedition with per-hero supply limits, faction donations and bandit raids. SetUser must
 * run first: it builds one task object per activity, fills the lists from the player's data and
 * restores saved settings through LoadUISetting. After that, control events write straight into
 * those task objects. The start button, or SetActive, switches every checked task on or off at
 * once. LoadFromXml writes the page state back into the settings document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 每日事务2
    /// </summary>
    partial class DailyAffairPage : UserControl, ISubPage, IBuzhenParentUIInterface
    {
        /// <summary>
        /// While true, the task checkboxes change only the UI and do not switch their task on or
        /// off. It stays true from Load until SetUser finishes, and it is set around the select-all
        /// toggle, so restoring settings or mass-checking never starts work one task at a time.
        /// </summary>
        private bool m_bUserChanging = true;
        
        //保存所有需要根据setting初始化的控件客户端
        List<Control> m_UISettingControlList;                

        private bool m_bInited;                     //在user创建并且初始化完各个控件后才能进行设置
        /// <summary>
        /// Game session that owns the player data, config tables and settings store; every handler
        /// below reads through it, so none of them may run before SetUser has assigned it.
        /// </summary>
        private GameClient m_user;
        private ToolTip m_TipsCtrl;                 //布阵的提示框

        //精英讨伐的数据
        private EliteFightTask m_WorkElite;             //精英讨伐事物
             
        //军团城防军训练数据
        private MilitiaWork m_WorkMilitai;           //军团城防军事物
        
        //校场训练英雄数据
        private AutoManorController m_WorkHeroTraining;
        
        //西域远征数据
        private LongMarchTask m_WorkLongMarch;         
        private NorthMarchTask m_WorkNorthMarch;        //北征大荒事业
        private CActionCorp m_WorkCorp;             //君主自动捐献

        //剿匪数据
        private AutoRogueAction m_WorkRogue;
        
        /// <summary>
        /// Running state shared by the start button, SetActive and CanExit; UpdateRunningAffair
        /// forces it back to false when no task is checked.
        /// </summary>
        private bool m_bAffairDoing = false;        //是否在运行中的标志
        #region UI

        /// <summary>
        /// Each click flips the flag and pushes the new state to every checked task, so the same
        /// button both starts and pauses.
        /// </summary>
        private void btnDoAffair_Click(object sender, EventArgs e)
        {
            m_bAffairDoing = !m_bAffairDoing;
            UpdateRunningAffair();
        }

        /// <summary>
        /// 根据m_bAffairDoing和设置各个任务的行为
        /// </summary>
        private void UpdateRunningAffair()
        {
            // Only checked tasks are told the new state; an unchecked task keeps whatever state it
            // already had, and each checked task adds one to the count.
            int runningCount = 0;
            if (chkAutoElite.Checked)
            {
                m_WorkElite.SetAutoRun(m_bAffairDoing);
                runningCount++;
            }
            if (chkAutoMilitia.Checked)
            {
                m_WorkMilitai.SetAutoRun(m_bAffairDoing);
                runningCount++;
            }
            if (chkAutoTrainHero.Checked)
            {
                m_WorkHeroTraining.SetAutoTrain(m_bAffairDoing);
                runningCount++;
            }

            if (chkAutoLongMarch.Checked)
            {
                m_WorkLongMarch.SetAutoRun(m_bAffairDoing);
                runningCount++;
            }
            if (chkCorpDonate.Checked)
            {
                m_WorkCorp.SetAutoDonate(m_bAffairDoing);
                runningCount++;
            }

            if (chkAutoRogue.Checked)
            {
                m_WorkRogue.SetAutoEnabled(m_bAffairDoing);
                runningCount++;
            }


            // With nothing checked, a start click ends here: the flag was set to true, the count
            // is 0, so the flag is reset and the button keeps its start label.
            if (m_bAffairDoing && runningCount > 0)
            {
                btnDoAffair.Text = "暂停处理";
            }
            else
            {
                btnDoAffair.Text = "开始处理";
                // Keeps the flag in step with the label, so CanExit does not report a run that
                // never started.
                m_bAffairDoing = false;
            }
        }

        private void chkAllAffair_CheckedChanged(object sender, EventArgs e)
        {
            // Guarding the batch means the six CheckedChanged handlers return early, so select-all
            // only marks the tasks; they start on the next click of the start button.
            m_bUserChanging = true;
            bool bCheck = chkAllAffair.Checked;
            chkAutoElite.Checked = bCheck;
            chkAutoMilitia.Checked = bCheck;
            chkAutoTrainHero.Checked = bCheck;
            chkAutoLongMarch.Checked = bCheck;
            chkCorpDonate.Checked = bCheck;
            chkAutoRogue.Checked = bCheck;
            // Reopens the individual checkbox handlers for normal user clicks.
            m_bUserChanging = false;
        }

        #endregion

        #region 精英讨伐控件
        private void chkAutoElite_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while settings are being restored or select-all is running; otherwise a
            // single click turns this one task on or off immediately.
            if (m_bUserChanging)
                return;
            m_WorkElite.SetAutoRun(chkAutoElite.Checked);
        }

        private void combEliteFBChapter_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitEliteStageList();
        }

        private void combEliteFBStage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A chapter change refills this list and selects index 0, so this handler also runs
            // after every chapter or difficulty change; it acts only when the item is an
            // EliteFBOneConfig.
            EliteFBOneConfig g = combEliteFBStage.SelectedItem as EliteFBOneConfig;
            if (g != null)
            {
                m_WorkElite.CampaignConfig = g;
                // Looks up the stage's random prize table, then builds one label entry per prize.
                List<EliteFbRewardConfig> olist = m_user.Config.GetPrizes(g.randomPrizeID, true);
                List<string> strRewards = new List<string>();
                DisplayItemDefVo v;
                ItemConfig itemConfig;
                foreach (EliteFbRewardConfig p in olist)
                {
                    // Each prize entry is parsed into an item key and a count; when the key
                    // matches an item config the display name is used, else the raw key, e.g. a
                    // name A with count 3 shows as "AX3".
                    v = GameUtils.parseOneRewardData(p.prize);
                    itemConfig = m_user.Config.getItemByItemID(v.name);
                    if (itemConfig != null)
                        strRewards.Add(string.Format("{0}X{1}",itemConfig.showName,v.num));
                    else
                    {
                        strRewards.Add(string.Format("{0}X{1}", v.name, v.num));
                    }
                }
                // Entries are joined with ", " into one line, e.g. "AX3, BX1".
                labelEliteFBReward.Text = string.Join(", ",strRewards.ToArray());
            }
        }

        private void btnEliteFBBuzhen_Click(object sender, EventArgs e)
        {
           FormationForm dlg =  new FormationForm(m_user,m_user.Player.Formations);
           // The main formation page's handler is attached only while the modal dialog is open, so
           // formation edits made here refresh that page; removing with a new delegate works
           // because delegates compare by target and method.
           dlg.ZhenxingListChanged += new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
           dlg.ShowDialog(this);
           // Detaching after ShowDialog returns means the dialog does not keep a reference to that
           // page's handler.
           dlg.ZhenxingListChanged -= new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
        }

        private void combEliteFBBuzhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // Index 0 is the placeholder string that RefreshComboItems always inserts first, not a
            // Formation, so it clears the saved formation; any other entry is turned into a save
            // request for the task.
            if (combEliteFBBuzhen.SelectedIndex == 0)
            {
                m_WorkElite.Context = null;
            }
            else
            {
                Formation bz = combEliteFBBuzhen.SelectedItem as Formation;
                if (bz != null)
                {
                    m_WorkElite.Context = bz.GetSaveRequest();
                }
            }

            UpdateZhenxingTips(sender as ComboBox);
        }

        private void txtEliteFBNum_TextChanged(object sender, EventArgs e)
        {
            // TryParse writes straight into the task field and stores 0 when the text is not a
            // number, e.g. an emptied box sets FightTimes to 0.
            int.TryParse(txtEliteFBNum.Text, out m_WorkElite.FightTimes);
        }


        #endregion

        #region 军团城防军训练控件

        //为自动城防军训练设置current corp的所有城市
        private void InitCorpMilitiaCities()
        {
            // Asks the server for the joined faction only when none is cached; the second check
            // reads the result of that call.
            if (m_user.Player.Corps.JoinedCorps == null)
            {
                m_user.corpsJoinMessage.GetJoinedCorps();
            }
            if (m_user.Player.Corps.JoinedCorps != null)
            {
                // Occupied cities are requested only when the cached list is empty; if it is still
                // empty afterwards the chooser panel is hidden and the message label takes its
                // place.
                if (m_user.Player.Corps.OccupiedCities.Count == 0)
                {
                    m_user.corpsJoinMessage.CorpsOccupyCities("");
                    if (m_user.Player.Corps.OccupiedCities.Count == 0)
                    {
                        // The label sits under the panel inside the same group box, so hiding the
                        // panel is what makes the message visible.
                        panel1.Visible = false;
                        labelCannotMilitiaInfo.Text = "你所在势力没有占领的城市";
                    }
                    else
                    {
                        // The city list is locked while it is copied, since it is shared with
                        // other code that may change it.
                        lock (m_user.Player.Corps.OccupiedCities)
                        {
                            lstCorpCities.Items.Clear();
                            foreach (CityInfoVo item in m_user.Player.Corps.OccupiedCities)
                            {
                                lstCorpCities.Items.Add(item);
                            }
                        } 
                    }
                }
            }
            else
            {
                panel1.Visible = false;
                labelCannotMilitiaInfo.Text = "你没有加入势力";
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddSelectedMilitiaCity();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedMilitiaCity();
        }

        private void lstCorpCities_DoubleClick(object sender, EventArgs e)
        {
            AddSelectedMilitiaCity();
        }

        private void lstTargetMilitiaCities_DoubleClick(object sender, EventArgs e)
        {
            RemoveSelectedMilitiaCity();
        }
            
        private void AddSelectedMilitiaCity()
        {
            
            CityInfoVo city = lstCorpCities.SelectedItem as CityInfoVo;
            if (city == null)
                return;
            // The Contains check keeps the task list and the right-hand list box in step and free
            // of duplicates; adding the same city twice does nothing.
            if (!m_WorkMilitai.TargetMilitiaCities.Contains(city))
            {
                m_WorkMilitai.TargetMilitiaCities.Add(city);
                lstTargetMilitiaCities.Items.Add(city);
            }
        }

        private void RemoveSelectedMilitiaCity()
        {
            CityInfoVo city = lstTargetMilitiaCities.SelectedItem as CityInfoVo;
            if (city == null)
                return;
            // Removes the city from the task's targets and the list box together, so the saved
            // settings, which are read from the list box, match what the task trains.
            if (m_WorkMilitai.TargetMilitiaCities.Contains(city))
            {
                m_WorkMilitai.TargetMilitiaCities.Remove(city);
                lstTargetMilitiaCities.Items.Remove(city);
            }
        }

        private void btnMilitiaBuzhen_Click(object sender, EventArgs e)
        {
            FormationForm dlg = new FormationForm(m_user, m_user.Player.Formations);
            dlg.ZhenxingListChanged += new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
            dlg.ShowDialog(this);
            dlg.ZhenxingListChanged -= new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
        }

        private void combMilitiaBuzhen_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Same rule as the elite formation combo: index 0 is the placeholder and clears the
            // saved formation, any Formation becomes the militia task's save request.
            if (combMilitiaBuzhen.SelectedIndex == 0)
            {
                m_WorkMilitai.savedFormation = null;
            }
            else
            {
                Formation bz = combMilitiaBuzhen.SelectedItem as Formation;
                if (bz != null)
                {
                    m_WorkMilitai.savedFormation = bz.GetSaveRequest();
                }
            }

            UpdateZhenxingTips(sender as ComboBox);
        }

        private void chkAutoMilitia_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserChanging)
                return;
            m_WorkMilitai.SetAutoRun(chkAutoMilitia.Checked);
        }

        #endregion

        #region 校场训练英雄控件
        private void InitJiaochangList()
        {
            // BeginUpdate/EndUpdate stop the list from redrawing once per added row.
            lsvJiaochangList.BeginUpdate();
            lsvJiaochangList.Items.Clear();
            // The task's slot table is cleared together with the rows, so rebuilding never leaves
            // slots that have no row.
            m_WorkHeroTraining.TrainSlots.Clear();

            TrainSlot bvo;
            ListViewItem lvItem;

            foreach (ManorBuilding bd in m_user.Player.Buildings.buildingVos)
            {
                // Only buildings of type "JC" become training slots; all other manor buildings are
                // skipped.
                if (bd.type != "JC")
                    continue;

                bvo = new TrainSlot();
                bvo.buildVo = bd;
                lvItem = new ListViewItem();
                lvItem.Tag = bvo;
                UpdateHeroTrainingLvItem(lvItem);
                lsvJiaochangList.Items.Add(lvItem);
                // Slots are keyed by the building's field number, which is also the key
                // LoadHeroTraining and BuildHeroTrainingSetting use to match saved entries.
                m_WorkHeroTraining.TrainSlots.Add(bvo.buildVo.field, bvo);
            }
            lsvJiaochangList.EndUpdate();
        }

        private void UpdateHeroTrainingLvItem(ListViewItem lvItem)
        {
            TrainSlot vData = lvItem.Tag as TrainSlot;
            if (vData != null && vData.buildVo != null)
            {
                // Setting Checked raises ItemChecked, which writes the same value back to the
                // slot, so this line does not change the data.
                lvItem.Checked = vData.Enabled;
                // A new ListViewItem has exactly one subitem, its own text, so a count of 1 marks
                // a row whose level and hero columns still have to be added.
                if (lvItem.SubItems.Count == 1)
                {
                    //第一次初始化subitem
                    lvItem.SubItems[0].Text = vData.buildVo.BuildingName;
                    lvItem.SubItems.Add(vData.buildVo.level.ToString());
                    if (vData.heroVo != null)
                    {
                        lvItem.SubItems.Add(vData.heroVo.nm);
                    }
                    else
                    {
                        lvItem.SubItems.Add(string.Empty);
                    }
                }
                else
                {
                    //更新subitem
                    int i = 0;
                    // Rows that are already filled get their three columns overwritten in order:
                    // name, level, then hero name or empty.
                    lvItem.SubItems[i++].Text = vData.buildVo.BuildingName;
                    lvItem.SubItems[i++].Text = vData.buildVo.level.ToString();
                    if (vData.heroVo != null)
                    {
                        lvItem.SubItems[i++].Text = vData.heroVo.nm;
                    }
                    else
                    {
                        lvItem.SubItems[i++].Text = string.Empty;
                    }
                }
            }
        }

        private void lsvJiaochangList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = e.Item;
            // The overlay is hidden first, so a deselection or an invalid item leaves no stale
            // hero picker on screen.
            combTrainHeros.Visible = false;
            if (item == null || !e.IsSelected || e.ItemIndex < 0 || e.ItemIndex >= lsvJiaochangList.Items.Count)
                return;


            // The picker is refilled from the locked hero list each time, so it always shows the
            // current heroes.
            combTrainHeros.Items.Clear();
            lock (m_user.Player.DataManager.Heroes)
            {
                foreach (HeroInfo hero in m_user.Player.DataManager.Heroes)
                {
                    combTrainHeros.Items.Add(hero);
                }
            }

            TrainSlot vData = item.Tag as TrainSlot;
            int idx = lsvJiaochangList.Items.IndexOf(item);
            //调整combobox到item的节点上
            Rectangle rcItem = item.Bounds;
            //第三列，即选择英雄的控件，设定为visible
            Rectangle rcControl = new Rectangle(rcItem.X + lsvJiaochangList.Columns[0].Width
                + lsvJiaochangList.Columns[1].Width + 2, rcItem.Y, lsvJiaochangList.Columns[2].Width - 4, rcItem.Height);
            // Item bounds are relative to the list view, but the combo box is a sibling inside the
            // same group box, so the list's own offset is added; with the default first column
            // width of 60 and a second of 67, the combo starts at item X + 129 and is 77 - 4 = 73
            // wide.
            rcControl.Y += lsvJiaochangList.Top;
            rcControl.X += lsvJiaochangList.Left;

            combTrainHeros.Bounds = rcControl;
            combTrainHeros.Visible = true;
            if (vData != null && vData.heroVo != null)
            {
                // Setting the selection raises SelectedIndexChanged, which writes the same hero
                // back into the slot and refreshes the row.
                combTrainHeros.SelectedItem = vData.heroVo;
            }
            combTrainHeros.BringToFront();
        }

        private void combTrainHeros_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list allows only one selection, so the first selected index is the row the
            // overlay sits on.
            if (lsvJiaochangList.SelectedIndices.Count == 0)
                return;
            int idx = lsvJiaochangList.SelectedIndices[0];
            ListViewItem lvItem = lsvJiaochangList.Items[idx];
            TrainSlot vData = lvItem.Tag as TrainSlot;

            vData.heroVo = combTrainHeros.SelectedItem as HeroInfo;
            UpdateHeroTrainingLvItem(lvItem);
        }

        private void lsvJiaochangList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListViewItem curItem = e.Item;
            if (curItem == null)
                return;
            //编辑是否训练这栏时直接更新数据
            TrainSlot vData = curItem.Tag as TrainSlot;
            // The checkbox state is copied into the slot at once, so the training task sees it
            // without a separate save step.
            vData.Enabled = curItem.Checked;
        }

        private void chkAutoTrainHero_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserChanging)
                return;
            m_WorkHeroTraining.SetAutoTrain(chkAutoTrainHero.Checked);
        }
        #endregion

        #region 西域远征
        //初始化选择英雄Listbox
        void InitAllHeroList()
        {
            // Fills the left-hand hero chooser from the locked shared hero list.
            lstAllHeros.Items.Clear();
            lock (m_user.Player.DataManager.Heroes)
            {
                foreach (HeroInfo hero in m_user.Player.DataManager.Heroes)
                {
                    lstAllHeros.Items.Add(hero);
                }
            }
        }

        private void m_btnAddHero_Click(object sender, EventArgs e)
        {
            AddHeroToMarch();
        }

        private void m_btnRemoveHero_Click(object sender, EventArgs e)
        {
            RemoveHeroFromMarch();
        }

        private void lstAllHeros_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            AddHeroToMarch();
        }

        /// <summary>
        /// 把当前选择的英雄添加到都护的补给列表
        /// </summary>
        void AddHeroToMarch()
        {
            HeroInfo hunidx = lstAllHeros.SelectedItem as HeroInfo;
            if (hunidx == null)
                return;

            // The supply table is keyed by hero index, so a hero can be added only once; the new
            // row goes at the end, matching the order entries enter the table.
            if (!m_WorkLongMarch.m_SupplyDict.ContainsKey(hunidx.idx))
            {
                LongMarchSupplyOption o = new LongMarchSupplyOption();
                o.heroIdx = hunidx.idx;
                o.heroName = hunidx.nm;
                m_WorkLongMarch.m_SupplyDict.Add(o.heroIdx, o);
                //listview里按顺序添加
                ListViewItem lvItem = new ListViewItem();
                lvItem.Tag = o;

                UpdateLongMarchHeroLvItem(lvItem);
                lsvLongMarchHeros.Items.Add(lvItem);
            }
        }

        private void btnLongMarchBuzhen_Click(object sender, EventArgs e)
        {
            FormationForm dlg = new FormationForm(m_user, m_user.Player.Formations);
            dlg.ZhenxingListChanged += new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
            dlg.ShowDialog(this);
            dlg.ZhenxingListChanged -= new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
            // A new or edited formation may change the front-line heroes, so the supply list is
            // reordered after the dialog closes.
            UpdateLongMarchFirstHeros();
        }

        private void combLongMarchBuzhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combLongMarchBuzhen.SelectedIndex == 0)
            {
                m_WorkLongMarch.savedFormation = null;
            }
            else
            {
                Formation bz = combLongMarchBuzhen.SelectedItem as Formation;
                if (bz != null)
                {
                    m_WorkLongMarch.savedFormation = bz.GetSaveRequest();
                }
            }
            UpdateZhenxingTips(sender as ComboBox);

            // Every formation change reorders the supply list so the chosen formation's heroes
            // come first.
            UpdateLongMarchFirstHeros();
        }

        private void combEliteDifficult_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler can fire before SetUser has created the task, so the null check avoids
            // writing into a missing task.
            if (m_WorkElite != null)
            {
                m_WorkElite.FightDifficult = combEliteDifficult.SelectedItem as string;
            }
            // Refilling the chapter list selects its last entry, which in turn refills the stage
            // list and updates the reward label.
            InitEliteGroupList();
        }

        private void lsvLongMarchHeros_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem item = e.Item;
            // Both overlays are hidden first so they never stay over a row that is no longer
            // selected.
            combAddHp.Visible = false;
            combAddMor.Visible = false;
            if (item == null || !e.IsSelected || e.ItemIndex < 0 || e.ItemIndex >= lsvLongMarchHeros.Items.Count)
                return;

            LongMarchSupplyOption o = item.Tag as LongMarchSupplyOption;
            int idx = lsvLongMarchHeros.Items.IndexOf(item);
            Rectangle rcItem = item.Bounds;

            //第二列，即设置体力最低限度的控件，设定为visible
            Rectangle rcControlHp = new Rectangle(rcItem.X + lsvLongMarchHeros.Columns[0].Width + 2, rcItem.Y,
                lsvLongMarchHeros.Columns[1].Width - 4, rcItem.Height);
            rcControlHp.Y += lsvLongMarchHeros.Top;
            rcControlHp.X += lsvLongMarchHeros.Left;

            combAddHp.Bounds = rcControlHp;
            combAddHp.Visible = true;

            // A limit of 0 or less shows the first entry ("不加体力"); setting it raises TextChanged,
            // which parses that text to 0 and writes it back.
            if (o.AddHpLimit <= 0)
            {
                combAddHp.SelectedIndex = 0;
            }
            else
            {
                // Setting Text, e.g. "60%", raises TextChanged, which parses it back to 60 for the
                // selected hero.
                combAddHp.Text = o.AddHpLimit + "%";
            }
            combAddHp.BringToFront();

            // 第三列，即士气控件
            rcControlHp = new Rectangle(rcItem.X + lsvLongMarchHeros.Columns[0].Width + lsvLongMarchHeros.Columns[1].Width + 2, rcItem.Y,
                lsvLongMarchHeros.Columns[2].Width - 4, rcItem.Height);
            rcControlHp.Y += lsvLongMarchHeros.Top;
            rcControlHp.X += lsvLongMarchHeros.Left;

            combAddMor.Bounds = rcControlHp;
            combAddMor.Visible = true;

            // The morale overlay is placed over the third column by the same offset rule as the HP
            // overlay, and its text is written back through TextChanged in the same way.
            if (o.AddMorLimit < 0)
            {
                combAddMor.SelectedIndex = 0;
            }
            else
            {
                combAddMor.Text = o.AddMorLimit + "%";
            }
            combAddMor.BringToFront();
        }

        private void lsvLongMarchHeros_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RemoveHeroFromMarch();
        }

        /// <summary>
        /// 把当前选定的英雄从都护的补给列表删除
        /// </summary>
        void RemoveHeroFromMarch()
        {
            // Nothing happens without a selection; otherwise the first selected row's hero is
            // taken out of the supply table and its row is removed.
            if (lsvLongMarchHeros.SelectedIndices.Count == 0)
                return;

            ListViewItem lvItem = lsvLongMarchHeros.Items[lsvLongMarchHeros.SelectedIndices[0]];
            LongMarchSupplyOption o = lvItem.Tag as LongMarchSupplyOption;
            if (o == null)
                return;
            // The row is removed even when its hero is no longer in the table, so the list view
            // cannot keep an orphan row.
            if (m_WorkLongMarch.m_SupplyDict.ContainsKey(o.heroIdx))
            {
                m_WorkLongMarch.m_SupplyDict.Remove(o.heroIdx); 
            }

            lsvLongMarchHeros.Items.Remove(lvItem);
        }

        private void chkAutoLongMarch_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserChanging)
                return;
            m_WorkLongMarch.SetAutoRun(chkAutoLongMarch.Checked);
        }

        void combLongMarchGetReward_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Load sets this combo's index before SetUser has created the expedition task, so the
            // m_bInited check keeps this handler from touching it then.
            if (!m_bInited)
                return;
            // Maps the draw option to cards per turn: index 0 gives 2, 1 gives 3, 2 gives 4 and 3
            // gives 5; any other index leaves the value unchanged.
            switch (combLongMarchGetReward.SelectedIndex)
            {
                case 0:
                    m_WorkLongMarch.cardsPerTurn = 2;
                    break;
                case 1:
                    m_WorkLongMarch.cardsPerTurn = 3;
                    break;
                case 2:
                    m_WorkLongMarch.cardsPerTurn = 4;
                    break;
                case 3:
                    m_WorkLongMarch.cardsPerTurn = 5;
                    break;

            }
        }

        void combAddHp_TextChanged(object sender, EventArgs e)
        {
            if (lsvLongMarchHeros.SelectedIndices.Count == 0 || string.IsNullOrEmpty(combAddHp.Text))
                return;
            int val;
            string strLimit = combAddHp.Text;
            // The combo is editable, so the text may be typed; "60%" has its % at position 2, so
            // "60" is parsed; text without a %, or starting with one, is parsed whole, and
            // anything non-numeric such as "不加体力" gives 0.
            if (strLimit.IndexOf("%") > 0)
                int.TryParse(strLimit.Substring(0, strLimit.IndexOf("%")), out val);
            else
                int.TryParse(strLimit, out val);

            int idx = lsvLongMarchHeros.SelectedIndices[0];
            ListViewItem lvItem = lsvLongMarchHeros.Items[idx];
            LongMarchSupplyOption o = lvItem.Tag as LongMarchSupplyOption;
            // The parsed value goes to the selected row's supply option and the row is redrawn
            // from it.
            o.AddHpLimit = val;

            UpdateLongMarchHeroLvItem(lvItem);
        }

        void combAddMor_TextChanged(object sender, EventArgs e)
        {
            if (lsvLongMarchHeros.SelectedIndices.Count == 0 || string.IsNullOrEmpty(combAddMor.Text))
                return;
            int val;
            string strLimit = combAddMor.Text;
            // Morale text is parsed by the same rule as HP, so "30%" gives 30 and "不加士气" gives 0.
            if (strLimit.IndexOf("%") > 0)
                int.TryParse(strLimit.Substring(0, strLimit.IndexOf("%")), out val);
            else
                int.TryParse(strLimit, out val);

            int idx = lsvLongMarchHeros.SelectedIndices[0];
            ListViewItem lvItem = lsvLongMarchHeros.Items[idx];
            LongMarchSupplyOption o = lvItem.Tag as LongMarchSupplyOption;
            o.AddMorLimit = val;

            UpdateLongMarchHeroLvItem(lvItem);
        }

        private void UpdateLongMarchHeroLvItem(ListViewItem lvItem)
        {
            LongMarchSupplyOption o = lvItem.Tag as LongMarchSupplyOption;
            if (o != null)
            {
                // A count of 1 marks a new row whose HP and morale columns still have to be added;
                // filled rows are overwritten in place.
                if (lvItem.SubItems.Count == 1)
                {
                    lvItem.SubItems[0].Text = o.heroName;
                    // Values of 0 or less are shown with the "no supply" wording instead of a
                    // percentage, e.g. 60 shows "60%", 0 shows "不加体力".
                    if (o.AddHpLimit > 0)
                        lvItem.SubItems.Add(o.AddHpLimit.ToString() + "%");
                    else
                        lvItem.SubItems.Add("不加体力");

                    if (o.AddMorLimit > 0)
                        lvItem.SubItems.Add(o.AddMorLimit.ToString() + "%");
                    else
                        lvItem.SubItems.Add("不加士气");
                }
                else
                {
                    int i = 0;
                    lvItem.SubItems[i++].Text = o.heroName;
                    if (o.AddHpLimit > 0)
                        lvItem.SubItems[i++].Text = o.AddHpLimit.ToString() + "%";
                    else
                        lvItem.SubItems[i++].Text = "不加体力";

                    if (o.AddMorLimit > 0)
                        lvItem.SubItems[i++].Text = o.AddMorLimit.ToString() + "%";
                    else
                        lvItem.SubItems[i++].Text = "不加士气";
                }
            }
        }

        /// <summary>
        /// 在布阵改变时调用，更新现在都护有的首发英雄
        /// </summary>
        void UpdateLongMarchFirstHeros()
        {
            // Before SetUser finishes there is no task or player data to read, so the call is
            // ignored.
            if (!m_bInited)
                return;

            List<LongMarchSupplyOption> keepList = new List<LongMarchSupplyOption>();
            // The chosen formation decides which heroes go first; with no formation chosen, the
            // team from PickHeroesByPower(int.MaxValue) is used instead.
            HeroTeamVo bvo = m_WorkLongMarch.savedFormation;
            if (bvo == null)
            {
                // When neither source gives a team, the list is left as it is.
                bvo = m_user.PickHeroesByPower(int.MaxValue);
            }
            if (bvo == null)
            {
                return;
            }
            foreach (object o in bvo.heros)
            {
                HeroSlotVo h = o as HeroSlotVo;
                // Heroes already in the table keep their limits and move to the front in formation
                // order; taking them out of the table lets the leftovers be appended afterwards.
                if (m_WorkLongMarch.m_SupplyDict.ContainsKey(h.index))
                {
                    keepList.Add(m_WorkLongMarch.m_SupplyDict[h.index]);
                    //添加完后就从记录中去除
                    m_WorkLongMarch.m_SupplyDict.Remove(h.index);
                }
                else
                {
                    LongMarchSupplyOption nO = new LongMarchSupplyOption();
                    nO.heroIdx = h.index;
                    nO.heroName = m_user.Player.DataManager.FindById(h.index).nm;
                    // A front-line hero without an entry gets a new one with an HP limit of 60 and
                    // a morale limit of 0. For example, a table of A, B, C and a formation of C, D
                    // gives C (kept), D (new, 60/0), then A and B.
                    nO.AddHpLimit = 60;
                    nO.AddMorLimit = 0;
                    keepList.Add(nO);
                }
            }
            //剩余的不是首发补给的，添加到keepList的尾部
            keepList.AddRange(m_WorkLongMarch.m_SupplyDict.Values);

            // Table and list view are rebuilt from the same ordered list, so row order and table
            // order match, and the saved string follows that order.
            m_WorkLongMarch.m_SupplyDict.Clear();
            lsvLongMarchHeros.Items.Clear();
            foreach (LongMarchSupplyOption o in keepList)
            {
                m_WorkLongMarch.m_SupplyDict.Add(o.heroIdx, o);
                
                ListViewItem lvItem = new ListViewItem();
                lvItem.Tag = o;

                UpdateLongMarchHeroLvItem(lvItem);
                lsvLongMarchHeros.Items.Add(lvItem);
            }
        }
        #endregion

        #region 势力捐献
        private void chkCorpDonate_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserChanging)
                return;
            m_WorkCorp.SetAutoDonate(chkCorpDonate.Checked);
        }

        private void txtCorpDonateTimes_TextChanged(object sender, EventArgs e)
        {
            // A non-numeric text stores 0 donations, because TryParse writes its 0 result straight
            // into the field.
            int.TryParse(txtCorpDonateTimes.Text, out m_WorkCorp.DonateTimes);
        }
        #endregion

        #region 剿匪
        private void chkAutoRogue_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserChanging)
                return;
            // Like the other task checkboxes, this only toggles the raid task when the change
            // comes from the user.
            m_WorkRogue.SetAutoEnabled(chkAutoRogue.Checked);
        }

        private void combRogueZhenxing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the placeholder entry and clears the raid team; a Formation entry becomes
            // the team's save request.
            if (combRogueZhenxing.SelectedIndex == 0)
            {
                m_WorkRogue.selectedTeam = null;
            }
            else
            {
                Formation bz = combRogueZhenxing.SelectedItem as Formation;
                if (bz != null)
                {
                    m_WorkRogue.selectedTeam = bz.GetSaveRequest();
                }
            }
            UpdateZhenxingTips(sender as ComboBox);
        }

        private void btnRogueBuzhen_Click(object sender, EventArgs e)
        {
            FormationForm dlg = new FormationForm(m_user, m_user.Player.Formations);
            dlg.ZhenxingListChanged += new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
            dlg.ShowDialog(this);
            dlg.ZhenxingListChanged -= new GameClient.VoidHandler(m_user.TopForm.BuzhenPage.buzhenDlg_ZhenxingListChanged);
        }

        private void combRogueCityList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo holds plain city names, so the city is looked up by name before its id is
            // stored in the raid task.
            string cityName = (combRogueCityList.SelectedItem as string);

            if (!string.IsNullOrEmpty(cityName))
            {
                CityInfo city = m_user.Player.Map.GetCityByName(cityName);
                if (city != null)
                {
                    m_WorkRogue.cityId = city.id;


                    // Cities in either closed state get a warning; open cities show their raid
                    // product name, or an empty label when it has none.
                    if (city.openStatus == CityMap.OPEN_DISABLE_CLOUD || city.openStatus == CityMap.OPEN_DISABLE_ROAD)
                    {
                        //未开启
                        labelRogueCityInfo.Text = "该城市尚未开启！";
                    }
                    
                    else if (!string.IsNullOrEmpty(city.Product1RealName))
                    {
                        labelRogueCityInfo.Text = "剿匪掉落：" + city.Product1RealName;
                    }
                    else
                    {
                        labelRogueCityInfo.Text ="";
                    }
                }
            }
        }
        #endregion

        #region 黄金讨伐

        private void txtHuangjinTaofaNum_TextChanged(object sender, EventArgs e)
        {
            // Same parse rule as the other number boxes: invalid text stores 0 purchase times.
            int.TryParse(txtHuangjinTaofaNum.Text, out m_WorkElite.HuangjinBuyTimes);
        }

        private void chkHuangjinTaofa_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the task checkboxes this is not held back by m_bUserChanging, so restored
            // settings reach the elite task directly.
            m_WorkElite.HuangjinBuy = this.chkHuangjinTaofa.Checked;
        }

        #endregion

        public DailyAffairPage()
        {
            // Only builds the controls; the tasks and player data arrive later through SetUser.
            InitializeComponent();
        }

        #region ISubPage 成员

        public string TabName
        {
            // Used as the section name for every setting this page reads and writes, so changing
            // it would stop earlier saved values from being found.
            get { return "每日事务II"; }
        }

        #endregion

        private void PageDailAffair2_Load(object sender, EventArgs e)
        {
            // Controls whose values are stored and restored generically by LoadControlSettings and
            // SaveControlSettings; it must exist before LoadUISetting or LoadFromXml run.
            m_UISettingControlList = new List<Control>();
            m_UISettingControlList.Add(chkAutoElite);
            m_UISettingControlList.Add(combEliteDifficult);
            m_UISettingControlList.Add(combEliteFBChapter);
            m_UISettingControlList.Add(combEliteFBStage);
            m_UISettingControlList.Add(txtEliteFBNum);

            m_UISettingControlList.Add(chkAutoMilitia);
            m_UISettingControlList.Add(chkAutoTrainHero);
            m_UISettingControlList.Add(chkAutoLongMarch);
            m_UISettingControlList.Add(combLongMarchBuzhen);
            m_UISettingControlList.Add(combEliteFBBuzhen);
            m_UISettingControlList.Add(combMilitiaBuzhen);
            m_UISettingControlList.Add(chkCorpDonate);
            m_UISettingControlList.Add(txtCorpDonateTimes);
            m_UISettingControlList.Add(chkAutoRogue);

            m_UISettingControlList.Add(combRogueZhenxing);
            m_UISettingControlList.Add(combRogueCityList);
            m_UISettingControlList.Add(combLongMarchGetReward);

            m_UISettingControlList.Add(chkHuangjinTaofa);
            m_UISettingControlList.Add(txtHuangjinTaofaNum);

            // Holds back the task checkboxes until SetUser clears the flag.
            m_bUserChanging = true;
            this.combEliteDifficult.Items.Add("普通");
            this.combEliteDifficult.Items.Add("精英");
            this.combEliteDifficult.Enabled = false;
            // The handler returns early here because m_bInited is still false, so only the UI
            // selection is set; cardsPerTurn is set later when the restored settings select an
            // index again.
            this.combLongMarchGetReward.SelectedIndex = 0; 

            // UpdateZhenxingTips uses this tooltip, so it has to exist before any formation combo
            // changes its selection.
            m_TipsCtrl = new ToolTip();
            m_TipsCtrl.IsBalloon = false;
        }


        /// <summary>
        /// 更新阵型布阵的tips
        /// </summary>
        /// <param name="comb"></param>
        void UpdateZhenxingTips(ComboBox comb)
        {
            // Placeholder strings are not Formations, so choosing one clears the tooltip; a
            // Formation shows its text built from the session's data.
            Formation bz = comb.SelectedItem as Formation;
            if (bz != null)
            {
                m_TipsCtrl.SetToolTip(comb, bz.GetTipsText(m_user));
            }
            else
            {
                m_TipsCtrl.SetToolTip(comb, string.Empty);
            }
        }

        #region ISubPage 成员

        public void SetUser(GameClient _user)
        {
            // Held true through the whole setup so restored checkbox states do not start tasks.
            m_bUserChanging = true;
            // Only the first call builds the tasks and loads settings; later calls do nothing but
            // toggle the flag.
            if (!m_bInited)
            {
                m_user = _user;
                m_WorkElite = new EliteFightTask(m_user);
                m_WorkMilitai = new MilitiaWork(m_user);
                m_WorkHeroTraining = new AutoManorController(m_user);
                m_WorkLongMarch = new LongMarchTask(m_user);
                m_WorkNorthMarch = new NorthMarchTask(m_user);
                m_WorkCorp = new CActionCorp(m_user);
                m_WorkRogue = new AutoRogueAction(m_user);

                InitJiaochangList();
                InitCorpMilitiaCities();
                InitAllHeroList();

                // Only cities that have a raid product name are offered for raids.
                foreach (CityInfo city in m_user.Player.Map.m_CityDict.Values)
                {
                    if (!string.IsNullOrEmpty(city.Product1RealName))  //目前只显示有剿匪奖励的城市
                        combRogueCityList.Items.Add(city.name);
                }

                // Selecting the first difficulty triggers the chain difficulty, chapter list, last
                // chapter, stage list, first stage, reward label.
                this.combEliteDifficult.SelectedIndex = 0;

                // OnExit removes this subscription again.
                m_user.CitySituationUpdated += new GameClient.IntHandler(m_user_CitySituationUpdated);

                // Set before loading settings so UpdateLongMarchFirstHeros and the reward combo
                // handler take part in the restore.
                m_bInited = true;
                LoadUISetting();

            }

            // From here on, checkbox changes act on their tasks.
            m_bUserChanging = false;
        }

        public void LoadUISetting()
        {
            combAddHp.Visible = false;
            combAddMor.Visible = false;
            combTrainHeros.Visible = false;
            // Formation combos get their items first, so LoadControlSettings can restore their
            // selected indices.
            RefreshComboItems();
            string strHeroList = m_user.GetSetting(TabName, "LongMarchHeros");
            m_WorkLongMarch.m_SupplyDict.Clear(); 
            lsvLongMarchHeros.Items.Clear();
            if (!string.IsNullOrEmpty(strHeroList))
            {
                LoadLongMarchHeroDictFromSetting(strHeroList);
            }
            // Saved supply entries are reloaded first and then reordered, putting the current
            // formation's heroes in front.
            UpdateLongMarchFirstHeros();

            // This restore raises the usual change events, so it refills task fields, the chapter
            // and stage chain, and the formation-based reordering.
            m_user.LoadControlSettings(TabName, m_UISettingControlList); 

            //城防军训练要打的城市
            string strTargetMilitiaCities = m_user.GetSetting(TabName, "TrainingMilitia");
            lstTargetMilitiaCities.Items.Clear();
            m_WorkMilitai.TargetMilitiaCities.Clear();
            if (!string.IsNullOrEmpty(strTargetMilitiaCities))
            {
                // Saved value is city ids joined by "#|*"; empty pieces are dropped.
                string[] ids = strTargetMilitiaCities.Split(new string[] { "#|*" }, StringSplitOptions.RemoveEmptyEntries);
                CityInfoVo ci;
                foreach (string id in ids)
                {
                    ci = null;
                    lock (m_user.Player.Corps.OccupiedCities)
                    {
                        foreach (CityInfoVo city in m_user.Player.Corps.OccupiedCities)
                        {
                            // A saved id is kept only when the faction still occupies that city;
                            // other ids are dropped without notice.
                            if (city.cityId.ToString() == id)
                            {
                                ci = city;
                                break;
                            }
                        } 
                    }
                    if (ci != null)
                    {
                        lstTargetMilitiaCities.Items.Add(ci);
                        m_WorkMilitai.TargetMilitiaCities.Add(ci);
                    }
                }
            }

            //校场训练英雄
            string strHeroTraining = m_user.GetSetting(TabName, "HeroTraining");
            // Training entries are applied to rows built by InitJiaochangList, so that has to run
            // first.
            if (!string.IsNullOrEmpty(strHeroTraining))
            {
                LoadHeroTraining(strHeroTraining);
            }
        }

        /// <summary>
        /// 君主互动的出征要求改变事件
        /// </summary>
        /// <param name="n"></param>
        void m_user_CitySituationUpdated(int n)
        {
            // Only notification code 129 is acted on, by asking the north-march task to try
            // joining again; all other codes are ignored.
            if (n == 129)
            {
                m_WorkNorthMarch.RetryJoinNorthMarch();
            }
        }

        /// <summary>
        /// Writes this page's state into xmlDoc, not the other way round: militia targets, training
        /// slots, supply limits, then the generic controls.
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            //保存城防军训练任务的攻击目标信息            
            if (lstTargetMilitiaCities.Items.Count > 0)
            {
                List<string> targetIds = new List<string>();
                CityInfoVo city;
                foreach (object o in lstTargetMilitiaCities.Items)
                {
                    city = o as CityInfoVo;
                    targetIds.Add(city.cityId.ToString());
                }
                // City ids are joined with "#|*", e.g. 12 and 34 give "12#|*34", the form
                // LoadUISetting splits; the value is written only when at least one target exists.
                string strTargetMilitiaCities = string.Join("#|*", targetIds.ToArray());
                m_user.SetSetting(xmlDoc, TabName, "TrainingMilitia", strTargetMilitiaCities);
            }

            //保存校场训练英雄
            string strHeroTraining = BuildHeroTrainingSetting();
            // Stored in the form that LoadHeroTraining reads back.
            m_user.SetSetting(xmlDoc, TabName, "HeroTraining", strHeroTraining);

            //保存都护的补给要求
            string strHeroList = SaveLongMarchHeroLimitDictToSetting();
            // Supply entries are saved in table order, which is the list view order.
            m_user.SetSetting(xmlDoc, TabName, "LongMarchHeros", strHeroList);

            //保存UI上自动加载的那些控件的信息
            m_user.SaveControlSettings(xmlDoc, TabName, m_UISettingControlList);
        }

        /// <summary>
        /// 初始化校场训练英雄
        /// </summary>
        /// <param name="strSetting"></param>
        public void LoadHeroTraining(string strSetting)
        {
            // Expects entries joined by "|", each "enabled#field#heroIdx", e.g.
            // "True#3#105|False#4#-1"; entries without exactly three parts are skipped.
            string[] strVenues = strSetting.Split(new char[] { '|' });
            string[] strItem;
            bool bTraining;
            int venueNo;
            int heroid;
            foreach (string strv in strVenues)
            {
                strItem = strv.Split(new char[] { '#' });
                // Parse failures turn into false or 0; a field that matches no row is ignored.
                if (strItem.Length == 3)
                {
                    bool.TryParse(strItem[0], out bTraining);
                    int.TryParse(strItem[1], out venueNo);
                    int.TryParse(strItem[2], out heroid);
                    foreach (ListViewItem item in lsvJiaochangList.Items)
                    {
                        TrainSlot vData = item.Tag as TrainSlot;
                        if (vData.buildVo.field == venueNo)
                        {
                            vData.Enabled = bTraining;
                            // A hero index of 0 or less, including the -1 that
                            // BuildHeroTrainingSetting writes for an empty slot, clears the hero.
                            if (heroid > 0)
                            {
                                vData.heroVo = m_user.Player.DataManager.FindById(heroid);
                            }
                            else
                            {
                                vData.heroVo = null;
                            }
                            UpdateHeroTrainingLvItem(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces the "|"-joined "enabled#field#heroIdx" string that LoadHeroTraining reads, one
        /// entry per training slot.
        /// </summary>
        public string BuildHeroTrainingSetting()
        {
            List<string> strVenues = new List<string>();
            string strv;
            foreach (TrainSlot vd in m_WorkHeroTraining.TrainSlots.Values)
            {
                // An empty slot is written with hero index -1, which LoadHeroTraining reads back
                // as no hero.
                strv = string.Format("{0}#{1}#{2}", vd.Enabled, vd.buildVo.field, vd.heroVo != null ? vd.heroVo.idx : -1);
                strVenues.Add(strv);
            }
            return string.Join("|", strVenues.ToArray());
        }

        /// <summary>
        /// 加载都护武将数据
        /// </summary>
        /// <param name="strSetting"></param>
        public void LoadLongMarchHeroDictFromSetting(string strSetting)
        {
            // Expects entries joined by "|", each "heroIdx#hpLimit#morLimit", e.g. "105#60#0";
            // entries without exactly three parts are skipped.
            string[] strHeroes = strSetting.Split(new char[] { '|' });
            string[] strItem;
            int heroid, hpLimit, morLimit;
            foreach (string str in strHeroes)
            {
                strItem = str.Split(new char[] { '#' });
                if (strItem.Length == 3)
                {
                    int.TryParse(strItem[0], out heroid);
                    int.TryParse(strItem[1], out hpLimit);
                    int.TryParse(strItem[2], out morLimit);

                    // Heroes the player no longer has are skipped, so their limits are not
                    // restored.
                    HeroInfo hvo = m_user.Player.DataManager.FindById(heroid);
                    if (hvo != null)
                    {
                        LongMarchSupplyOption o = new LongMarchSupplyOption();
                        o.heroIdx = heroid;
                        o.heroName = hvo.nm;
                        o.AddHpLimit = hpLimit;
                        o.AddMorLimit = morLimit;
                        m_WorkLongMarch.m_SupplyDict.Add(o.heroIdx, o);
                        //listview里按顺序添加
                        ListViewItem lvItem = new ListViewItem();
                        lvItem.Tag = o;

                        UpdateLongMarchHeroLvItem(lvItem);
                        lsvLongMarchHeros.Items.Add(lvItem);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one "heroIdx#hp#mor" entry per supply option, joined by "|", in the order
        /// LoadLongMarchHeroDictFromSetting reads.
        /// </summary>
        public string SaveLongMarchHeroLimitDictToSetting()
        {
            List<string> strHeroes = new List<string>();
            string str;
            foreach (LongMarchSupplyOption o in m_WorkLongMarch.m_SupplyDict.Values)
            {
                str = string.Format("{0}#{1}#{2}", o.heroIdx, o.AddHpLimit, o.AddMorLimit);
                strHeroes.Add(str);
            }
            return string.Join("|", strHeroes.ToArray());
        }

        public void OnExit()
        {
            // Undoes the subscription made in SetUser, so the session stops calling into this
            // page.
            m_user.CitySituationUpdated -= new GameClient.IntHandler(m_user_CitySituationUpdated);
            m_UISettingControlList.Clear();
        }

        public void OnPageEnter()
        {
        }

        public void OnPageLeave()
        {
        }
        /// <summary>
        /// 开关一键处理，响应dlg中的一键处理
        /// </summary>
        /// <param name="bDo"></param>
        public void SetActive(bool bDo)
        {
            // Lets the outer dialog start or pause everything through the same path as the button.
            this.m_bAffairDoing = bDo;
            UpdateRunningAffair();
        }

        /// <summary>
        /// 判断是否在处理中
        /// </summary>
        /// <returns></returns>
        public bool CanExit()
        {
            // Returns the running flag, the same value shown by the button's label.
            return m_bAffairDoing;
        }

        public void OnDlgClosed()
        {
            // A closed dialog may have changed the formation list, so the combos are rebuilt.
            RefreshComboItems();
        }

        public void RefreshComboItems()
        {
            // Each selection is remembered by position before clearing; clearing raises
            // SelectedIndexChanged with no Formation selected, which leaves the task settings
            // unchanged.
            int index = combEliteFBBuzhen.SelectedIndex;
            combEliteFBBuzhen.Items.Clear();
            combEliteFBBuzhen.Items.Add("自动匹配");
            int milIndex = this.combMilitiaBuzhen.SelectedIndex;
            this.combMilitiaBuzhen.Items.Clear();
            this.combMilitiaBuzhen.Items.Add("自动匹配");

            int iLongMarchIndex = this.combLongMarchBuzhen.SelectedIndex;
            this.combLongMarchBuzhen.Items.Clear();
            this.combLongMarchBuzhen.Items.Add("最强战力");

            int idxRogueZhenxing = this.combRogueZhenxing.SelectedIndex;
            this.combRogueZhenxing.Items.Clear();
            this.combRogueZhenxing.Items.Add("自动匹配");

            // Every formation combo gets its placeholder first and then the same formations in the
            // same order, so index 0 always means automatic or strongest.
            lock (m_user.Player.Formations.ZhengxingListDict)
            {
                foreach (Formation comb in m_user.Player.Formations.ZhengxingListDict.Values)
                {
                    combEliteFBBuzhen.Items.Add(comb);
                    combMilitiaBuzhen.Items.Add(comb);
                    combLongMarchBuzhen.Items.Add(comb);
                    combRogueZhenxing.Items.Add(comb);
                }
            }
            // An old index is restored only while it is still in range, else the placeholder is
            // chosen; e.g. index 3 with one formation left gives 2 items, so index 0. Restoring
            // raises the change handler, which pushes that entry to the task again.
            if (index >= 0 && index < combEliteFBBuzhen.Items.Count)
            {
                combEliteFBBuzhen.SelectedIndex = index;
            }
            else
            {
                combEliteFBBuzhen.SelectedIndex = 0;
            }
            if (milIndex >= 0 && milIndex < combMilitiaBuzhen.Items.Count)
            {
                combMilitiaBuzhen.SelectedIndex = milIndex;
            }
            else
            {
                combMilitiaBuzhen.SelectedIndex = 0;
            }
            if ((iLongMarchIndex >= 0) && (iLongMarchIndex < this.combLongMarchBuzhen.Items.Count))
            {
                this.combLongMarchBuzhen.SelectedIndex = iLongMarchIndex;
            }
            else
            {
                this.combLongMarchBuzhen.SelectedIndex = 0;
            }
            if (idxRogueZhenxing >= 0 && idxRogueZhenxing < combRogueZhenxing.Items.Count)
            {
                combRogueZhenxing.SelectedIndex = idxRogueZhenxing;
            }
            else
            {
                combRogueZhenxing.SelectedIndex = 0;
            }
        }
        #endregion

        /// <summary>
        /// 根据选定的难度初始化章节列表
        /// </summary>
        void InitEliteGroupList()
        {
            // Can be reached through the difficulty combo before SetUser, when there is no session
            // to read from.
            if (m_user == null)
                return;
            string c = combEliteDifficult.SelectedItem as string;
            combEliteFBChapter.Items.Clear();

            // "精英" lists elite groups open at the player's level; any other difficulty lists stage
            // prize chapters.
            if (c == "精英")
            {
                //组合1
                List<EliteFBGroup2Config> ecgs = m_user.Config.GetEliteFB2GroupsByLevel(m_user.Player.Resource.LEVEL);
                foreach (EliteFBGroup2Config evo in ecgs)
                {
                    combEliteFBChapter.Items.Add(evo);
                }
            }
            else
            {
                //组合2
                List<StagePrizeConfig> sgcs = m_user.Config.GetEliteFBGroupsByLevel(m_user.Player.Resource.LEVEL);
                foreach (StagePrizeConfig sg2 in sgcs)
                {
                    combEliteFBChapter.Items.Add(sg2);
                }
            }
            // Selecting a chapter raises SelectedIndexChanged, which fills the stage list; with no
            // chapters the stage list keeps its old items.
            if (combEliteFBChapter.Items.Count > 0)
            {
                //选中最后一个章节
                combEliteFBChapter.SelectedIndex = combEliteFBChapter.Items.Count - 1;
            }
        }
        //根据制定的章节显示关卡列表
        void InitEliteStageList()
        {
            // Stores the chapter in the elite task, then fills the stages from the table that
            // matches the chapter's type.
            FightBaseConfig bs = combEliteFBChapter.SelectedItem as FightBaseConfig;
            if (bs != null)
            {
                m_WorkElite.StageConfig = bs;
                combEliteFBStage.Items.Clear();
                // Chapters from the stage prize table list EliteFBOneConfig stages; elite groups
                // list EliteFBDetail2Config stages.
                if (bs is StagePrizeConfig)
                {
                    List<EliteFBOneConfig> fb1s = m_user.Config.GetEliteFBDetailsByGroup(bs as StagePrizeConfig);
                    foreach (EliteFBOneConfig c in fb1s)
                    {
                        combEliteFBStage.Items.Add(c);
                    }
                }
                else if (bs is EliteFBGroup2Config)
                {
                    List<EliteFBDetail2Config> fb2s = m_user.Config.GetEliteFB2ByGroup(bs as EliteFBGroup2Config);
                    foreach (EliteFBDetail2Config c in fb2s)
                    {
                        combEliteFBStage.Items.Add(c);
                    }
                }
                // Selecting the first stage raises the stage handler, which sets the battle config
                // and the reward label.
                if (combEliteFBStage.Items.Count > 0)
                {
                    combEliteFBStage.SelectedIndex = 0;
                }
            }
        }
    }
}
