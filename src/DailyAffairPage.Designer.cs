namespace KingAssist {
    partial class DailyAffairPage {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnDoAffair = new System.Windows.Forms.Button();
            this.chkAllAffair = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelRogueCityInfo = new System.Windows.Forms.Label();
            this.combRogueCityList = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.combRogueZhenxing = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRogueBuzhen = new System.Windows.Forms.Button();
            this.chkAutoRogue = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtCorpDonateTimes = new KingAssist.NumberTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkCorpDonate = new System.Windows.Forms.CheckBox();
            this.combLongMarchBuzhen = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.combLongMarchGetReward = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.combAddMor = new System.Windows.Forms.ComboBox();
            this.combAddHp = new System.Windows.Forms.ComboBox();
            this.lsvLongMarchHeros = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.lstAllHeros = new System.Windows.Forms.ListBox();
            this.m_btnRemoveHero = new System.Windows.Forms.Button();
            this.m_btnAddHero = new System.Windows.Forms.Button();
            this.btnLongMarchBuzhen = new System.Windows.Forms.Button();
            this.chkAutoLongMarch = new System.Windows.Forms.CheckBox();
            this.combTrainHeros = new System.Windows.Forms.ComboBox();
            this.lsvJiaochangList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.chkAutoTrainHero = new System.Windows.Forms.CheckBox();
            this.chkAutoMilitia = new System.Windows.Forms.CheckBox();
            this.btnMilitiaBuzhen = new System.Windows.Forms.Button();
            this.combMilitiaBuzhen = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lstTargetMilitiaCities = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstCorpCities = new System.Windows.Forms.ListBox();
            this.labelCannotMilitiaInfo = new System.Windows.Forms.Label();
            this.btnEliteFBBuzhen = new System.Windows.Forms.Button();
            this.combEliteFBBuzhen = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtHuangjinTaofaNum = new KingAssist.NumberTextBox();
            this.chkHuangjinTaofa = new System.Windows.Forms.CheckBox();
            this.combEliteDifficult = new System.Windows.Forms.ComboBox();
            this.labelEliteFBReward = new System.Windows.Forms.Label();
            this.txtEliteFBNum = new KingAssist.NumberTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.combEliteFBStage = new System.Windows.Forms.ComboBox();
            this.combEliteFBChapter = new System.Windows.Forms.ComboBox();
            this.chkAutoElite = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDoAffair
            // 
            this.btnDoAffair.Location = new System.Drawing.Point(67, 14);
            this.btnDoAffair.Name = "btnDoAffair";
            this.btnDoAffair.Size = new System.Drawing.Size(85, 35);
            this.btnDoAffair.TabIndex = 95;
            this.btnDoAffair.Text = "开始处理";
            this.btnDoAffair.UseVisualStyleBackColor = true;
            this.btnDoAffair.Click += new System.EventHandler(this.btnDoAffair_Click);
            // 
            // chkAllAffair
            // 
            this.chkAllAffair.AutoSize = true;
            this.chkAllAffair.Location = new System.Drawing.Point(11, 24);
            this.chkAllAffair.Name = "chkAllAffair";
            this.chkAllAffair.Size = new System.Drawing.Size(50, 17);
            this.chkAllAffair.TabIndex = 94;
            this.chkAllAffair.Text = "全选";
            this.chkAllAffair.UseVisualStyleBackColor = true;
            this.chkAllAffair.CheckedChanged += new System.EventHandler(this.chkAllAffair_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.combLongMarchBuzhen);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.btnLongMarchBuzhen);
            this.groupBox1.Controls.Add(this.chkAutoLongMarch);
            this.groupBox1.Controls.Add(this.combTrainHeros);
            this.groupBox1.Controls.Add(this.lsvJiaochangList);
            this.groupBox1.Controls.Add(this.chkAutoTrainHero);
            this.groupBox1.Controls.Add(this.chkAutoMilitia);
            this.groupBox1.Controls.Add(this.btnMilitiaBuzhen);
            this.groupBox1.Controls.Add(this.combMilitiaBuzhen);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.btnEliteFBBuzhen);
            this.groupBox1.Controls.Add(this.combEliteFBBuzhen);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.chkAutoElite);
            this.groupBox1.Location = new System.Drawing.Point(11, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(799, 428);
            this.groupBox1.TabIndex = 96;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "以下功能程序重启后需重新点击开始按钮";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.labelRogueCityInfo);
            this.groupBox6.Controls.Add(this.combRogueCityList);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.combRogueZhenxing);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.btnRogueBuzhen);
            this.groupBox6.Controls.Add(this.chkAutoRogue);
            this.groupBox6.Location = new System.Drawing.Point(430, 313);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(349, 88);
            this.groupBox6.TabIndex = 120;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "     ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 65);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(331, 13);
            this.label6.TabIndex = 125;
            this.label6.Text = "提示：此处只完成每日剿匪任务，更多剿匪请到世界地图页面";
            // 
            // labelRogueCityInfo
            // 
            this.labelRogueCityInfo.AutoSize = true;
            this.labelRogueCityInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelRogueCityInfo.Location = new System.Drawing.Point(176, 36);
            this.labelRogueCityInfo.Name = "labelRogueCityInfo";
            this.labelRogueCityInfo.Size = new System.Drawing.Size(127, 13);
            this.labelRogueCityInfo.TabIndex = 124;
            this.labelRogueCityInfo.Text = "                                        ";
            // 
            // combRogueCityList
            // 
            this.combRogueCityList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combRogueCityList.FormattingEnabled = true;
            this.combRogueCityList.Location = new System.Drawing.Point(62, 33);
            this.combRogueCityList.Name = "combRogueCityList";
            this.combRogueCityList.Size = new System.Drawing.Size(101, 21);
            this.combRogueCityList.TabIndex = 123;
            this.combRogueCityList.SelectedIndexChanged += new System.EventHandler(this.combRogueCityList_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 36);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 13);
            this.label5.TabIndex = 122;
            this.label5.Text = "城市：";
            // 
            // combRogueZhenxing
            // 
            this.combRogueZhenxing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combRogueZhenxing.FormattingEnabled = true;
            this.combRogueZhenxing.Location = new System.Drawing.Point(178, 1);
            this.combRogueZhenxing.Name = "combRogueZhenxing";
            this.combRogueZhenxing.Size = new System.Drawing.Size(101, 21);
            this.combRogueZhenxing.TabIndex = 119;
            this.combRogueZhenxing.SelectedIndexChanged += new System.EventHandler(this.combRogueZhenxing_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(137, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 121;
            this.label4.Text = "首发：";
            // 
            // btnRogueBuzhen
            // 
            this.btnRogueBuzhen.Location = new System.Drawing.Point(285, 1);
            this.btnRogueBuzhen.Name = "btnRogueBuzhen";
            this.btnRogueBuzhen.Size = new System.Drawing.Size(47, 23);
            this.btnRogueBuzhen.TabIndex = 120;
            this.btnRogueBuzhen.Text = "布阵";
            this.btnRogueBuzhen.UseVisualStyleBackColor = true;
            this.btnRogueBuzhen.Click += new System.EventHandler(this.btnRogueBuzhen_Click);
            // 
            // chkAutoRogue
            // 
            this.chkAutoRogue.AutoSize = true;
            this.chkAutoRogue.Location = new System.Drawing.Point(6, 0);
            this.chkAutoRogue.Name = "chkAutoRogue";
            this.chkAutoRogue.Size = new System.Drawing.Size(122, 17);
            this.chkAutoRogue.TabIndex = 0;
            this.chkAutoRogue.Text = "自动完成剿匪任务";
            this.chkAutoRogue.UseVisualStyleBackColor = true;
            this.chkAutoRogue.CheckedChanged += new System.EventHandler(this.chkAutoRogue_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtCorpDonateTimes);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.chkCorpDonate);
            this.groupBox5.Location = new System.Drawing.Point(430, 238);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(343, 69);
            this.groupBox5.TabIndex = 119;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "        ";
            // 
            // txtCorpDonateTimes
            // 
            this.txtCorpDonateTimes.Location = new System.Drawing.Point(113, 28);
            this.txtCorpDonateTimes.Name = "txtCorpDonateTimes";
            this.txtCorpDonateTimes.Size = new System.Drawing.Size(56, 20);
            this.txtCorpDonateTimes.TabIndex = 58;
            this.txtCorpDonateTimes.Text = "1";
            this.txtCorpDonateTimes.TextChanged += new System.EventHandler(this.txtCorpDonateTimes_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "每天捐献次数:";
            // 
            // chkCorpDonate
            // 
            this.chkCorpDonate.AutoSize = true;
            this.chkCorpDonate.Location = new System.Drawing.Point(6, 0);
            this.chkCorpDonate.Name = "chkCorpDonate";
            this.chkCorpDonate.Size = new System.Drawing.Size(98, 17);
            this.chkCorpDonate.TabIndex = 0;
            this.chkCorpDonate.Text = "自动势力捐献";
            this.chkCorpDonate.UseVisualStyleBackColor = true;
            this.chkCorpDonate.CheckedChanged += new System.EventHandler(this.chkCorpDonate_CheckedChanged);
            // 
            // combLongMarchBuzhen
            // 
            this.combLongMarchBuzhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combLongMarchBuzhen.FormattingEnabled = true;
            this.combLongMarchBuzhen.Location = new System.Drawing.Point(608, 30);
            this.combLongMarchBuzhen.Name = "combLongMarchBuzhen";
            this.combLongMarchBuzhen.Size = new System.Drawing.Size(101, 21);
            this.combLongMarchBuzhen.TabIndex = 115;
            this.combLongMarchBuzhen.SelectedIndexChanged += new System.EventHandler(this.combLongMarchBuzhen_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(567, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 118;
            this.label2.Text = "首发：";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.combLongMarchGetReward);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.combAddMor);
            this.groupBox4.Controls.Add(this.combAddHp);
            this.groupBox4.Controls.Add(this.lsvLongMarchHeros);
            this.groupBox4.Controls.Add(this.lstAllHeros);
            this.groupBox4.Controls.Add(this.m_btnRemoveHero);
            this.groupBox4.Controls.Add(this.m_btnAddHero);
            this.groupBox4.Location = new System.Drawing.Point(435, 57);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(338, 175);
            this.groupBox4.TabIndex = 117;
            this.groupBox4.TabStop = false;
            // 
            // combLongMarchGetReward
            // 
            this.combLongMarchGetReward.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combLongMarchGetReward.FormattingEnabled = true;
            this.combLongMarchGetReward.Items.AddRange(new object[] {
            "免费2次",
            "5金3次",
            "20金4次",
            "25金全部抽"});
            this.combLongMarchGetReward.Location = new System.Drawing.Point(54, 142);
            this.combLongMarchGetReward.Name = "combLongMarchGetReward";
            this.combLongMarchGetReward.Size = new System.Drawing.Size(87, 21);
            this.combLongMarchGetReward.TabIndex = 55;
            this.combLongMarchGetReward.SelectedIndexChanged += new System.EventHandler(this.combLongMarchGetReward_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 147);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 13);
            this.label7.TabIndex = 54;
            this.label7.Text = "抽奖：";
            // 
            // combAddMor
            // 
            this.combAddMor.FormattingEnabled = true;
            this.combAddMor.Items.AddRange(new object[] {
            "不加士气",
            "70%",
            "60%",
            "50%",
            "40%",
            "30%",
            "20%",
            "10%"});
            this.combAddMor.Location = new System.Drawing.Point(239, 40);
            this.combAddMor.Name = "combAddMor";
            this.combAddMor.Size = new System.Drawing.Size(59, 21);
            this.combAddMor.TabIndex = 53;
            this.combAddMor.Visible = false;
            this.combAddMor.TextChanged += new System.EventHandler(this.combAddMor_TextChanged);
            // 
            // combAddHp
            // 
            this.combAddHp.FormattingEnabled = true;
            this.combAddHp.Items.AddRange(new object[] {
            "不加体力",
            "70%",
            "60%",
            "50%",
            "40%",
            "30%",
            "20%",
            "10%"});
            this.combAddHp.Location = new System.Drawing.Point(173, 40);
            this.combAddHp.Name = "combAddHp";
            this.combAddHp.Size = new System.Drawing.Size(60, 21);
            this.combAddHp.TabIndex = 52;
            this.combAddHp.Visible = false;
            this.combAddHp.TextChanged += new System.EventHandler(this.combAddHp_TextChanged);
            // 
            // lsvLongMarchHeros
            // 
            this.lsvLongMarchHeros.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.lsvLongMarchHeros.FullRowSelect = true;
            this.lsvLongMarchHeros.GridLines = true;
            this.lsvLongMarchHeros.Location = new System.Drawing.Point(117, 15);
            this.lsvLongMarchHeros.Name = "lsvLongMarchHeros";
            this.lsvLongMarchHeros.Size = new System.Drawing.Size(210, 121);
            this.lsvLongMarchHeros.TabIndex = 51;
            this.lsvLongMarchHeros.UseCompatibleStateImageBehavior = false;
            this.lsvLongMarchHeros.View = System.Windows.Forms.View.Details;
            this.lsvLongMarchHeros.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lsvLongMarchHeros_MouseDoubleClick);
            this.lsvLongMarchHeros.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lsvLongMarchHeros_ItemSelectionChanged);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "英雄";
            this.columnHeader4.Width = 49;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "体力极限";
            this.columnHeader5.Width = 67;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "士气极限";
            // 
            // lstAllHeros
            // 
            this.lstAllHeros.FormattingEnabled = true;
            this.lstAllHeros.Location = new System.Drawing.Point(11, 15);
            this.lstAllHeros.Name = "lstAllHeros";
            this.lstAllHeros.Size = new System.Drawing.Size(64, 121);
            this.lstAllHeros.TabIndex = 50;
            this.lstAllHeros.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstAllHeros_MouseDoubleClick);
            // 
            // m_btnRemoveHero
            // 
            this.m_btnRemoveHero.Location = new System.Drawing.Point(81, 71);
            this.m_btnRemoveHero.Name = "m_btnRemoveHero";
            this.m_btnRemoveHero.Size = new System.Drawing.Size(28, 23);
            this.m_btnRemoveHero.TabIndex = 49;
            this.m_btnRemoveHero.Text = "<<";
            this.m_btnRemoveHero.UseVisualStyleBackColor = true;
            this.m_btnRemoveHero.Click += new System.EventHandler(this.m_btnRemoveHero_Click);
            // 
            // m_btnAddHero
            // 
            this.m_btnAddHero.Location = new System.Drawing.Point(81, 36);
            this.m_btnAddHero.Name = "m_btnAddHero";
            this.m_btnAddHero.Size = new System.Drawing.Size(28, 23);
            this.m_btnAddHero.TabIndex = 48;
            this.m_btnAddHero.Text = ">>";
            this.m_btnAddHero.UseVisualStyleBackColor = true;
            this.m_btnAddHero.Click += new System.EventHandler(this.m_btnAddHero_Click);
            // 
            // btnLongMarchBuzhen
            // 
            this.btnLongMarchBuzhen.Location = new System.Drawing.Point(715, 30);
            this.btnLongMarchBuzhen.Name = "btnLongMarchBuzhen";
            this.btnLongMarchBuzhen.Size = new System.Drawing.Size(47, 23);
            this.btnLongMarchBuzhen.TabIndex = 116;
            this.btnLongMarchBuzhen.Text = "布阵";
            this.btnLongMarchBuzhen.UseVisualStyleBackColor = true;
            this.btnLongMarchBuzhen.Click += new System.EventHandler(this.btnLongMarchBuzhen_Click);
            // 
            // chkAutoLongMarch
            // 
            this.chkAutoLongMarch.AutoSize = true;
            this.chkAutoLongMarch.Location = new System.Drawing.Point(430, 32);
            this.chkAutoLongMarch.Name = "chkAutoLongMarch";
            this.chkAutoLongMarch.Size = new System.Drawing.Size(98, 17);
            this.chkAutoLongMarch.TabIndex = 114;
            this.chkAutoLongMarch.Text = "自动西域远征";
            this.chkAutoLongMarch.UseVisualStyleBackColor = true;
            this.chkAutoLongMarch.CheckedChanged += new System.EventHandler(this.chkAutoLongMarch_CheckedChanged);
            // 
            // combTrainHeros
            // 
            this.combTrainHeros.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combTrainHeros.FormattingEnabled = true;
            this.combTrainHeros.Location = new System.Drawing.Point(164, 305);
            this.combTrainHeros.Name = "combTrainHeros";
            this.combTrainHeros.Size = new System.Drawing.Size(76, 21);
            this.combTrainHeros.TabIndex = 113;
            this.combTrainHeros.Visible = false;
            this.combTrainHeros.SelectedIndexChanged += new System.EventHandler(this.combTrainHeros_SelectedIndexChanged);
            // 
            // lsvJiaochangList
            // 
            this.lsvJiaochangList.CheckBoxes = true;
            this.lsvJiaochangList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lsvJiaochangList.FullRowSelect = true;
            this.lsvJiaochangList.GridLines = true;
            this.lsvJiaochangList.Location = new System.Drawing.Point(40, 281);
            this.lsvJiaochangList.MultiSelect = false;
            this.lsvJiaochangList.Name = "lsvJiaochangList";
            this.lsvJiaochangList.Size = new System.Drawing.Size(301, 117);
            this.lsvJiaochangList.TabIndex = 112;
            this.lsvJiaochangList.UseCompatibleStateImageBehavior = false;
            this.lsvJiaochangList.View = System.Windows.Forms.View.Details;
            this.lsvJiaochangList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lsvJiaochangList_ItemChecked);
            this.lsvJiaochangList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lsvJiaochangList_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "建筑名称";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "建筑等级";
            this.columnHeader2.Width = 67;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "升级英雄";
            this.columnHeader3.Width = 77;
            // 
            // chkAutoTrainHero
            // 
            this.chkAutoTrainHero.AutoSize = true;
            this.chkAutoTrainHero.Location = new System.Drawing.Point(25, 258);
            this.chkAutoTrainHero.Name = "chkAutoTrainHero";
            this.chkAutoTrainHero.Size = new System.Drawing.Size(122, 17);
            this.chkAutoTrainHero.TabIndex = 111;
            this.chkAutoTrainHero.Text = "自动校场训练英雄";
            this.chkAutoTrainHero.UseVisualStyleBackColor = true;
            this.chkAutoTrainHero.CheckedChanged += new System.EventHandler(this.chkAutoTrainHero_CheckedChanged);
            // 
            // chkAutoMilitia
            // 
            this.chkAutoMilitia.AutoSize = true;
            this.chkAutoMilitia.Location = new System.Drawing.Point(25, 128);
            this.chkAutoMilitia.Name = "chkAutoMilitia";
            this.chkAutoMilitia.Size = new System.Drawing.Size(110, 17);
            this.chkAutoMilitia.TabIndex = 107;
            this.chkAutoMilitia.Text = "自动训练城防兵";
            this.chkAutoMilitia.UseVisualStyleBackColor = true;
            this.chkAutoMilitia.CheckedChanged += new System.EventHandler(this.chkAutoMilitia_CheckedChanged);
            // 
            // btnMilitiaBuzhen
            // 
            this.btnMilitiaBuzhen.Location = new System.Drawing.Point(303, 126);
            this.btnMilitiaBuzhen.Name = "btnMilitiaBuzhen";
            this.btnMilitiaBuzhen.Size = new System.Drawing.Size(47, 23);
            this.btnMilitiaBuzhen.TabIndex = 109;
            this.btnMilitiaBuzhen.Text = "布阵";
            this.btnMilitiaBuzhen.UseVisualStyleBackColor = true;
            this.btnMilitiaBuzhen.Click += new System.EventHandler(this.btnMilitiaBuzhen_Click);
            // 
            // combMilitiaBuzhen
            // 
            this.combMilitiaBuzhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combMilitiaBuzhen.FormattingEnabled = true;
            this.combMilitiaBuzhen.Location = new System.Drawing.Point(196, 126);
            this.combMilitiaBuzhen.Name = "combMilitiaBuzhen";
            this.combMilitiaBuzhen.Size = new System.Drawing.Size(101, 21);
            this.combMilitiaBuzhen.TabIndex = 108;
            this.combMilitiaBuzhen.SelectedIndexChanged += new System.EventHandler(this.combMilitiaBuzhen_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.labelCannotMilitiaInfo);
            this.groupBox3.Location = new System.Drawing.Point(25, 146);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(385, 106);
            this.groupBox3.TabIndex = 110;
            this.groupBox3.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.lstTargetMilitiaCities);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.lstCorpCities);
            this.panel1.Location = new System.Drawing.Point(15, 11);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(304, 89);
            this.panel1.TabIndex = 1;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(137, 52);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(33, 23);
            this.btnRemove.TabIndex = 48;
            this.btnRemove.Text = "<<";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lstTargetMilitiaCities
            // 
            this.lstTargetMilitiaCities.FormattingEnabled = true;
            this.lstTargetMilitiaCities.Location = new System.Drawing.Point(181, 3);
            this.lstTargetMilitiaCities.Name = "lstTargetMilitiaCities";
            this.lstTargetMilitiaCities.Size = new System.Drawing.Size(120, 82);
            this.lstTargetMilitiaCities.TabIndex = 46;
            this.lstTargetMilitiaCities.DoubleClick += new System.EventHandler(this.lstTargetMilitiaCities_DoubleClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(137, 14);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(33, 23);
            this.btnAdd.TabIndex = 47;
            this.btnAdd.Text = ">>";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstCorpCities
            // 
            this.lstCorpCities.FormattingEnabled = true;
            this.lstCorpCities.Location = new System.Drawing.Point(11, 3);
            this.lstCorpCities.Name = "lstCorpCities";
            this.lstCorpCities.Size = new System.Drawing.Size(120, 82);
            this.lstCorpCities.TabIndex = 0;
            this.lstCorpCities.DoubleClick += new System.EventHandler(this.lstCorpCities_DoubleClick);
            // 
            // labelCannotMilitiaInfo
            // 
            this.labelCannotMilitiaInfo.AutoSize = true;
            this.labelCannotMilitiaInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCannotMilitiaInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelCannotMilitiaInfo.Location = new System.Drawing.Point(62, 42);
            this.labelCannotMilitiaInfo.Name = "labelCannotMilitiaInfo";
            this.labelCannotMilitiaInfo.Size = new System.Drawing.Size(46, 18);
            this.labelCannotMilitiaInfo.TabIndex = 2;
            this.labelCannotMilitiaInfo.Text = "label2";
            // 
            // btnEliteFBBuzhen
            // 
            this.btnEliteFBBuzhen.Location = new System.Drawing.Point(303, 28);
            this.btnEliteFBBuzhen.Name = "btnEliteFBBuzhen";
            this.btnEliteFBBuzhen.Size = new System.Drawing.Size(47, 23);
            this.btnEliteFBBuzhen.TabIndex = 101;
            this.btnEliteFBBuzhen.Text = "布阵";
            this.btnEliteFBBuzhen.UseVisualStyleBackColor = true;
            this.btnEliteFBBuzhen.Click += new System.EventHandler(this.btnEliteFBBuzhen_Click);
            // 
            // combEliteFBBuzhen
            // 
            this.combEliteFBBuzhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combEliteFBBuzhen.FormattingEnabled = true;
            this.combEliteFBBuzhen.Location = new System.Drawing.Point(196, 28);
            this.combEliteFBBuzhen.Name = "ert4583309";
            this.combEliteFBBuzhen.Size = new System.Drawing.Size(101, 21);
            this.combEliteFBBuzhen.TabIndex = 100;
            this.combEliteFBBuzhen.SelectedIndexChanged += new System.EventHandler(this.combEliteFBBuzhen_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtHuangjinTaofaNum);
            this.groupBox2.Controls.Add(this.chkHuangjinTaofa);
            this.groupBox2.Controls.Add(this.combEliteDifficult);
            this.groupBox2.Controls.Add(this.labelEliteFBReward);
            this.groupBox2.Controls.Add(this.txtEliteFBNum);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.combEliteFBStage);
            this.groupBox2.Controls.Add(this.combEliteFBChapter);
            this.groupBox2.Location = new System.Drawing.Point(25, 52);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(385, 69);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // txtHuangjinTaofaNum
            // 
            this.txtHuangjinTaofaNum.Location = new System.Drawing.Point(352, 15);
            this.txtHuangjinTaofaNum.Name = "txtHuangjinTaofaNum";
            this.txtHuangjinTaofaNum.Size = new System.Drawing.Size(27, 20);
            this.txtHuangjinTaofaNum.TabIndex = 62;
            this.txtHuangjinTaofaNum.Text = "3";
            this.txtHuangjinTaofaNum.TextChanged += new System.EventHandler(this.txtHuangjinTaofaNum_TextChanged);
            // 
            // chkHuangjinTaofa
            // 
            this.chkHuangjinTaofa.AutoSize = true;
            this.chkHuangjinTaofa.Location = new System.Drawing.Point(223, 17);
            this.chkHuangjinTaofa.Name = "chkHuangjinTaofa";
            this.chkHuangjinTaofa.Size = new System.Drawing.Size(134, 17);
            this.chkHuangjinTaofa.TabIndex = 61;
            this.chkHuangjinTaofa.Text = "允许黄金讨伐次数：";
            this.chkHuangjinTaofa.UseVisualStyleBackColor = true;
            this.chkHuangjinTaofa.CheckedChanged += new System.EventHandler(this.chkHuangjinTaofa_CheckedChanged);
            // 
            // combEliteDifficult
            // 
            this.combEliteDifficult.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combEliteDifficult.FormattingEnabled = true;
            this.combEliteDifficult.Location = new System.Drawing.Point(298, 45);
            this.combEliteDifficult.Name = "combEliteDifficult";
            this.combEliteDifficult.Size = new System.Drawing.Size(59, 21);
            this.combEliteDifficult.TabIndex = 60;
            this.combEliteDifficult.Visible = false;
            this.combEliteDifficult.SelectedIndexChanged += new System.EventHandler(this.combEliteDifficult_SelectedIndexChanged);
            // 
            // labelEliteFBReward
            // 
            this.labelEliteFBReward.AutoSize = true;
            this.labelEliteFBReward.Location = new System.Drawing.Point(148, 45);
            this.labelEliteFBReward.Name = "labelEliteFBReward";
            this.labelEliteFBReward.Size = new System.Drawing.Size(58, 13);
            this.labelEliteFBReward.TabIndex = 59;
            this.labelEliteFBReward.Text = "                 ";
            // 
            // txtEliteFBNum
            // 
            this.txtEliteFBNum.Location = new System.Drawing.Point(185, 15);
            this.txtEliteFBNum.Name = "txtEliteFBNum";
            this.txtEliteFBNum.Size = new System.Drawing.Size(27, 20);
            this.txtEliteFBNum.TabIndex = 58;
            this.txtEliteFBNum.Text = "5";
            this.txtEliteFBNum.TextChanged += new System.EventHandler(this.txtEliteFBNum_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(120, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "讨伐次数：";
            // 
            // combEliteFBStage
            // 
            this.combEliteFBStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combEliteFBStage.FormattingEnabled = true;
            this.combEliteFBStage.Location = new System.Drawing.Point(13, 42);
            this.combEliteFBStage.Name = "combEliteFBStage";
            this.combEliteFBStage.Size = new System.Drawing.Size(95, 21);
            this.combEliteFBStage.TabIndex = 1;
            this.combEliteFBStage.SelectedIndexChanged += new System.EventHandler(this.combEliteFBStage_SelectedIndexChanged);
            // 
            // combEliteFBChapter
            // 
            this.combEliteFBChapter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combEliteFBChapter.FormattingEnabled = true;
            this.combEliteFBChapter.Location = new System.Drawing.Point(13, 14);
            this.combEliteFBChapter.Name = "combEliteFBChapter";
            this.combEliteFBChapter.Size = new System.Drawing.Size(95, 21);
            this.combEliteFBChapter.TabIndex = 0;
            this.combEliteFBChapter.SelectedIndexChanged += new System.EventHandler(this.combEliteFBChapter_SelectedIndexChanged);
            // 
            // chkAutoElite
            // 
            this.chkAutoElite.AutoSize = true;
            this.chkAutoElite.Location = new System.Drawing.Point(25, 32);
            this.chkAutoElite.Name = "chkAutoElite";
            this.chkAutoElite.Size = new System.Drawing.Size(98, 17);
            this.chkAutoElite.TabIndex = 0;
            this.chkAutoElite.Text = "自动讨伐群雄";
            this.chkAutoElite.UseVisualStyleBackColor = true;
            this.chkAutoElite.CheckedChanged += new System.EventHandler(this.chkAutoElite_CheckedChanged);
            // 
            // DailyAffairPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnDoAffair);
            this.Controls.Add(this.chkAllAffair);
            this.Name = "DailyAffairPage";
            this.Size = new System.Drawing.Size(824, 496);
            this.Load += new System.EventHandler(this.PageDailAffair2_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnDoAffair;
        private System.Windows.Forms.CheckBox chkAllAffair;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkAutoElite;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox combEliteFBStage;
        private System.Windows.Forms.ComboBox combEliteFBChapter;
        private NumberTextBox txtEliteFBNum;
        private System.Windows.Forms.Label labelEliteFBReward;
        private System.Windows.Forms.Button btnEliteFBBuzhen;
        private System.Windows.Forms.ComboBox combEliteFBBuzhen;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox lstCorpCities;
        private System.Windows.Forms.Button btnMilitiaBuzhen;
        private System.Windows.Forms.ComboBox combMilitiaBuzhen;
        private System.Windows.Forms.CheckBox chkAutoMilitia;
        private System.Windows.Forms.Label labelCannotMilitiaInfo;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ListBox lstTargetMilitiaCities;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListView lsvJiaochangList;
        private System.Windows.Forms.CheckBox chkAutoTrainHero;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ComboBox combTrainHeros;
        private System.Windows.Forms.CheckBox chkAutoLongMarch;
        private System.Windows.Forms.Button btnLongMarchBuzhen;
        private System.Windows.Forms.ComboBox combLongMarchBuzhen;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ListBox lstAllHeros;
        private System.Windows.Forms.Button m_btnRemoveHero;
        private System.Windows.Forms.Button m_btnAddHero;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox combEliteDifficult;
        private System.Windows.Forms.ListView lsvLongMarchHeros;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ComboBox combAddMor;
        private System.Windows.Forms.ComboBox combAddHp;
        private System.Windows.Forms.GroupBox groupBox5;
        private NumberTextBox txtCorpDonateTimes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkCorpDonate;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox combRogueZhenxing;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRogueBuzhen;
        private System.Windows.Forms.CheckBox chkAutoRogue;
        private System.Windows.Forms.Label labelRogueCityInfo;
        private System.Windows.Forms.ComboBox combRogueCityList;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox combLongMarchGetReward;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkHuangjinTaofa;
        private NumberTextBox txtHuangjinTaofaNum;
    }
}
