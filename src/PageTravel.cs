/*
 * The 周游天下 tab: a switch that lets CActionTravel play the travel board by itself and the
 * formation its fights use ("最强战力" lets the battle runner pick by power). Both controls are
 * saved and restored under the tab's name; the daily run switches the worker on again when the
 * switch is checked. RefreshFormationLists rebuilds the formation list after the formation editor
 * changed the player's formations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using KingAssist.Game;

namespace KingAssist
{
    internal class PageTravel : UserControl, ISubPage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkAutoTravel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox combTravelBuzhen;

        private List<Control> m_UIList;
        private bool m_bInited;
        private GameClient m_User;
        private CActionTravel m_WorkTravel;

        public PageTravel()
        {
            InitializeComponent();
        }

        public string TabName
        {
            get { return "周游天下"; }
        }

        private void PageTravel_Load(object sender, EventArgs e)
        {
            this.m_UIList = new List<Control>();
            this.m_UIList.Add(this.combTravelBuzhen);
            this.m_UIList.Add(this.chkAutoTravel);
        }

        #region ISubPage 成员

        public void SetUser(GameClient _user)
        {
            if (!m_bInited)
            {
                this.m_User = _user;
                this.m_bInited = true;
                this.m_WorkTravel = new CActionTravel(this.m_User);
                this.LoadUISetting();
            }
        }

        /// <summary>
        /// The formation list is filled before the stored index is restored.
        /// </summary>
        public void LoadUISetting()
        {
            this.RefreshFormationLists();
            this.m_User.LoadControlSettings(this.TabName, this.m_UIList);
        }

        public void LoadFromXml(XmlDocument xmlDoc)
        {
            this.m_User.SaveControlSettings(xmlDoc, this.TabName, this.m_UIList);
        }

        public void OnExit()
        {
            this.m_UIList.Clear();
        }

        public void OnPageEnter()
        {
        }

        public void OnPageLeave()
        {
        }

        public void SetActive(bool bDo)
        {
            if (chkAutoTravel.Checked)
            {
                m_WorkTravel.SetAutoTravel(chkAutoTravel.Checked);
            }
        }

        public bool CanExit()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Index 0 is "最强战力"; the player's formations follow. The old index is kept while it is
        /// still in range, otherwise the list falls back to 0.
        /// </summary>
        public void RefreshFormationLists()
        {
            int selectedIndex = this.combTravelBuzhen.SelectedIndex;
            this.combTravelBuzhen.Items.Clear();
            this.combTravelBuzhen.Items.Add("最强战力");
            lock (this.m_User.Player.Formations.ZhengxingListDict)
            {
                foreach (Formation z in this.m_User.Player.Formations.ZhengxingListDict.Values)
                {
                    this.combTravelBuzhen.Items.Add(z);
                }
            }
            if (selectedIndex >= 0 && selectedIndex < this.combTravelBuzhen.Items.Count)
            {
                this.combTravelBuzhen.SelectedIndex = selectedIndex;
            }
            else
            {
                this.combTravelBuzhen.SelectedIndex = 0;
            }
        }

        private void chkAutoTravel_CheckedChanged(object sender, EventArgs e)
        {
            this.m_WorkTravel.SetAutoTravel(this.chkAutoTravel.Checked);
        }

        private void combTravelBuzhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            Formation z = this.combTravelBuzhen.SelectedItem as Formation;
            this.m_WorkTravel.FightFormation = (z != null) ? z.GetSaveRequest() : null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkAutoTravel = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.combTravelBuzhen = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkAutoTravel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.combTravelBuzhen);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 85);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "周游天下";
            // 
            // chkAutoTravel
            // 
            this.chkAutoTravel.AutoSize = true;
            this.chkAutoTravel.Location = new System.Drawing.Point(15, 22);
            this.chkAutoTravel.Name = "chkAutoTravel";
            this.chkAutoTravel.TabIndex = 0;
            this.chkAutoTravel.Text = "自动周游天下";
            this.chkAutoTravel.UseVisualStyleBackColor = true;
            this.chkAutoTravel.CheckedChanged += new System.EventHandler(this.chkAutoTravel_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 54);
            this.label1.Name = "label1";
            this.label1.TabIndex = 1;
            this.label1.Text = "战斗阵型：";
            // 
            // combTravelBuzhen
            // 
            this.combTravelBuzhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combTravelBuzhen.Location = new System.Drawing.Point(90, 50);
            this.combTravelBuzhen.Name = "combTravelBuzhen";
            this.combTravelBuzhen.Size = new System.Drawing.Size(150, 21);
            this.combTravelBuzhen.TabIndex = 2;
            this.combTravelBuzhen.SelectedIndexChanged += new System.EventHandler(this.combTravelBuzhen_SelectedIndexChanged);
            // 
            // PageTravel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "PageTravel";
            this.Size = new System.Drawing.Size(696, 496);
            this.Load += new System.EventHandler(this.PageTravel_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
