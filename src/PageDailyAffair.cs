/*
 * 每日事务I, the assist panel's first tab. It holds the switches of the daily workers no other page
 * drives: mail attachments (EmailCollectAction), the team dungeon 奉旨讨伐 with its per-resource
 * rules (TeamDuplicateAction), sparring with named heroes (CActionVisitHero), manor harvest and
 * armament production (AutoManorController) and the daily feast task count
 * (FeastAutomation.DoJiuyanTask). The first SetUser creates the workers, restores the saved control
 * states, the production list and the dungeon rules, and switches on every checked worker;
 * afterwards each switch goes straight to its worker, and SetActive switches the checked ones on
 * again. Settings are saved under TabName as control states plus two serialized lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
    internal class PageDailyAffair : UserControl, ISubPage
    {
        private GameClient m_User;
        /// <summary>
        /// Controls whose states are saved and restored under TabName.
        /// </summary>
        private List<Control> m_SettingControls = new List<Control>();
        private bool m_bInited = false;
        /// <summary>
        /// Mutes the switch handlers while SetUser restores the saved states; SetUser applies the
        /// restored switches itself afterwards.
        /// </summary>
        private bool m_bLoading = true;

        private EmailCollectAction m_WorkEmail;
        private TeamDuplicateAction m_WorkTeamDuplicate;
        private CActionVisitHero m_WorkVisitHero;
        private AutoManorController m_WorkManor;
        private FeastAutomation m_Feast;

        /// <summary>
        /// The armaments offered in combArmament, index for index.
        /// </summary>
        private List<ItemConfig> m_Armaments = new List<ItemConfig>();

        private GroupBox grpOther;
        private CheckBox chkAutoCollectEmail;
        private CheckBox chkJiuyanTask;
        private GroupBox grpManor;
        private CheckBox chkAutoHarvest;
        private CheckBox chkAutoProduce;
        private ListView lsvProduceItems;
        private ColumnHeader colArmament;
        private ColumnHeader colGoldCost;
        private ComboBox combArmament;
        private Label labelProduceGold;
        private NumberTextBox txtProduceGold;
        private Button btnAddProduce;
        private Button btnRemoveProduce;
        private GroupBox grpVisitHero;
        private CheckBox chkAutoVisitHero;
        private Label labelVisitHeros;
        private TextBox txtVisitHeros;
        private CheckBox chkVisitToast;
        private Label labelMaxVisits;
        private NumberTextBox txtMaxVisits;
        private Label labelVisitBuzhen;
        private ComboBox combVisitBuzhen;
        private GroupBox grpTeamDuplicate;
        private CheckBox chkTeamDuplicate;
        private ListView lsvDupLimits;
        private ColumnHeader colDupResource;
        private ColumnHeader colDupDouble;
        private ColumnHeader colDupMinLevel;
        private ColumnHeader colDupMaxLevel;
        private CheckBox chkDupNeedDouble;
        private Label labelDupLevel;
        private NumberTextBox txtDupMinLevel;
        private NumberTextBox txtDupMaxLevel;
        private Button btnDupLimitModify;

        public PageDailyAffair()
        {
            InitializeComponent();

            m_SettingControls.Add(chkAutoCollectEmail);
            m_SettingControls.Add(chkJiuyanTask);
            m_SettingControls.Add(chkAutoHarvest);
            m_SettingControls.Add(chkAutoProduce);
            m_SettingControls.Add(chkAutoVisitHero);
            m_SettingControls.Add(txtVisitHeros);
            m_SettingControls.Add(chkVisitToast);
            m_SettingControls.Add(txtMaxVisits);
            m_SettingControls.Add(combVisitBuzhen);
            m_SettingControls.Add(chkTeamDuplicate);
        }

        #region ISubPage 成员

        public string TabName
        {
            get
            {
                return "每日事务I";
            }
        }

        public void SetUser(GameClient _user)
        {
            m_bLoading = true;
            if (!m_bInited)
            {
                m_User = _user;
                m_WorkEmail = new EmailCollectAction(m_User);
                m_WorkTeamDuplicate = new TeamDuplicateAction(m_User);
                m_WorkTeamDuplicate.InitLimitDict(m_User.Player.Resource.LEVEL);
                m_WorkVisitHero = new CActionVisitHero(m_User);
                m_WorkManor = new AutoManorController(m_User);
                m_Feast = new FeastAutomation(m_User);

                m_Armaments = m_User.Config.GetItemListByType(ItemTypeEnumNum.Armament);
                foreach (ItemConfig item in m_Armaments)
                {
                    combArmament.Items.Add(item.showName);
                }
                if (combArmament.Items.Count > 0)
                {
                    combArmament.SelectedIndex = 0;
                }

                // The formation combo is filled before the saved index is restored.
                RefreshBuzhenList();
                LoadUISetting();
                m_bInited = true;
                m_bLoading = false;

                // The restored switches were muted above, so they are applied here.
                SetActive(true);
            }
            m_bLoading = false;
        }

        public void LoadUISetting()
        {
            m_User.LoadControlSettings(TabName, m_SettingControls);

            m_WorkManor.ProduceItems.Clear();
            lsvProduceItems.Items.Clear();
            string strProduce = m_User.GetSetting(TabName, "ProduceItems");
            if (!string.IsNullOrEmpty(strProduce))
            {
                // Entries "name$Enabled$goldCost", as ProduceJunxieItemInfo.GetSetting writes them.
                foreach (string strItem in strProduce.Split('|'))
                {
                    string[] arr = strItem.Split('$');
                    if (arr.Length != 3)
                    {
                        continue;
                    }
                    ProduceJunxieItemInfo info = new ProduceJunxieItemInfo();
                    info.ItemName = arr[0];
                    bool.TryParse(arr[1], out info.Enabled);
                    int.TryParse(arr[2], out info.goldCost);
                    AddProduceItem(info);
                }
            }

            string strLimit = m_User.GetSetting(TabName, "TeamDuplicateLimit");
            if (!string.IsNullOrEmpty(strLimit))
            {
                m_WorkTeamDuplicate.LoadLimitDictFromSetting(strLimit);
            }
            UpdateDupLimitList();
        }

        /// <summary>
        /// 保存UI上的配置
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            m_User.SaveControlSettings(xmlDoc, TabName, m_SettingControls);

            List<string> items = new List<string>();
            foreach (ProduceJunxieItemInfo info in m_WorkManor.ProduceItems)
            {
                items.Add(info.GetSetting());
            }
            m_User.SetSetting(xmlDoc, TabName, "ProduceItems", string.Join("|", items.ToArray()));
            m_User.SetSetting(xmlDoc, TabName, "TeamDuplicateLimit", m_WorkTeamDuplicate.GetLimitSettingString());
        }

        public void OnExit()
        {
            m_SettingControls.Clear();
        }

        public void OnPageEnter()
        {
        }

        public void OnPageLeave()
        {
        }

        /// <summary>
        /// Switches on every checked worker; unchecked ones keep their state.
        /// </summary>
        public void SetActive(bool bDo)
        {
            if (chkAutoCollectEmail.Checked)
            {
                m_WorkEmail.SetAutoCollect(true);
            }
            if (chkTeamDuplicate.Checked)
            {
                m_WorkTeamDuplicate.SetAutoMode(true);
            }
            if (chkAutoVisitHero.Checked)
            {
                StartVisitHero();
            }
            if (chkAutoHarvest.Checked)
            {
                m_WorkManor.SetAutoHarvest(true);
            }
            if (chkAutoProduce.Checked)
            {
                m_WorkManor.SetAutoProduce(true);
            }
            if (chkJiuyanTask.Checked)
            {
                new Thread(new ThreadStart(m_Feast.DoJiuyanTask)).Start();
            }
        }

        public bool CanExit()
        {
            return chkAutoCollectEmail.Checked || chkTeamDuplicate.Checked || chkAutoVisitHero.Checked
                || chkAutoHarvest.Checked || chkAutoProduce.Checked;
        }

        #endregion

        /// <summary>
        /// 刷新阵型列表
        /// </summary>
        public void RefreshBuzhenList()
        {
            int index = combVisitBuzhen.SelectedIndex;
            combVisitBuzhen.Items.Clear();
            combVisitBuzhen.Items.Add("自动匹配");
            lock (m_User.Player.Formations.ZhengxingListDict)
            {
                foreach (Formation comb in m_User.Player.Formations.ZhengxingListDict.Values)
                {
                    combVisitBuzhen.Items.Add(comb);
                }
            }
            if (index >= 0 && index < combVisitBuzhen.Items.Count)
            {
                combVisitBuzhen.SelectedIndex = index;
            }
            else
            {
                combVisitBuzhen.SelectedIndex = 0;
            }
        }

        #region 邮件 酒宴任务

        private void chkAutoCollectEmail_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            m_WorkEmail.SetAutoCollect(chkAutoCollectEmail.Checked);
        }

        private void chkJiuyanTask_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            if (chkJiuyanTask.Checked)
            {
                new Thread(new ThreadStart(m_Feast.DoJiuyanTask)).Start();
            }
        }

        #endregion

        #region 封地收获 生产军械

        private void chkAutoHarvest_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            m_WorkManor.SetAutoHarvest(chkAutoHarvest.Checked);
        }

        private void chkAutoProduce_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            m_WorkManor.SetAutoProduce(chkAutoProduce.Checked);
        }

        private void AddProduceItem(ProduceJunxieItemInfo info)
        {
            m_WorkManor.ProduceItems.Add(info);
            ItemConfig config = m_User.Config.getItemByItemID(info.ItemName);
            ListViewItem lvItem = new ListViewItem(config != null ? config.showName : info.ItemName);
            lvItem.SubItems.Add(info.goldCost.ToString());
            lvItem.Tag = info;
            lvItem.Checked = info.Enabled;
            lsvProduceItems.Items.Add(lvItem);
        }

        private void btnAddProduce_Click(object sender, EventArgs e)
        {
            int i = combArmament.SelectedIndex;
            if (i < 0 || i >= m_Armaments.Count)
            {
                return;
            }
            foreach (ProduceJunxieItemInfo item in m_WorkManor.ProduceItems)
            {
                if (item.ItemName == m_Armaments[i].nameId)
                {
                    return;
                }
            }
            ProduceJunxieItemInfo info = new ProduceJunxieItemInfo();
            info.ItemName = m_Armaments[i].nameId;
            int.TryParse(txtProduceGold.Text, out info.goldCost);
            AddProduceItem(info);
        }

        private void btnRemoveProduce_Click(object sender, EventArgs e)
        {
            if (lsvProduceItems.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem lvItem = lsvProduceItems.SelectedItems[0];
            m_WorkManor.ProduceItems.Remove(lvItem.Tag as ProduceJunxieItemInfo);
            lsvProduceItems.Items.Remove(lvItem);
        }

        private void lsvProduceItems_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ProduceJunxieItemInfo info = e.Item.Tag as ProduceJunxieItemInfo;
            if (info != null)
            {
                info.Enabled = e.Item.Checked;
            }
        }

        #endregion

        #region 切磋英雄

        /// <summary>
        /// Hands the typed names to the worker and starts it; names are separated by commas or
        /// spaces.
        /// </summary>
        private void StartVisitHero()
        {
            string[] names = txtVisitHeros.Text.Split(new char[] { ',', '，', ' ', ';', '；' }, StringSplitOptions.RemoveEmptyEntries);
            m_WorkVisitHero.SetHeroes(new List<string>(names));
            m_WorkVisitHero.SetAutoVisit(true);
        }

        private void chkAutoVisitHero_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            if (chkAutoVisitHero.Checked)
            {
                StartVisitHero();
            }
            else
            {
                m_WorkVisitHero.SetAutoVisit(false);
            }
        }

        private void chkVisitToast_CheckedChanged(object sender, EventArgs e)
        {
            m_WorkVisitHero.ToastEnabled = chkVisitToast.Checked;
        }

        private void txtMaxVisits_TextChanged(object sender, EventArgs e)
        {
            int.TryParse(txtMaxVisits.Text, out m_WorkVisitHero.MaxVisits);
        }

        private void combVisitBuzhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            Formation bz = combVisitBuzhen.SelectedItem as Formation;
            m_WorkVisitHero.SaveFormation = (bz != null) ? bz.GetSaveRequest() : null;
        }

        #endregion

        #region 奉旨讨伐

        private void chkTeamDuplicate_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading)
                return;
            m_WorkTeamDuplicate.SetAutoMode(chkTeamDuplicate.Checked);
        }

        private void UpdateDupLimitList()
        {
            lsvDupLimits.Items.Clear();
            foreach (TeamDuplicateLimitInfo info in m_WorkTeamDuplicate.m_ProcessLimitDict.Values)
            {
                ListViewItem lvItem = new ListViewItem(info.ListViewItemsString);
                lvItem.Tag = info;
                lvItem.Checked = info.CheckOn;
                lsvDupLimits.Items.Add(lvItem);
            }
        }

        private void lsvDupLimits_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            TeamDuplicateLimitInfo info = e.Item.Tag as TeamDuplicateLimitInfo;
            if (info != null)
            {
                info.CheckOn = e.Item.Checked;
            }
        }

        private void lsvDupLimits_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            TeamDuplicateLimitInfo info = e.Item.Tag as TeamDuplicateLimitInfo;
            if (info != null && e.IsSelected)
            {
                chkDupNeedDouble.Checked = info.NeedDouble != 0;
                txtDupMinLevel.Text = info.MinLevel.ToString();
                txtDupMaxLevel.Text = info.MaxLevel.ToString();
            }
        }

        private void btnDupLimitModify_Click(object sender, EventArgs e)
        {
            if (lsvDupLimits.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem lvItem = lsvDupLimits.SelectedItems[0];
            TeamDuplicateLimitInfo info = lvItem.Tag as TeamDuplicateLimitInfo;
            info.NeedDouble = chkDupNeedDouble.Checked ? 1 : 0;
            int.TryParse(txtDupMinLevel.Text, out info.MinLevel);
            int.TryParse(txtDupMaxLevel.Text, out info.MaxLevel);
            string[] texts = info.ListViewItemsString;
            for (int i = 1; i < texts.Length; i++)
            {
                lvItem.SubItems[i].Text = texts[i];
            }
        }

        #endregion

        private void InitializeComponent()
        {
            this.grpOther = new GroupBox();
            this.chkAutoCollectEmail = new CheckBox();
            this.chkJiuyanTask = new CheckBox();
            this.grpManor = new GroupBox();
            this.chkAutoHarvest = new CheckBox();
            this.chkAutoProduce = new CheckBox();
            this.lsvProduceItems = new ListView();
            this.colArmament = new ColumnHeader();
            this.colGoldCost = new ColumnHeader();
            this.combArmament = new ComboBox();
            this.labelProduceGold = new Label();
            this.txtProduceGold = new NumberTextBox();
            this.btnAddProduce = new Button();
            this.btnRemoveProduce = new Button();
            this.grpVisitHero = new GroupBox();
            this.chkAutoVisitHero = new CheckBox();
            this.labelVisitHeros = new Label();
            this.txtVisitHeros = new TextBox();
            this.chkVisitToast = new CheckBox();
            this.labelMaxVisits = new Label();
            this.txtMaxVisits = new NumberTextBox();
            this.labelVisitBuzhen = new Label();
            this.combVisitBuzhen = new ComboBox();
            this.grpTeamDuplicate = new GroupBox();
            this.chkTeamDuplicate = new CheckBox();
            this.lsvDupLimits = new ListView();
            this.colDupResource = new ColumnHeader();
            this.colDupDouble = new ColumnHeader();
            this.colDupMinLevel = new ColumnHeader();
            this.colDupMaxLevel = new ColumnHeader();
            this.chkDupNeedDouble = new CheckBox();
            this.labelDupLevel = new Label();
            this.txtDupMinLevel = new NumberTextBox();
            this.txtDupMaxLevel = new NumberTextBox();
            this.btnDupLimitModify = new Button();
            this.grpOther.SuspendLayout();
            this.grpManor.SuspendLayout();
            this.grpVisitHero.SuspendLayout();
            this.grpTeamDuplicate.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpOther
            // 
            this.grpOther.Controls.Add(this.chkAutoCollectEmail);
            this.grpOther.Controls.Add(this.chkJiuyanTask);
            this.grpOther.Location = new Point(8, 8);
            this.grpOther.Name = "grpOther";
            this.grpOther.Size = new Size(360, 50);
            this.grpOther.TabIndex = 0;
            this.grpOther.TabStop = false;
            this.grpOther.Text = "邮件与酒宴";
            // 
            // chkAutoCollectEmail
            // 
            this.chkAutoCollectEmail.AutoSize = true;
            this.chkAutoCollectEmail.Location = new Point(12, 21);
            this.chkAutoCollectEmail.Name = "chkAutoCollectEmail";
            this.chkAutoCollectEmail.Size = new Size(122, 17);
            this.chkAutoCollectEmail.TabIndex = 0;
            this.chkAutoCollectEmail.Text = "自动收取邮件附件";
            this.chkAutoCollectEmail.UseVisualStyleBackColor = true;
            this.chkAutoCollectEmail.CheckedChanged += new EventHandler(this.chkAutoCollectEmail_CheckedChanged);
            // 
            // chkJiuyanTask
            // 
            this.chkJiuyanTask.AutoSize = true;
            this.chkJiuyanTask.Location = new Point(180, 21);
            this.chkJiuyanTask.Name = "chkJiuyanTask";
            this.chkJiuyanTask.Size = new Size(122, 17);
            this.chkJiuyanTask.TabIndex = 1;
            this.chkJiuyanTask.Text = "完成每日酒宴任务";
            this.chkJiuyanTask.UseVisualStyleBackColor = true;
            this.chkJiuyanTask.CheckedChanged += new EventHandler(this.chkJiuyanTask_CheckedChanged);
            // 
            // grpManor
            // 
            this.grpManor.Controls.Add(this.chkAutoHarvest);
            this.grpManor.Controls.Add(this.chkAutoProduce);
            this.grpManor.Controls.Add(this.lsvProduceItems);
            this.grpManor.Controls.Add(this.combArmament);
            this.grpManor.Controls.Add(this.labelProduceGold);
            this.grpManor.Controls.Add(this.txtProduceGold);
            this.grpManor.Controls.Add(this.btnAddProduce);
            this.grpManor.Controls.Add(this.btnRemoveProduce);
            this.grpManor.Location = new Point(8, 64);
            this.grpManor.Name = "grpManor";
            this.grpManor.Size = new Size(360, 250);
            this.grpManor.TabIndex = 1;
            this.grpManor.TabStop = false;
            this.grpManor.Text = "封地";
            // 
            // chkAutoHarvest
            // 
            this.chkAutoHarvest.AutoSize = true;
            this.chkAutoHarvest.Location = new Point(12, 21);
            this.chkAutoHarvest.Name = "chkAutoHarvest";
            this.chkAutoHarvest.Size = new Size(98, 17);
            this.chkAutoHarvest.TabIndex = 0;
            this.chkAutoHarvest.Text = "自动收获封地";
            this.chkAutoHarvest.UseVisualStyleBackColor = true;
            this.chkAutoHarvest.CheckedChanged += new EventHandler(this.chkAutoHarvest_CheckedChanged);
            // 
            // chkAutoProduce
            // 
            this.chkAutoProduce.AutoSize = true;
            this.chkAutoProduce.Location = new Point(180, 21);
            this.chkAutoProduce.Name = "chkAutoProduce";
            this.chkAutoProduce.Size = new Size(98, 17);
            this.chkAutoProduce.TabIndex = 1;
            this.chkAutoProduce.Text = "自动生产军械";
            this.chkAutoProduce.UseVisualStyleBackColor = true;
            this.chkAutoProduce.CheckedChanged += new EventHandler(this.chkAutoProduce_CheckedChanged);
            // 
            // lsvProduceItems
            // 
            this.lsvProduceItems.CheckBoxes = true;
            this.lsvProduceItems.Columns.AddRange(new ColumnHeader[] {
            this.colArmament,
            this.colGoldCost});
            this.lsvProduceItems.FullRowSelect = true;
            this.lsvProduceItems.GridLines = true;
            this.lsvProduceItems.HideSelection = false;
            this.lsvProduceItems.Location = new Point(180, 46);
            this.lsvProduceItems.MultiSelect = false;
            this.lsvProduceItems.Name = "lsvProduceItems";
            this.lsvProduceItems.Size = new Size(168, 192);
            this.lsvProduceItems.TabIndex = 7;
            this.lsvProduceItems.UseCompatibleStateImageBehavior = false;
            this.lsvProduceItems.View = View.Details;
            this.lsvProduceItems.ItemChecked += new ItemCheckedEventHandler(this.lsvProduceItems_ItemChecked);
            // 
            // colArmament
            // 
            this.colArmament.Text = "生产军械";
            this.colArmament.Width = 100;
            // 
            // colGoldCost
            // 
            this.colGoldCost.Text = "消耗黄金";
            this.colGoldCost.Width = 62;
            // 
            // combArmament
            // 
            this.combArmament.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combArmament.FormattingEnabled = true;
            this.combArmament.Location = new Point(12, 46);
            this.combArmament.Name = "combArmament";
            this.combArmament.Size = new Size(150, 21);
            this.combArmament.TabIndex = 2;
            // 
            // labelProduceGold
            // 
            this.labelProduceGold.AutoSize = true;
            this.labelProduceGold.Location = new Point(12, 78);
            this.labelProduceGold.Name = "labelProduceGold";
            this.labelProduceGold.Size = new Size(55, 13);
            this.labelProduceGold.TabIndex = 3;
            this.labelProduceGold.Text = "消耗黄金";
            // 
            // txtProduceGold
            // 
            this.txtProduceGold.Location = new Point(80, 75);
            this.txtProduceGold.Name = "txtProduceGold";
            this.txtProduceGold.Size = new Size(82, 20);
            this.txtProduceGold.TabIndex = 4;
            this.txtProduceGold.Text = "0";
            // 
            // btnAddProduce
            // 
            this.btnAddProduce.Location = new Point(12, 104);
            this.btnAddProduce.Name = "btnAddProduce";
            this.btnAddProduce.Size = new Size(70, 23);
            this.btnAddProduce.TabIndex = 5;
            this.btnAddProduce.Text = "添加 >>";
            this.btnAddProduce.UseVisualStyleBackColor = true;
            this.btnAddProduce.Click += new EventHandler(this.btnAddProduce_Click);
            // 
            // btnRemoveProduce
            // 
            this.btnRemoveProduce.Location = new Point(92, 104);
            this.btnRemoveProduce.Name = "btnRemoveProduce";
            this.btnRemoveProduce.Size = new Size(70, 23);
            this.btnRemoveProduce.TabIndex = 6;
            this.btnRemoveProduce.Text = "删除";
            this.btnRemoveProduce.UseVisualStyleBackColor = true;
            this.btnRemoveProduce.Click += new EventHandler(this.btnRemoveProduce_Click);
            // 
            // grpVisitHero
            // 
            this.grpVisitHero.Controls.Add(this.chkAutoVisitHero);
            this.grpVisitHero.Controls.Add(this.labelVisitHeros);
            this.grpVisitHero.Controls.Add(this.txtVisitHeros);
            this.grpVisitHero.Controls.Add(this.chkVisitToast);
            this.grpVisitHero.Controls.Add(this.labelMaxVisits);
            this.grpVisitHero.Controls.Add(this.txtMaxVisits);
            this.grpVisitHero.Controls.Add(this.labelVisitBuzhen);
            this.grpVisitHero.Controls.Add(this.combVisitBuzhen);
            this.grpVisitHero.Location = new Point(378, 8);
            this.grpVisitHero.Name = "grpVisitHero";
            this.grpVisitHero.Size = new Size(370, 130);
            this.grpVisitHero.TabIndex = 2;
            this.grpVisitHero.TabStop = false;
            this.grpVisitHero.Text = "切磋天下英雄";
            // 
            // chkAutoVisitHero
            // 
            this.chkAutoVisitHero.AutoSize = true;
            this.chkAutoVisitHero.Location = new Point(12, 21);
            this.chkAutoVisitHero.Name = "chkAutoVisitHero";
            this.chkAutoVisitHero.Size = new Size(98, 17);
            this.chkAutoVisitHero.TabIndex = 0;
            this.chkAutoVisitHero.Text = "自动切磋英雄";
            this.chkAutoVisitHero.UseVisualStyleBackColor = true;
            this.chkAutoVisitHero.CheckedChanged += new EventHandler(this.chkAutoVisitHero_CheckedChanged);
            // 
            // chkVisitToast
            // 
            this.chkVisitToast.AutoSize = true;
            this.chkVisitToast.Location = new Point(180, 21);
            this.chkVisitToast.Name = "chkVisitToast";
            this.chkVisitToast.Size = new Size(98, 17);
            this.chkVisitToast.TabIndex = 1;
            this.chkVisitToast.Text = "切磋前先敬酒";
            this.chkVisitToast.UseVisualStyleBackColor = true;
            this.chkVisitToast.CheckedChanged += new EventHandler(this.chkVisitToast_CheckedChanged);
            // 
            // labelVisitHeros
            // 
            this.labelVisitHeros.AutoSize = true;
            this.labelVisitHeros.Location = new Point(12, 49);
            this.labelVisitHeros.Name = "labelVisitHeros";
            this.labelVisitHeros.Size = new Size(55, 13);
            this.labelVisitHeros.TabIndex = 2;
            this.labelVisitHeros.Text = "英雄名称";
            // 
            // txtVisitHeros
            // 
            this.txtVisitHeros.Location = new Point(80, 46);
            this.txtVisitHeros.Name = "txtVisitHeros";
            this.txtVisitHeros.Size = new Size(278, 20);
            this.txtVisitHeros.TabIndex = 3;
            // 
            // labelMaxVisits
            // 
            this.labelMaxVisits.AutoSize = true;
            this.labelMaxVisits.Location = new Point(12, 76);
            this.labelMaxVisits.Name = "labelMaxVisits";
            this.labelMaxVisits.Size = new Size(55, 13);
            this.labelMaxVisits.TabIndex = 4;
            this.labelMaxVisits.Text = "最多次数";
            // 
            // txtMaxVisits
            // 
            this.txtMaxVisits.Location = new Point(80, 73);
            this.txtMaxVisits.Name = "txtMaxVisits";
            this.txtMaxVisits.Size = new Size(60, 20);
            this.txtMaxVisits.TabIndex = 5;
            this.txtMaxVisits.Text = "15";
            this.txtMaxVisits.TextChanged += new EventHandler(this.txtMaxVisits_TextChanged);
            // 
            // labelVisitBuzhen
            // 
            this.labelVisitBuzhen.AutoSize = true;
            this.labelVisitBuzhen.Location = new Point(12, 103);
            this.labelVisitBuzhen.Name = "labelVisitBuzhen";
            this.labelVisitBuzhen.Size = new Size(55, 13);
            this.labelVisitBuzhen.TabIndex = 6;
            this.labelVisitBuzhen.Text = "出战阵型";
            // 
            // combVisitBuzhen
            // 
            this.combVisitBuzhen.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combVisitBuzhen.FormattingEnabled = true;
            this.combVisitBuzhen.Location = new Point(80, 100);
            this.combVisitBuzhen.Name = "combVisitBuzhen";
            this.combVisitBuzhen.Size = new Size(150, 21);
            this.combVisitBuzhen.TabIndex = 7;
            this.combVisitBuzhen.SelectedIndexChanged += new EventHandler(this.combVisitBuzhen_SelectedIndexChanged);
            // 
            // grpTeamDuplicate
            // 
            this.grpTeamDuplicate.Controls.Add(this.chkTeamDuplicate);
            this.grpTeamDuplicate.Controls.Add(this.lsvDupLimits);
            this.grpTeamDuplicate.Controls.Add(this.chkDupNeedDouble);
            this.grpTeamDuplicate.Controls.Add(this.labelDupLevel);
            this.grpTeamDuplicate.Controls.Add(this.txtDupMinLevel);
            this.grpTeamDuplicate.Controls.Add(this.txtDupMaxLevel);
            this.grpTeamDuplicate.Controls.Add(this.btnDupLimitModify);
            this.grpTeamDuplicate.Location = new Point(378, 144);
            this.grpTeamDuplicate.Name = "grpTeamDuplicate";
            this.grpTeamDuplicate.Size = new Size(370, 200);
            this.grpTeamDuplicate.TabIndex = 3;
            this.grpTeamDuplicate.TabStop = false;
            this.grpTeamDuplicate.Text = "奉旨讨伐";
            // 
            // chkTeamDuplicate
            // 
            this.chkTeamDuplicate.AutoSize = true;
            this.chkTeamDuplicate.Location = new Point(12, 21);
            this.chkTeamDuplicate.Name = "chkTeamDuplicate";
            this.chkTeamDuplicate.Size = new Size(98, 17);
            this.chkTeamDuplicate.TabIndex = 0;
            this.chkTeamDuplicate.Text = "自动奉旨讨伐";
            this.chkTeamDuplicate.UseVisualStyleBackColor = true;
            this.chkTeamDuplicate.CheckedChanged += new EventHandler(this.chkTeamDuplicate_CheckedChanged);
            // 
            // lsvDupLimits
            // 
            this.lsvDupLimits.CheckBoxes = true;
            this.lsvDupLimits.Columns.AddRange(new ColumnHeader[] {
            this.colDupResource,
            this.colDupDouble,
            this.colDupMinLevel,
            this.colDupMaxLevel});
            this.lsvDupLimits.FullRowSelect = true;
            this.lsvDupLimits.GridLines = true;
            this.lsvDupLimits.HideSelection = false;
            this.lsvDupLimits.Location = new Point(12, 46);
            this.lsvDupLimits.MultiSelect = false;
            this.lsvDupLimits.Name = "lsvDupLimits";
            this.lsvDupLimits.Size = new Size(250, 140);
            this.lsvDupLimits.TabIndex = 1;
            this.lsvDupLimits.UseCompatibleStateImageBehavior = false;
            this.lsvDupLimits.View = View.Details;
            this.lsvDupLimits.ItemChecked += new ItemCheckedEventHandler(this.lsvDupLimits_ItemChecked);
            this.lsvDupLimits.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lsvDupLimits_ItemSelectionChanged);
            // 
            // colDupResource
            // 
            this.colDupResource.Text = "奖励资源";
            this.colDupResource.Width = 70;
            // 
            // colDupDouble
            // 
            this.colDupDouble.Text = "双倍";
            this.colDupDouble.Width = 60;
            // 
            // colDupMinLevel
            // 
            this.colDupMinLevel.Text = "最低等级";
            this.colDupMinLevel.Width = 55;
            // 
            // colDupMaxLevel
            // 
            this.colDupMaxLevel.Text = "最高等级";
            this.colDupMaxLevel.Width = 55;
            // 
            // chkDupNeedDouble
            // 
            this.chkDupNeedDouble.AutoSize = true;
            this.chkDupNeedDouble.Location = new Point(272, 48);
            this.chkDupNeedDouble.Name = "chkDupNeedDouble";
            this.chkDupNeedDouble.Size = new Size(74, 17);
            this.chkDupNeedDouble.TabIndex = 2;
            this.chkDupNeedDouble.Text = "只打双倍";
            this.chkDupNeedDouble.UseVisualStyleBackColor = true;
            // 
            // labelDupLevel
            // 
            this.labelDupLevel.AutoSize = true;
            this.labelDupLevel.Location = new Point(272, 74);
            this.labelDupLevel.Name = "labelDupLevel";
            this.labelDupLevel.Size = new Size(55, 13);
            this.labelDupLevel.TabIndex = 3;
            this.labelDupLevel.Text = "等级范围";
            // 
            // txtDupMinLevel
            // 
            this.txtDupMinLevel.Location = new Point(272, 92);
            this.txtDupMinLevel.Name = "txtDupMinLevel";
            this.txtDupMinLevel.Size = new Size(40, 20);
            this.txtDupMinLevel.TabIndex = 4;
            // 
            // txtDupMaxLevel
            // 
            this.txtDupMaxLevel.Location = new Point(318, 92);
            this.txtDupMaxLevel.Name = "txtDupMaxLevel";
            this.txtDupMaxLevel.Size = new Size(40, 20);
            this.txtDupMaxLevel.TabIndex = 5;
            // 
            // btnDupLimitModify
            // 
            this.btnDupLimitModify.Location = new Point(272, 120);
            this.btnDupLimitModify.Name = "btnDupLimitModify";
            this.btnDupLimitModify.Size = new Size(86, 23);
            this.btnDupLimitModify.TabIndex = 6;
            this.btnDupLimitModify.Text = "修改";
            this.btnDupLimitModify.UseVisualStyleBackColor = true;
            this.btnDupLimitModify.Click += new EventHandler(this.btnDupLimitModify_Click);
            // 
            // PageDailyAffair
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.grpOther);
            this.Controls.Add(this.grpManor);
            this.Controls.Add(this.grpVisitHero);
            this.Controls.Add(this.grpTeamDuplicate);
            this.Name = "PageDailyAffair";
            this.Size = new Size(760, 496);
            this.grpOther.ResumeLayout(false);
            this.grpOther.PerformLayout();
            this.grpManor.ResumeLayout(false);
            this.grpManor.PerformLayout();
            this.grpVisitHero.ResumeLayout(false);
            this.grpVisitHero.PerformLayout();
            this.grpTeamDuplicate.ResumeLayout(false);
            this.grpTeamDuplicate.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
