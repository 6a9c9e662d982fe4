namespace KingAssist
{
    internal partial class PageManor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.chkAutoUpdateManor = new System.Windows.Forms.CheckBox();
            this.lvAllBuilds = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.cmboLevels = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelQueueNum = new System.Windows.Forms.Label();
            this.chkAutoStartUpgradeManor = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkAutoUpdateManor
            // 
            this.chkAutoUpdateManor.AutoSize = true;
            this.chkAutoUpdateManor.Location = new System.Drawing.Point(472, 21);
            this.chkAutoUpdateManor.Name = "chkAutoUpdateManor";
            this.chkAutoUpdateManor.Size = new System.Drawing.Size(74, 17);
            this.chkAutoUpdateManor.TabIndex = 0;
            this.chkAutoUpdateManor.Text = "自动升级";
            this.chkAutoUpdateManor.UseVisualStyleBackColor = true;
            this.chkAutoUpdateManor.CheckedChanged += new System.EventHandler(this.chkAutoUpdateManor_CheckedChanged);
            // 
            // lvAllBuilds
            // 
            this.lvAllBuilds.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader8,
            this.columnHeader11,
            this.columnHeader1,
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader2});
            this.lvAllBuilds.FullRowSelect = true;
            this.lvAllBuilds.GridLines = true;
            this.lvAllBuilds.Location = new System.Drawing.Point(13, 44);
            this.lvAllBuilds.MultiSelect = false;
            this.lvAllBuilds.Name = "lvAllBuilds";
            this.lvAllBuilds.Size = new System.Drawing.Size(533, 336);
            this.lvAllBuilds.TabIndex = 37;
            this.lvAllBuilds.UseCompatibleStateImageBehavior = false;
            this.lvAllBuilds.View = System.Windows.Forms.View.Details;
            this.lvAllBuilds.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvAllBuilds_ItemSelectionChanged);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "序号";
            this.columnHeader3.Width = 50;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "建筑名称";
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "当前等级";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "目标等级";
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "升级需要时间";
            this.columnHeader13.Width = 89;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "升级需要银币";
            this.columnHeader14.Width = 90;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "升级剩余时间";
            this.columnHeader2.Width = 91;
            // 
            // btnAddAll
            // 
            this.btnAddAll.Location = new System.Drawing.Point(13, 7);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(75, 31);
            this.btnAddAll.TabIndex = 38;
            this.btnAddAll.Text = "全部添加";
            this.btnAddAll.UseVisualStyleBackColor = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // cmboLevels
            // 
            this.cmboLevels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboLevels.FormattingEnabled = true;
            this.cmboLevels.Location = new System.Drawing.Point(188, 66);
            this.cmboLevels.Name = "cmboLevels";
            this.cmboLevels.Size = new System.Drawing.Size(60, 21);
            this.cmboLevels.TabIndex = 39;
            this.cmboLevels.Visible = false;
            this.cmboLevels.SelectedIndexChanged += new System.EventHandler(this.cmboLevels_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(326, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 40;
            this.label1.Text = "建筑队列：";
            // 
            // labelQueueNum
            // 
            this.labelQueueNum.AutoSize = true;
            this.labelQueueNum.Location = new System.Drawing.Point(399, 22);
            this.labelQueueNum.Name = "labelQueueNum";
            this.labelQueueNum.Size = new System.Drawing.Size(24, 13);
            this.labelQueueNum.TabIndex = 41;
            this.labelQueueNum.Text = "3/3";
            // 
            // chkAutoStartUpgradeManor
            // 
            this.chkAutoStartUpgradeManor.AutoSize = true;
            this.chkAutoStartUpgradeManor.Checked = true;
            this.chkAutoStartUpgradeManor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoStartUpgradeManor.Location = new System.Drawing.Point(94, 18);
            this.chkAutoStartUpgradeManor.Name = "chkAutoStartUpgradeManor";
            this.chkAutoStartUpgradeManor.Size = new System.Drawing.Size(134, 17);
            this.chkAutoStartUpgradeManor.TabIndex = 42;
            this.chkAutoStartUpgradeManor.Text = "下次启动时自动开启";
            this.chkAutoStartUpgradeManor.UseVisualStyleBackColor = true;
            // 
            // PageManor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAutoStartUpgradeManor);
            this.Controls.Add(this.labelQueueNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmboLevels);
            this.Controls.Add(this.btnAddAll);
            this.Controls.Add(this.lvAllBuilds);
            this.Controls.Add(this.chkAutoUpdateManor);
            this.Name = "PageManor";
            this.Size = new System.Drawing.Size(858, 564);
            this.Load += new System.EventHandler(this.PageManor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkAutoUpdateManor;
        private System.Windows.Forms.ListView lvAllBuilds;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.ComboBox cmboLevels;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelQueueNum;
        private System.Windows.Forms.CheckBox chkAutoStartUpgradeManor;
    }
}
