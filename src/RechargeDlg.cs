/*
 * The card recharge dialog. It shows the account (or corps) the card is for, takes the card
 * number and closes with OK once one is entered; the caller then sends the card to the assistant
 * server and handles the reply.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    internal class RechargeDlg : Form
    {
        private System.Windows.Forms.Label labelAccount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textCard;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public RechargeDlg(bool isCorps)
        {
            InitializeComponent();
            this.Text = isCorps ? "势力VIP充值" : "VIP充值";
        }

        private void InitializeComponent()
        {
            this.labelAccount = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textCard = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelAccount
            // 
            this.labelAccount.Location = new System.Drawing.Point(12, 9);
            this.labelAccount.Name = "labelAccount";
            this.labelAccount.Size = new System.Drawing.Size(330, 45);
            this.labelAccount.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "充值卡号";
            // 
            // textCard
            // 
            this.textCard.Location = new System.Drawing.Point(73, 60);
            this.textCard.Name = "textCard";
            this.textCard.Size = new System.Drawing.Size(269, 20);
            this.textCard.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(186, 94);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "充值";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(267, 94);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // RechargeDlg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 131);
            this.Controls.Add(this.labelAccount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textCard);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RechargeDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // 充值的帐号信息
        public string AccountInfo
        {
            set
            {
                labelAccount.Text = value;
            }
        }

        // 充值卡号
        public string Card
        {
            get
            {
                return textCard.Text.Trim();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Card))
            {
                MessageBox.Show("请输入充值卡号");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
