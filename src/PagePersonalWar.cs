/*
 * Lets the user set up automatic personal city battles and passes every change straight to one
 * PersonalCityWarAction. The Load handler collects the four team combos and the controls whose
 * values are persisted. SetUser, on its first call only, creates the action, fills the alliance
 * and city pickers and calls LoadUISetting, so the handlers that use the action do nothing until
 * then. The target list is held twice, in the action's Targets and in lsvTarget, at matching
 * indices, and every edit changes both while locked on Targets. Targets are persisted as one
 * delimited string next to the control settings in the XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using KingAssist.Game;

namespace KingAssist
{
    internal class PagePersonalWar : UserControl, ISubPage
    {
        private IContainer components = null;
        private Label label11;
        private Label label12;
        private ComboBox comboBox8;
        private ComboBox comboBox7;
        private Label label1;
        private Label label3;
        private ComboBox comboBox6;
        private ComboBox comboBox5;
        private CheckBox chkAutoPersonalWar;
        private Button btnRemoveAllShoppingItems;
        private ListView lsvTarget;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Button btnRemoveShopItem;
        private ComboBox combActionType;
        private Button btnAddShopItem;
        private Label label5;
        private ComboBox combTargetClass;
        private ComboBox combTargetItem;
        private ComboBox combCityType;
        private Button btnMoveDown;
        private Button btnMoveUp;
        private Button btnRefresh;
        private NumberTextBox txtMaxZhanji;
        private NumberTextBox txtFoodlimit;
        private CheckBox chkFoodLimit;
        private CheckBox chkMaxZhanji;
        private Label label2;

        /// <summary>
        /// Set to true on Load and at the start of SetUser, and back to false when SetUser
        /// finishes.
        /// </summary>
        private bool m_bNeedInit = true;
        /// <summary>
        /// The team formation combos in team order: index 0 is team one, up to index 3 for team
        /// four. Each index is also the slot index used in m_WorkPersonalWar.Slots.
        /// </summary>
        private List<ComboBox> m_AllCombs = new List<ComboBox>();
        /// <summary>
        /// The controls whose values LoadControlSettings and SaveControlSettings carry. It is built
        /// in the Load handler and emptied by OnExit.
        /// </summary>
        private List<Control> m_AllUICtrlsWithSetting;

        /// <summary>
        /// The client passed to the first SetUser call. Later calls do not replace it.
        /// </summary>
        private GameClient Umgr;
        /// <summary>
        /// Makes the one-time part of SetUser run only once, even when SetUser is called again.
        /// </summary>
        private bool m_bInited;
        private ToolTip m_TipsCtrl;

        /// <summary>
        /// Receives every setting made on this page: formation slots, targets, the kill limit, the
        /// food limit and the auto flag. It is null until SetUser runs.
        /// </summary>
        private PersonalCityWarAction m_WorkPersonalWar;

        public PagePersonalWar()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// All four team combos share comboBox5_SelectedIndexChanged, which works out the team from
        /// the sender. The two number boxes start disabled, and their checkboxes enable them.
        /// </summary>
        private void InitializeComponent()
        {
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBox8 = new System.Windows.Forms.ComboBox();
            this.comboBox7 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox6 = new System.Windows.Forms.ComboBox();
            this.comboBox5 = new System.Windows.Forms.ComboBox();
            this.chkAutoPersonalWar = new System.Windows.Forms.CheckBox();
            this.btnRemoveAllShoppingItems = new System.Windows.Forms.Button();
            this.lsvTarget = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btnRemoveShopItem = new System.Windows.Forms.Button();
            this.combActionType = new System.Windows.Forms.ComboBox();
            this.btnAddShopItem = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.combTargetClass = new System.Windows.Forms.ComboBox();
            this.combTargetItem = new System.Windows.Forms.ComboBox();
            this.combCityType = new System.Windows.Forms.ComboBox();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.chkFoodLimit = new System.Windows.Forms.CheckBox();
            this.chkMaxZhanji = new System.Windows.Forms.CheckBox();
            this.txtMaxZhanji = new NumberTextBox();
            this.txtFoodlimit = new NumberTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(206, 76);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(55, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "第四队：";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(34, 75);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(55, 13);
            this.label12.TabIndex = 20;
            this.label12.Text = "第三队：";
            // 
            // comboBox8
            // 
            this.comboBox8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox8.FormattingEnabled = true;
            this.comboBox8.Location = new System.Drawing.Point(261, 72);
            this.comboBox8.Name = "comboBox8";
            this.comboBox8.Size = new System.Drawing.Size(92, 21);
            this.comboBox8.TabIndex = 19;
            this.comboBox8.SelectedIndexChanged += new System.EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // comboBox7
            // 
            this.comboBox7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox7.FormattingEnabled = true;
            this.comboBox7.Location = new System.Drawing.Point(90, 72);
            this.comboBox7.Name = "comboBox7";
            this.comboBox7.Size = new System.Drawing.Size(92, 21);
            this.comboBox7.TabIndex = 18;
            this.comboBox7.SelectedIndexChanged += new System.EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(206, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "第二队：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(35, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "第一队：";
            // 
            // comboBox6
            // 
            this.comboBox6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox6.FormattingEnabled = true;
            this.comboBox6.Location = new System.Drawing.Point(261, 46);
            this.comboBox6.Name = "comboBox6";
            this.comboBox6.Size = new System.Drawing.Size(92, 21);
            this.comboBox6.TabIndex = 15;
            this.comboBox6.SelectedIndexChanged += new System.EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // comboBox5
            // 
            this.comboBox5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox5.FormattingEnabled = true;
            this.comboBox5.Location = new System.Drawing.Point(90, 46);
            this.comboBox5.Name = "comboBox5";
            this.comboBox5.Size = new System.Drawing.Size(92, 21);
            this.comboBox5.TabIndex = 14;
            this.comboBox5.SelectedIndexChanged += new System.EventHandler(this.comboBox5_SelectedIndexChanged);
            // 
            // chkAutoPersonalWar
            // 
            this.chkAutoPersonalWar.AutoSize = true;
            this.chkAutoPersonalWar.ForeColor = System.Drawing.SystemColors.Highlight;
            this.chkAutoPersonalWar.Location = new System.Drawing.Point(15, 12);
            this.chkAutoPersonalWar.Name = "chkAutoPersonalWar";
            this.chkAutoPersonalWar.Size = new System.Drawing.Size(122, 17);
            this.chkAutoPersonalWar.TabIndex = 127;
            this.chkAutoPersonalWar.Text = "开启自动个人城战";
            this.chkAutoPersonalWar.UseVisualStyleBackColor = true;
            this.chkAutoPersonalWar.CheckedChanged += new System.EventHandler(this.chkAutoPersonalWar_CheckedChanged);
            // 
            // btnRemoveAllShoppingItems
            // 
            this.btnRemoveAllShoppingItems.Location = new System.Drawing.Point(687, 154);
            this.btnRemoveAllShoppingItems.Name = "btnRemoveAllShoppingItems";
            this.btnRemoveAllShoppingItems.Size = new System.Drawing.Size(68, 23);
            this.btnRemoveAllShoppingItems.TabIndex = 141;
            this.btnRemoveAllShoppingItems.Text = "全部删除";
            this.btnRemoveAllShoppingItems.UseVisualStyleBackColor = true;
            this.btnRemoveAllShoppingItems.Click += new System.EventHandler(this.btnRemoveAllShoppingItems_Click);
            // 
            // lsvTarget
            // 
            this.lsvTarget.CheckBoxes = true;
            this.lsvTarget.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lsvTarget.FullRowSelect = true;
            this.lsvTarget.GridLines = true;
            this.lsvTarget.HideSelection = false;
            this.lsvTarget.Location = new System.Drawing.Point(38, 189);
            this.lsvTarget.MultiSelect = false;
            this.lsvTarget.Name = "lsvTarget";
            this.lsvTarget.Size = new System.Drawing.Size(717, 232);
            this.lsvTarget.TabIndex = 128;
            this.lsvTarget.UseCompatibleStateImageBehavior = false;
            this.lsvTarget.View = System.Windows.Forms.View.Details;
            this.lsvTarget.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lsvTarget_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "任务";
            this.columnHeader1.Width = 68;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "目标类型";
            this.columnHeader2.Width = 205;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "目标城市列表";
            this.columnHeader3.Width = 396;
            // 
            // btnRemoveShopItem
            // 
            this.btnRemoveShopItem.Location = new System.Drawing.Point(622, 154);
            this.btnRemoveShopItem.Name = "btnRemoveShopItem";
            this.btnRemoveShopItem.Size = new System.Drawing.Size(59, 23);
            this.btnRemoveShopItem.TabIndex = 137;
            this.btnRemoveShopItem.Text = "删除";
            this.btnRemoveShopItem.UseVisualStyleBackColor = true;
            this.btnRemoveShopItem.Click += new System.EventHandler(this.btnRemoveShopItem_Click);
            // 
            // combActionType
            // 
            this.combActionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combActionType.FormattingEnabled = true;
            this.combActionType.Items.AddRange(new object[] {
            "攻击",
            "防守"});
            this.combActionType.Location = new System.Drawing.Point(493, 120);
            this.combActionType.Name = "combActionType";
            this.combActionType.Size = new System.Drawing.Size(75, 21);
            this.combActionType.TabIndex = 130;
            // 
            // btnAddShopItem
            // 
            this.btnAddShopItem.Location = new System.Drawing.Point(587, 114);
            this.btnAddShopItem.Name = "btnAddShopItem";
            this.btnAddShopItem.Size = new System.Drawing.Size(80, 31);
            this.btnAddShopItem.TabIndex = 136;
            this.btnAddShopItem.Text = "添加";
            this.btnAddShopItem.UseVisualStyleBackColor = true;
            this.btnAddShopItem.Click += new System.EventHandler(this.btnAddShopItem_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(35, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 13);
            this.label5.TabIndex = 131;
            this.label5.Text = "目标类型";
            // 
            // combTargetClass
            // 
            this.combTargetClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combTargetClass.FormattingEnabled = true;
            this.combTargetClass.Location = new System.Drawing.Point(106, 120);
            this.combTargetClass.Name = "combTargetClass";
            this.combTargetClass.Size = new System.Drawing.Size(141, 21);
            this.combTargetClass.TabIndex = 132;
            this.combTargetClass.SelectedIndexChanged += new System.EventHandler(this.combTargetClass_SelectedIndexChanged);
            // 
            // combTargetItem
            // 
            this.combTargetItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combTargetItem.FormattingEnabled = true;
            this.combTargetItem.Location = new System.Drawing.Point(377, 120);
            this.combTargetItem.Name = "combTargetItem";
            this.combTargetItem.Size = new System.Drawing.Size(97, 21);
            this.combTargetItem.TabIndex = 133;
            this.combTargetItem.SelectedIndexChanged += new System.EventHandler(this.combTargetItem_SelectedIndexChanged);
            // 
            // combCityType
            // 
            this.combCityType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combCityType.FormattingEnabled = true;
            this.combCityType.Items.AddRange(new object[] {
            "所属的",
            "接壤的",
            "与我接壤的"});
            this.combCityType.Location = new System.Drawing.Point(261, 120);
            this.combCityType.Name = "combCityType";
            this.combCityType.Size = new System.Drawing.Size(102, 21);
            this.combCityType.TabIndex = 142;
            this.combCityType.SelectedIndexChanged += new System.EventHandler(this.combCityType_SelectedIndexChanged);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(106, 154);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(55, 23);
            this.btnMoveDown.TabIndex = 143;
            this.btnMoveDown.Text = "下移";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(38, 154);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(55, 23);
            this.btnMoveUp.TabIndex = 144;
            this.btnMoveUp.Text = "上移";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(183, 154);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(55, 23);
            this.btnRefresh.TabIndex = 145;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // chkFoodLimit
            // 
            this.chkFoodLimit.AutoSize = true;
            this.chkFoodLimit.Location = new System.Drawing.Point(433, 78);
            this.chkFoodLimit.Name = "chkFoodLimit";
            this.chkFoodLimit.Size = new System.Drawing.Size(182, 17);
            this.chkFoodLimit.TabIndex = 150;
            this.chkFoodLimit.Text = "当粮草少于以下数量时暂停：";
            this.chkFoodLimit.UseVisualStyleBackColor = true;
            this.chkFoodLimit.CheckedChanged += new System.EventHandler(this.chkFoodLimit_CheckedChanged);
            // 
            // chkMaxZhanji
            // 
            this.chkMaxZhanji.AutoSize = true;
            this.chkMaxZhanji.Location = new System.Drawing.Point(433, 45);
            this.chkMaxZhanji.Name = "chkMaxZhanji";
            this.chkMaxZhanji.Size = new System.Drawing.Size(206, 17);
            this.chkMaxZhanji.TabIndex = 151;
            this.chkMaxZhanji.Text = "当个人杀敌超过以下次数时停止：";
            this.chkMaxZhanji.UseVisualStyleBackColor = true;
            this.chkMaxZhanji.CheckedChanged += new System.EventHandler(this.chkMaxZhanji_CheckedChanged);
            // 
            // txtMaxZhanji
            // 
            this.txtMaxZhanji.Enabled = false;
            this.txtMaxZhanji.Location = new System.Drawing.Point(643, 43);
            this.txtMaxZhanji.Name = "txtMaxZhanji";
            this.txtMaxZhanji.Size = new System.Drawing.Size(56, 20);
            this.txtMaxZhanji.TabIndex = 148;
            this.txtMaxZhanji.Text = "30";
            this.txtMaxZhanji.TextChanged += new System.EventHandler(this.txtMaxZhanji_TextChanged);
            // 
            // txtFoodlimit
            // 
            this.txtFoodlimit.Enabled = false;
            this.txtFoodlimit.Location = new System.Drawing.Point(643, 77);
            this.txtFoodlimit.Name = "txtFoodlimit";
            this.txtFoodlimit.Size = new System.Drawing.Size(56, 20);
            this.txtFoodlimit.TabIndex = 149;
            this.txtFoodlimit.Text = "200000";
            this.txtFoodlimit.TextChanged += new System.EventHandler(this.txtFoodlimit_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label2.Location = new System.Drawing.Point(45, 436);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(446, 17);
            this.label2.TabIndex = 152;
            this.label2.Text = "提示： 也可以去【世界地图】点击城市直接指定需要攻击或防守的城市";
            // 
            // PagePersonalWar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMaxZhanji);
            this.Controls.Add(this.chkMaxZhanji);
            this.Controls.Add(this.chkFoodLimit);
            this.Controls.Add(this.txtFoodlimit);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.combCityType);
            this.Controls.Add(this.btnRemoveAllShoppingItems);
            this.Controls.Add(this.lsvTarget);
            this.Controls.Add(this.btnRemoveShopItem);
            this.Controls.Add(this.combActionType);
            this.Controls.Add(this.btnAddShopItem);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.combTargetClass);
            this.Controls.Add(this.combTargetItem);
            this.Controls.Add(this.chkAutoPersonalWar);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.comboBox8);
            this.Controls.Add(this.comboBox7);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox6);
            this.Controls.Add(this.comboBox5);
            this.Name = "PagePersonalWar";
            this.Size = new System.Drawing.Size(852, 489);
            this.Load += new System.EventHandler(this.PagePersonalWar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region PagePersonalWar_Load

        private void PagePersonalWar_Load(object sender, EventArgs e)
        {
            //初始化Comb的Items,这个必须在初始化队列之前完成
            m_AllCombs.Add(comboBox5);
            // The order of these four Add calls sets the team-to-slot mapping: comboBox5,
            // comboBox6, comboBox7, comboBox8 become teams one to four.
            m_AllCombs.Add(comboBox6);
            m_AllCombs.Add(comboBox7);
            m_AllCombs.Add(comboBox8);

            m_AllUICtrlsWithSetting = new List<Control>();
            // The team combos go first, then the checkboxes and number boxes. The same list is
            // used for both loading and saving.
            m_AllUICtrlsWithSetting.AddRange(m_AllCombs.ToArray());
            m_AllUICtrlsWithSetting.Add(chkAutoPersonalWar);
            m_AllUICtrlsWithSetting.Add(txtFoodlimit);
            m_AllUICtrlsWithSetting.Add(txtMaxZhanji);
            m_AllUICtrlsWithSetting.Add(chkFoodLimit);
            m_AllUICtrlsWithSetting.Add(chkMaxZhanji);

            m_bNeedInit = true;

            m_TipsCtrl = new ToolTip();
            
            m_TipsCtrl.IsBalloon = false;
        }

        #endregion
        #region SubPage

        public string TabName
        {
            get { return "个人城战"; }
        }

        public void SetUser(GameClient _user)
        {
            m_bNeedInit = true;

            if (!m_bInited)
            {
                Umgr = _user;
                m_WorkPersonalWar = new PersonalCityWarAction(Umgr);
                m_bInited = true;

                // Defaults to the first entry of combActionType. btnAddShopItem_Click reads index
                // 0 as ATTACK and anything else as DEFEND.
                combActionType.SelectedIndex = 0;

                // Index 0 of combTargetClass always means every personal-war city. Each alliance
                // name added after it is indexed from 1, and the target handlers rely on this
                // split.
                combTargetClass.Items.Add("所有城市");
                CorpsQueryResponseVo rsp = Umgr.corpsJoinMessage.getAllCorps(50, "", 0);
                if (rsp.items != null)
                {
                    //按照城池数量降序排序
                    List<CorpsQueryItemVo> vos = new List<CorpsQueryItemVo>();
                    foreach (Object tmp in rsp.items)
                    {
                        CorpsQueryItemVo vo = tmp as CorpsQueryItemVo;
                        vos.Add(vo);
                    }
                    CorpsQueryItemVoComparer cpr = new CorpsQueryItemVoComparer();
                    // vos is the list of rsp.items, each cast with as, and its order becomes the
                    // order of the alliance names in the picker.
                    vos.Sort(cpr);

                    foreach (CorpsQueryItemVo vo in vos)
                    {
                        combTargetClass.Items.Add(vo.name);
                    }
                }

                // Selecting index 0 raises combTargetClass_SelectedIndexChanged, which fills
                // combTargetItem with the personal-war cities.
                combTargetClass.SelectedIndex = 0;
                combCityType.SelectedIndex = 0;

                // This runs only after the action exists and both pickers are filled, because
                // loading targets writes into m_WorkPersonalWar.
                LoadUISetting();
            }

            m_bNeedInit = false;
        }
        //载入界面配置，但不同步到服务器上
        public void LoadUISetting()
        {
            // Fills the team combos with their fixed entries and formations first, so they already
            // hold items when LoadControlSettings applies stored values to them.
            RefreshTeamCombos();
            Umgr.LoadControlSettings(TabName, m_AllUICtrlsWithSetting);
            //处理自选目标设置
            String strTargetItems = Umgr.GetSetting(TabName, "TargetItems");
            // Clears both copies of the target list before reloading, so a second load replaces
            // the targets and does not add to them. An empty setting leaves both lists empty.
            m_WorkPersonalWar.Targets.Clear();
            lsvTarget.Items.Clear();
            if (!String.IsNullOrEmpty(strTargetItems))
            {
                LoadTargetItemsSetting(strTargetItems);
            }
        }

        /// <summary>
        /// Writes to xmlDoc, despite the method's name: it stores the serialized target list under
        /// TargetItems, then the values of every control in m_AllUICtrlsWithSetting.
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            String strTargetItems = SaveTargetItemToSetting();
            Umgr.SetSetting(xmlDoc, TabName, "TargetItems", strTargetItems);
            Umgr.SaveControlSettings(xmlDoc, TabName, m_AllUICtrlsWithSetting);
        }

        public void OnExit()
        {
            // After this call, SaveControlSettings in LoadFromXml gets an empty control list. Any
            // final save must come before it.
            m_AllUICtrlsWithSetting.Clear();
        }

        public void OnPageEnter()
        {
        }

        public void OnPageLeave()
        {
        }

        public void SetActive(bool bDo)
        {
            // Calls SetAutoWar(true) again only while the box is ticked. When it is unticked,
            // nothing is called here.
            if (chkAutoPersonalWar.Checked)
            {
                m_WorkPersonalWar.SetAutoWar(chkAutoPersonalWar.Checked);
            }
        }

        public bool CanExit()
        {
            // Always returns false.
            return false;
        }
        #endregion

        #region 处理自选项

        #region 处理设置字符串与列表项的转换

        /// <summary>
        /// Entries are separated by '|' and fields by '#' as Enabled#action#targetClass#keyName.
        /// For example, "True#1#2#X" gives Enabled true, (WarAction)1, (TargetClass)2 and keyName
        /// "X". An entry without exactly four fields is skipped. A non-numeric action or class
        /// field makes Int32.Parse throw.
        /// </summary>
        public void LoadTargetItemsSetting(String strSetting)
        {
            String[] Groups = strSetting.Split('|');
            lock (m_WorkPersonalWar.Targets)
            {
                foreach (String strGroup in Groups)
                {
                    String[] Fields = strGroup.Split('#');
                    if (Fields.Length == 4)
                    {
                        TroopTarget item = new TroopTarget(Umgr);
                        // If the text is not a boolean, TryParse writes false, so the entry loads
                        // unchecked.
                        Boolean.TryParse(Fields[0], out item.Enabled);
                        item.action = (WarAction)Int32.Parse(Fields[1]);
                        item.targetClass = (TargetClass)Int32.Parse(Fields[2]);
                        item.keyName = Fields[3];
                        m_WorkPersonalWar.Targets.Add(item);
                        ListViewItem lvItem = new ListViewItem();
                        lvItem.Tag = item;
                        // Each row is tagged with its TroopTarget before it is rendered and added.
                        // Rows are appended in the same order as Targets, which keeps the indices
                        // matched.
                        UpdatePersonalTargetItemLvItem(lvItem);
                        lsvTarget.Items.Add(lvItem);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the inverse of LoadTargetItemsSetting. keyName must not contain '#' or '|',
        /// because those characters split fields and entries when the string is read back. An empty
        /// Targets list gives an empty string.
        /// </summary>
        public string SaveTargetItemToSetting()
        {
            List<string> fSetting = new List<string>();
            String strTmp;
            lock (m_WorkPersonalWar.Targets)
            {
                foreach (TroopTarget item in m_WorkPersonalWar.Targets)
                {
                    strTmp = String.Format("{0}#{1}#{2}#{3}", item.Enabled, (int)item.action, (int)item.targetClass, item.keyName);
                    fSetting.Add(strTmp);
                }
            }

            return String.Join("|", fSetting.ToArray());
        }

        #endregion

        #endregion

        #region 处理阵形

        public void RefreshTeamCombos()
        {
            RefreshTeamCombos(m_AllCombs);
        }

        /// <summary>
        /// Rebuilds every combo and then restores each old selection by position, not by formation.
        /// For example, a team-two combo at index 3 stays at index 3, which is now whichever
        /// formation is second in ZhengxingListDict. An old index of -1, or one past the new item
        /// count, falls back to 0.
        /// </summary>
        private void RefreshTeamCombos(List<ComboBox> lstCombs)
        {
            //保存原来的选择值
            List<Int32> nOldSelect = new List<Int32>();
            Int32 i;
            for (i = 0; i < lstCombs.Count; i++)
            {
                nOldSelect.Add(lstCombs[i].SelectedIndex);
                // When Items is cleared, SelectedIndex drops to -1. If the shared handler then
                // runs, SelectedItem is null and it leaves the slot as it was.
                lstCombs[i].Items.Clear();
                if (i == 0)
                {
                    // Team one has no "不上阵" entry, so its formations start at index 1. The other
                    // teams' formations start at index 2.
                    lstCombs[i].Items.Add("自动匹配");
                }
                else
                {
                    lstCombs[i].Items.Add("不上阵");
                    lstCombs[i].Items.Add("自动匹配");
                }
            }
            //更新阵形列表
            lock (Umgr.Player.Formations.ZhengxingListDict)
            {
                // Every combo gets the same Formation objects in dictionary order. The handler
                // later reads them back through SelectedItem.
                foreach (Formation info in Umgr.Player.Formations.ZhengxingListDict.Values)
                {
                    foreach (ComboBox comb in lstCombs)
                    {
                        comb.Items.Add(info);
                    }
                }
            }

            //恢复原来的选择选项
            for (i = 0; i < lstCombs.Count; i++)
            {
                if (nOldSelect[i] >= 0 && nOldSelect[i] < lstCombs[i].Items.Count)
                {
                    lstCombs[i].SelectedIndex = nOldSelect[i];
                }
                else
                {
                    lstCombs[i].SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Maps the selection onto Slots[team].JoinOption: 0 for "不上阵", 1 for "自动匹配", and 2 with
        /// FightZhenxing set to the chosen formation. For example, team three at index 2 gives
        /// JoinOption 2 and the first formation.
        /// </summary>
        private void comboBox5_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comb = sender as ComboBox;
            //取得第几队的ComboBox
            for (int i = 0; i < m_AllCombs.Count; i++)
            {
                if (comb == m_AllCombs[i])
                {
                    if (i == 0)//更改的是第一队的阵型选择值
                    {
                        if (comb.SelectedIndex == 0)//自动
                        {
                            m_WorkPersonalWar.Slots[i].JoinOption = 1;
                            m_WorkPersonalWar.Slots[i].FightZhenxing = null;
                        }
                        else
                        {
                            Formation info = comb.SelectedItem as Formation;
                            // The null check skips indices whose item is not a Formation, such as
                            // -1 while items are cleared. The slot is then left unchanged.
                            if (info != null)
                            {
                                m_WorkPersonalWar.Slots[i].JoinOption = 2;
                                m_WorkPersonalWar.Slots[i].FightZhenxing = info;
                            }
                        }
                    }
                    else //其他队的阵型选择值
                    {
                        if (comb.SelectedIndex == 0)//不上阵
                        {
                            m_WorkPersonalWar.Slots[i].JoinOption = 0;
                            m_WorkPersonalWar.Slots[i].FightZhenxing = null;
                        }
                        else if (comb.SelectedIndex == 1)//自动
                        {
                            m_WorkPersonalWar.Slots[i].JoinOption = 1;
                            m_WorkPersonalWar.Slots[i].FightZhenxing = null;
                        }
                        else
                        {
                            Formation info = comb.SelectedItem as Formation;
                            if (info != null)
                            {
                                m_WorkPersonalWar.Slots[i].JoinOption = 2;
                                m_WorkPersonalWar.Slots[i].FightZhenxing = info;
                            }
                        }
                    }
                    UpdateZhenxingTips(sender as ComboBox);
                    break;
                }
            }
        }


        /// <summary>
        /// Shows the chosen formation's text from GetTipsText as the combo's tooltip. Any other
        /// choice clears the tooltip.
        /// </summary>
        private void UpdateZhenxingTips(ComboBox comb)
        {
            Formation info = comb.SelectedItem as Formation;
            if (info != null)
            {
                m_TipsCtrl.SetToolTip(comb, info.GetTipsText(Umgr));
            }
            else
            {
                m_TipsCtrl.SetToolTip(comb, string.Empty);
            }
        }
        #endregion

        #region 自选目标操作

        //根据当前的信息更新自选目标操作的ListViewItem
        private void UpdatePersonalTargetItemLvItem(ListViewItem lvItem)
        {
            TroopTarget item = lvItem.Tag as TroopTarget;
            if (item != null)
            {
                lvItem.Checked = item.Enabled;
                // A new ListViewItem has only the one subitem that holds its own text, so the two
                // other columns are added here. Rows that already exist have three subitems, which
                // are overwritten in place.
                if (lvItem.SubItems.Count == 1)
                {
                    lvItem.SubItems[0].Text = item.action == WarAction.Attack ? "攻击" : "防守";
                    // The columns are, in order: the action, the target type name, and the list of
                    // target cities.
                    lvItem.SubItems.Add(item.GetItemName());
                    lvItem.SubItems.Add(item.GetNamesText());
                }
                else
                {
                    int index = 0;
                    lvItem.SubItems[index++].Text = item.action == WarAction.Attack ? "攻击" : "防守";
                    lvItem.SubItems[index++].Text = item.GetItemName();
                    lvItem.SubItems[index++].Text = item.GetNamesText();
                }
            }
        }

        private void lsvTarget_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListViewItem lvItem = e.Item;
            if (lvItem == null) return;
            TroopTarget item = lvItem.Tag as TroopTarget;
            // Copies the row's tick back to its TroopTarget. Ticks set by
            // UpdatePersonalTargetItemLvItem come from item.Enabled, so writing them back does not
            // change the value.
            item.Enabled = lvItem.Checked;
        }

        private void combTargetItem_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void combTargetClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds combTargetItem for the chosen class and then selects its first entry, if any.
            combTargetItem.Items.Clear();
            if (combTargetClass.SelectedIndex == 0)
            {
                foreach (CityInfo targetCity in Umgr.Player.Map.m_CityDict.Values)
                {
                    if (targetCity.IsPersonalWarCity)
                    {
                        // With "所有城市" chosen, only cities flagged IsPersonalWarCity are listed,
                        // and each is added by name.
                        combTargetItem.Items.Add(targetCity.name);
                    }
                }
            }
            else
            {
                // For an alliance, index 0 stands for all of the alliance's cities, and single
                // city names follow it.
                combTargetItem.Items.Add("所有城市");
                String corpsName = combTargetClass.SelectedItem as String;
                List<String> arrCity;
                // The city type picks the list: 0 is the alliance's own cities, 1 is cities
                // bordering the alliance, and 2 is cities bordering both the alliance and the
                // player's own alliance.
                if (combCityType.SelectedIndex == 0)
                {
                    arrCity = Umgr.Player.Map.GetCityNamesOwnedBy(corpsName, true);
                }
                else if (combCityType.SelectedIndex == 1)
                {
                    arrCity = Umgr.Player.Map.GetNeighborCityNames(corpsName, true);
                }
                else
                {
                    if (Umgr.Player.Corps.JoinedCorps != null)
                    {
                        arrCity = Umgr.Player.Map.GetCityListArroudWithCorp(corpsName, Umgr.Player.Corps.JoinedCorps.corpsName, true);
                    }
                    else
                    {
                        // The player has no alliance detail, so there is nothing to compare
                        // against and only the "所有城市" entry remains.
                        arrCity = new List<string>();
                    }
                }
                combTargetItem.Items.AddRange(arrCity.ToArray());
            }
            if (combTargetItem.Items.Count > 0)
            {
                combTargetItem.SelectedIndex = 0;
            }
        }

        private void combCityType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The city type only affects alliance targets. While index 0 of combTargetClass is
            // selected, the city list is left as it is.
            if (combTargetClass.SelectedIndex > 0)//不是所有城市
            {
                combTargetItem.Items.Clear();
                combTargetItem.Items.Add("所有城市");
                String corpsName = combTargetClass.SelectedItem as String;
                List<String> arrCity;
                if (combCityType.SelectedIndex == 0)
                {
                    arrCity = Umgr.Player.Map.GetCityNamesOwnedBy(corpsName, true);
                }
                else if (combCityType.SelectedIndex == 1)
                {
                    arrCity = Umgr.Player.Map.GetNeighborCityNames(corpsName, true);
                }
                else
                {
                    if (Umgr.Player.Corps.JoinedCorps != null)
                    {
                        arrCity = Umgr.Player.Map.GetCityListArroudWithCorp(corpsName, Umgr.Player.Corps.JoinedCorps.corpsName, true);
                    }
                    else
                    {
                        arrCity = new List<string>();
                    }
                }
                combTargetItem.Items.AddRange(arrCity.ToArray());
                combTargetItem.SelectedIndex = 0;
            }
        }

        //添加一个任务时，如果自选目标列表已经包含该目标
        //则将它设置为选中状态，否则将该目标插入到列表头，并设置为选中
        private void btnAddShopItem_Click(object sender, EventArgs e)
        {
            TroopTarget item = new TroopTarget(Umgr);
            // Builds a target from the three pickers. A single city becomes a City target keyed by
            // the city name. An alliance's "所有城市" becomes Corp, Arround or MarchWithMe, chosen by
            // city type and keyed by the alliance name.
            item.action = combActionType.SelectedIndex == 0 ? WarAction.Attack : WarAction.Defend;
            String corpsName = combTargetClass.SelectedItem as String;
            //选中所有城市
            if (combTargetClass.SelectedIndex == 0)
            {
                item.targetClass = TargetClass.City;
                item.keyName = combTargetItem.SelectedItem as String;
            }
            else//选中某一幡地
            {
                if (combTargetItem.SelectedIndex == 0)//所有城市
                {
                    if (combCityType.SelectedIndex == 0)
                    {
                        item.targetClass = TargetClass.Corp;
                    }
                    else if (combCityType.SelectedIndex == 1)
                    {
                        item.targetClass = TargetClass.Arround;
                    }
                    else
                    {
                        item.targetClass = TargetClass.MarchWithMe;
                    }
                    item.keyName = corpsName;
                }
                else
                {
                    item.targetClass = TargetClass.City;
                    item.keyName = combTargetItem.SelectedItem as String;
                }
            }
            AddPersonalTargetItem(item);
        }

        /// <summary>
        /// If an equal target already exists (IsSame), it is enabled again and its row is refreshed
        /// at the same index. Otherwise the new target goes to the front of both lists, so it has
        /// the top place in the order. In both cases the affected row is selected. This depends on
        /// Targets and lsvTarget staying index-aligned.
        /// </summary>
        public void AddPersonalTargetItem(TroopTarget targetItem)
        {
            lock (m_WorkPersonalWar.Targets)
            {
                //先查找一遍已有的列表
                int foundIndex = -1;
                for (int i = 0; i < m_WorkPersonalWar.Targets.Count; i++)
                {
                    if (m_WorkPersonalWar.Targets[i].IsSame(targetItem))
                    {
                        m_WorkPersonalWar.Targets[i].Enabled = true;
                        foundIndex = i;
                        break;
                    }
                }
                if (foundIndex >= 0)
                {
                    // foundIndex comes from Targets, but it is used to index lsvTarget, which is
                    // correct only while the two lists are aligned.
                    UpdatePersonalTargetItemLvItem(lsvTarget.Items[foundIndex]);
                }
                else
                {
                    m_WorkPersonalWar.Targets.Insert(0, targetItem);
                    ListViewItem lvItem = new ListViewItem();
                    lvItem.Tag = targetItem;

                    UpdatePersonalTargetItemLvItem(lvItem);
                    lsvTarget.Items.Insert(0, lvItem);
                    foundIndex = 0;
                }

                lsvTarget.Items[foundIndex].Selected = true;
            }
        }

        private void btnRemoveShopItem_Click(object sender, EventArgs e)
        {
            if (lsvTarget.SelectedIndices.Count > 0)
            {
                // lsvTarget has MultiSelect off, so at most one index is selected. That index is
                // removed from both lists at once.
                int nIndex = lsvTarget.SelectedIndices[0];
                lock (m_WorkPersonalWar.Targets)
                {
                    m_WorkPersonalWar.Targets.RemoveAt(nIndex);
                    lsvTarget.Items.RemoveAt(nIndex);
                }
            }
        }

        private void btnRemoveAllShoppingItems_Click(object sender, EventArgs e)
        {
            // Asks for confirmation before clearing, since both the target list and its rows are
            // wiped together.
            DialogResult res = MessageBox.Show("你确定要删除全部的任务列表吗？", "提示", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                lock (m_WorkPersonalWar.Targets)
                {
                    m_WorkPersonalWar.Targets.Clear();
                    lsvTarget.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Swaps the selected target with the one above it in both lists. For example, at index 2
        /// the target is removed and inserted again at 1. Nothing moves when no row is selected or
        /// the row is already at index 0.
        /// </summary>
        private void MoveUpSelectedTargetItem()
        {
            if (lsvTarget.SelectedIndices.Count == 0)
            {
                return;
            }
            int nIndex = lsvTarget.SelectedIndices[0];
            if (nIndex > 0)
            {
                TroopTarget item;
                ListViewItem lvItem;
                lock (m_WorkPersonalWar.Targets)
                {
                    item = m_WorkPersonalWar.Targets[nIndex];
                    m_WorkPersonalWar.Targets.RemoveAt(nIndex);
                    m_WorkPersonalWar.Targets.Insert(nIndex - 1, item);
                    lvItem = lsvTarget.Items[nIndex];
                    lsvTarget.Items.RemoveAt(nIndex);
                    lsvTarget.Items.Insert(nIndex - 1, lvItem);
                }
            }
        }

        private void MoveDownSelectedTargetItem()
        {
            if (lsvTarget.SelectedIndices.Count == 0)
            {
                return;
            }
            int nIndex = lsvTarget.SelectedIndices[0];
            TroopTarget item;
            ListViewItem lvItem;
            lock (m_WorkPersonalWar.Targets)
            {
                // The last row (index Count - 1) cannot move down, so the call does nothing for
                // it.
                if (nIndex < m_WorkPersonalWar.Targets.Count - 1)
                {
                    item = m_WorkPersonalWar.Targets[nIndex];
                    m_WorkPersonalWar.Targets.RemoveAt(nIndex);
                    m_WorkPersonalWar.Targets.Insert(nIndex + 1, item);
                    lvItem = lsvTarget.Items[nIndex];
                    lsvTarget.Items.RemoveAt(nIndex);
                    lsvTarget.Items.Insert(nIndex + 1, lvItem);
                }
            }
        }
        #endregion

        #region 自动个人城战
        private void chkAutoPersonalWar_CheckedChanged(object sender, EventArgs e)
        {
            // Passes every tick change straight to the action. Unticking it calls
            // SetAutoWar(false).
            m_WorkPersonalWar.SetAutoWar(chkAutoPersonalWar.Checked);
        }
        #endregion

        #region 列表【上移】【下移】以及刷新按钮

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            MoveUpSelectedTargetItem();
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            MoveDownSelectedTargetItem();
        }
        #endregion

        /// <summary>
        /// Re-renders every row from its TroopTarget, so the names and city lists reflect the
        /// target's current data.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lsvTarget.Items)
            {
                UpdatePersonalTargetItemLvItem(item);
            }
        }

        private void txtMaxZhanji_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkPersonalWar != null && chkMaxZhanji.Checked)
            {
                // If the text does not parse, TryParse writes 0 into MaxZhanji. The null check
                // ignores edits made before SetUser creates the action, and an unticked box keeps
                // the cap at 999.
                Int32.TryParse(txtMaxZhanji.Text, out m_WorkPersonalWar.MaxZhanji);
            }
        }

        private void txtFoodlimit_TextChanged(object sender, EventArgs e)
        {
            if (m_WorkPersonalWar != null && chkFoodLimit.Checked)
            {
                // Handled the same way as the kill limit: text that is not a number stores 0 in
                // FoodLimit, and an unticked box keeps the limit at 0.
                Int32.TryParse(txtFoodlimit.Text, out m_WorkPersonalWar.FoodLimit);
            }
        }

        private void chkMaxZhanji_CheckedChanged(object sender, EventArgs e)
        {
            txtMaxZhanji.Enabled = chkMaxZhanji.Checked;
            if (m_WorkPersonalWar == null) return;
            if (chkMaxZhanji.Checked)
            {
                Int32.TryParse(txtMaxZhanji.Text, out m_WorkPersonalWar.MaxZhanji);
            }
            else
            {
                // Unticking the box sets MaxZhanji to 999 instead of the typed value. Ticking it
                // again re-reads the box.
                m_WorkPersonalWar.MaxZhanji = 999;
            }
        }

        private void chkFoodLimit_CheckedChanged(object sender, EventArgs e)
        {
            txtFoodlimit.Enabled = chkFoodLimit.Checked;
            if (m_WorkPersonalWar == null) return;
            if (chkFoodLimit.Checked)
            {
                Int32.TryParse(txtFoodlimit.Text, out m_WorkPersonalWar.FoodLimit);
            }
            else
            {
                // Unticking the box sets FoodLimit to 0. Ticking it again re-reads the typed
                // value.
                m_WorkPersonalWar.FoodLimit = 0;
            }

        }
    }
}
