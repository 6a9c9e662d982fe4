/*
 * The battle dialog the world map opens for a city: the formation to fight with, how many battles
 * to fight and, when sparring (VISIT_HERO), the hero's name. BattleType "CITY_ROGUE" clears the
 * city's bandits. The page keeps one dialog per battle type and reads its choices on a worker
 * thread after it closes with OK, which needs a formation to be chosen.
 */
using System;
using System.Windows.Forms;
using KingAssist.Game;

namespace KingAssist
{
    internal class VisitHeroDialog : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox combZhenxing;
        private System.Windows.Forms.NumericUpDown numBattleTimes;
        private System.Windows.Forms.TextBox txtHeroName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private GameClient m_User;

        // 剿匪的城池
        public int cityID;
        // 战斗类型："CITY_ROGUE" 剿匪，"VISIT_HERO" 切磋英雄
        public string BattleType = "CITY_ROGUE";

        public VisitHeroDialog(GameClient _user)
        {
            m_User = _user;
            InitializeComponent();
        }

        // 切磋的英雄名称
        public string VisitHeroName
        {
            get { return this.txtHeroName.Text.Trim(); }
            set { this.txtHeroName.Text = value; }
        }

        // 战斗次数
        public int DoBattleTimes
        {
            get { return (int)this.numBattleTimes.Value; }
        }

        public Formation GetCurrentZhenxingInfo()
        {
            return this.combZhenxing.SelectedItem as Formation;
        }

        /// <summary>
        /// Each time the dialog shows, the title follows BattleType and the formation list is
        /// rebuilt from the player's formations, keeping the formation chosen last time.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!this.Visible)
            {
                return;
            }
            this.Text = GameUtils.GetActivityTypeName(this.BattleType);
            if (this.BattleType == "CITY_ROGUE")
            {
                CityInfo city = m_User.Player.Map.GetCityInfoByID(this.cityID);
                if (city != null)
                {
                    this.Text += " - " + city.name;
                }
            }
            this.txtHeroName.Enabled = (this.BattleType == "VISIT_HERO");

            Formation oldSel = this.combZhenxing.SelectedItem as Formation;
            this.combZhenxing.Items.Clear();
            lock (m_User.Player.Formations.ZhengxingListDict)
            {
                foreach (Formation z in m_User.Player.Formations.ZhengxingListDict.Values)
                {
                    this.combZhenxing.Items.Add(z);
                    if (oldSel != null && z.name == oldSel.name)
                    {
                        this.combZhenxing.SelectedItem = z;
                    }
                }
            }
            if (this.combZhenxing.SelectedIndex < 0 && this.combZhenxing.Items.Count > 0)
            {
                this.combZhenxing.SelectedIndex = 0;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (GetCurrentZhenxingInfo() == null)
            {
                MessageBox.Show("请先布阵并选择阵型");
                return;
            }
            if (this.BattleType == "VISIT_HERO" && string.IsNullOrEmpty(this.VisitHeroName))
            {
                MessageBox.Show("请输入英雄名称");
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.combZhenxing = new System.Windows.Forms.ComboBox();
            this.numBattleTimes = new System.Windows.Forms.NumericUpDown();
            this.txtHeroName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numBattleTimes)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "阵型：";
            // 
            // combZhenxing
            // 
            this.combZhenxing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combZhenxing.Location = new System.Drawing.Point(72, 12);
            this.combZhenxing.Name = "combZhenxing";
            this.combZhenxing.Size = new System.Drawing.Size(150, 21);
            this.combZhenxing.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Text = "次数：";
            // 
            // numBattleTimes
            // 
            this.numBattleTimes.Location = new System.Drawing.Point(72, 41);
            this.numBattleTimes.Minimum = 1;
            this.numBattleTimes.Maximum = 100;
            this.numBattleTimes.Value = 1;
            this.numBattleTimes.Name = "numBattleTimes";
            this.numBattleTimes.Size = new System.Drawing.Size(60, 20);
            this.numBattleTimes.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Name = "label3";
            this.label3.Text = "英雄：";
            // 
            // txtHeroName
            // 
            this.txtHeroName.Location = new System.Drawing.Point(72, 70);
            this.txtHeroName.Name = "txtHeroName";
            this.txtHeroName.Size = new System.Drawing.Size(150, 20);
            this.txtHeroName.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(66, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(147, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // VisitHeroDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(240, 140);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.combZhenxing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numBattleTimes);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtHeroName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VisitHeroDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.numBattleTimes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
