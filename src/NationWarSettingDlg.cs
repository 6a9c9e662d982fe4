/*
 * The city war's advanced setting dialog (高级设置) of the corps war page: two checked lists, the
 * cities and the corps the player's troops leave alone on one side (attack or defence). The
 * page seeds it with the side's whitelists through UpdateSetting and reads the ticked names back
 * with GetCheckedCities/GetCheckedCorps after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace KingAssist
{
    internal class NationWarSettingDlg : Form
    {
        private System.Windows.Forms.Label labelCity;
        private System.Windows.Forms.Label labelCorp;
        private System.Windows.Forms.CheckedListBox lstCities;
        private System.Windows.Forms.CheckedListBox lstCorps;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public NationWarSettingDlg(GameClient user, List<string> corps)
        {
            InitializeComponent();

            foreach (CityInfo cityInfo in user.Player.Map.m_CityDict.Values)
            {
                lstCities.Items.Add(cityInfo.name);
            }
            lstCorps.Items.AddRange(corps.ToArray());
        }

        private void InitializeComponent()
        {
            this.labelCity = new System.Windows.Forms.Label();
            this.labelCorp = new System.Windows.Forms.Label();
            this.lstCities = new System.Windows.Forms.CheckedListBox();
            this.lstCorps = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCity
            // 
            this.labelCity.AutoSize = true;
            this.labelCity.Location = new System.Drawing.Point(12, 9);
            this.labelCity.Name = "labelCity";
            this.labelCity.TabIndex = 0;
            this.labelCity.Text = "以下城市不出兵：";
            // 
            // labelCorp
            // 
            this.labelCorp.AutoSize = true;
            this.labelCorp.Location = new System.Drawing.Point(200, 9);
            this.labelCorp.Name = "labelCorp";
            this.labelCorp.TabIndex = 1;
            this.labelCorp.Text = "以下势力不出兵：";
            // 
            // lstCities
            // 
            this.lstCities.CheckOnClick = true;
            this.lstCities.Location = new System.Drawing.Point(12, 28);
            this.lstCities.Name = "lstCities";
            this.lstCities.Size = new System.Drawing.Size(176, 292);
            this.lstCities.TabIndex = 2;
            // 
            // lstCorps
            // 
            this.lstCorps.CheckOnClick = true;
            this.lstCorps.Location = new System.Drawing.Point(200, 28);
            this.lstCorps.Name = "lstCorps";
            this.lstCorps.Size = new System.Drawing.Size(176, 292);
            this.lstCorps.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(200, 330);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(291, 330);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            // 
            // NationWarSettingDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(388, 367);
            this.Controls.Add(this.labelCity);
            this.Controls.Add(this.labelCorp);
            this.Controls.Add(this.lstCities);
            this.Controls.Add(this.lstCorps);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NationWarSettingDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "高级设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // 勾选已设置的城市和势力，不在列表中的名字也加进来，确定时不会丢掉
        public void UpdateSetting(List<string> cities, List<string> corps)
        {
            CheckItems(lstCities, cities);
            CheckItems(lstCorps, corps);
        }

        private void CheckItems(CheckedListBox lst, List<string> names)
        {
            foreach (string name in names)
            {
                int index = lst.Items.IndexOf(name);
                if (index < 0)
                {
                    index = lst.Items.Add(name);
                }
                lst.SetItemChecked(index, true);
            }
        }

        public List<string> GetCheckedCities()
        {
            return GetCheckedItems(lstCities);
        }

        public List<string> GetCheckedCorps()
        {
            return GetCheckedItems(lstCorps);
        }

        private List<string> GetCheckedItems(CheckedListBox lst)
        {
            List<string> names = new List<string>();
            foreach (object item in lst.CheckedItems)
            {
                names.Add(item as string);
            }
            return names;
        }
    }
}
