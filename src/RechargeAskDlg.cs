/*
 * Asks a user whose membership is missing or used up what to do next. Both choices close with
 * OK: ResultOption 1 means buying a card on the shop site, 2 means entering a card to recharge.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    internal class RechargeAskDlg : Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.Button btnRecharge;
        private System.Windows.Forms.Button btnCancel;

        // 1：打开购卡网站；2：输入卡号充值
        public int ResultOption;

        public RechargeAskDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnBuy = new System.Windows.Forms.Button();
            this.btnRecharge = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 9);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(360, 60);
            this.labelInfo.TabIndex = 0;
            // 
            // btnBuy
            // 
            this.btnBuy.Location = new System.Drawing.Point(84, 80);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(90, 25);
            this.btnBuy.TabIndex = 1;
            this.btnBuy.Text = "购买充值卡";
            this.btnBuy.Click += new System.EventHandler(this.btnBuy_Click);
            // 
            // btnRecharge
            // 
            this.btnRecharge.Location = new System.Drawing.Point(180, 80);
            this.btnRecharge.Name = "btnRecharge";
            this.btnRecharge.Size = new System.Drawing.Size(90, 25);
            this.btnRecharge.TabIndex = 2;
            this.btnRecharge.Text = "输入卡号充值";
            this.btnRecharge.Click += new System.EventHandler(this.btnRecharge_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(276, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            // 
            // RechargeAskDlg
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 117);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnBuy);
            this.Controls.Add(this.btnRecharge);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RechargeAskDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VIP提示";
            this.ResumeLayout(false);
        }

        public string LabelInfo
        {
            set
            {
                labelInfo.Text = value;
            }
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            ResultOption = 1;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnRecharge_Click(object sender, EventArgs e)
        {
            ResultOption = 2;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
