/*
 * The captcha dialog GameClient.ShowValidateCode opens when the game asks for a validation code.
 * It loads the code picture from the given address, lets the user type what it shows (clicking
 * the picture loads a new one) and hands the text back through Answer when closed with OK.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    internal class ValidateForm : Form
    {
        private System.Windows.Forms.PictureBox picCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textAnswer;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private string m_Website;

        public ValidateForm(GameClient user, string website)
        {
            InitializeComponent();
            m_Website = website;
            this.Text = string.Format("请输入验证码 - {0}", user.GetLoginName());
            picCode.LoadAsync(m_Website);
        }

        private void InitializeComponent()
        {
            this.picCode = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textAnswer = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picCode)).BeginInit();
            this.SuspendLayout();
            // 
            // picCode
            // 
            this.picCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picCode.Location = new System.Drawing.Point(12, 12);
            this.picCode.Name = "picCode";
            this.picCode.Size = new System.Drawing.Size(200, 60);
            this.picCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCode.TabIndex = 0;
            this.picCode.TabStop = false;
            this.picCode.Click += new System.EventHandler(this.picCode_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "验证码";
            // 
            // textAnswer
            // 
            this.textAnswer.Location = new System.Drawing.Point(61, 81);
            this.textAnswer.Name = "textAnswer";
            this.textAnswer.Size = new System.Drawing.Size(151, 20);
            this.textAnswer.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(56, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(137, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // ValidateForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(224, 149);
            this.Controls.Add(this.picCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textAnswer);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ValidateForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.picCode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string Answer
        {
            get
            {
                return textAnswer.Text.Trim();
            }
        }

        // 看不清，换一张
        private void picCode_Click(object sender, EventArgs e)
        {
            picCode.LoadAsync(m_Website);
        }
    }
}
