/*
 * A modal dialog that will not close until the player has created a named role. The user types a
 * name, or fills one in from the config tool's name generator. The OK button sends the name
 * through the client's properties message. The reply code then either shows a message or records
 * the name, sets DialogResult to OK and closes. The check box saves a random-name preference
 * through AccountManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using KingAssist.Game;

namespace KingAssist
{
    internal class CreateRoleForm : Form
    {
        private string m_RoleName;
        private GameClient m_User;
        /// <summary>
        /// Set only after a successful creation reply. Until then, every attempt to close the form
        /// is cancelled.
        /// </summary>
        private bool m_bCreated;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.m_edtRoleName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRandomName = new System.Windows.Forms.Button();
            this.chkAlwaysRandom = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(91, 67);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 46);
            this.button1.TabIndex = 10;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.CreateGameName_Click);
            // 
            // m_edtRoleName
            // 
            this.m_edtRoleName.Location = new System.Drawing.Point(74, 12);
            this.m_edtRoleName.Name = "m_edtRoleName";
            this.m_edtRoleName.Size = new System.Drawing.Size(170, 20);
            this.m_edtRoleName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "角色名称：";
            // 
            // btnRandomName
            // 
            this.btnRandomName.Location = new System.Drawing.Point(250, 11);
            this.btnRandomName.Name = "btnRandomName";
            this.btnRandomName.Size = new System.Drawing.Size(40, 23);
            this.btnRandomName.TabIndex = 11;
            this.btnRandomName.Text = "随机";
            this.btnRandomName.UseVisualStyleBackColor = true;
            this.btnRandomName.Click += new System.EventHandler(this.btnRandomName_Click);
            // 
            // chkAlwaysRandom
            // 
            this.chkAlwaysRandom.AutoSize = true;
            this.chkAlwaysRandom.Location = new System.Drawing.Point(74, 40);
            this.chkAlwaysRandom.Name = "chkAlwaysRandom";
            this.chkAlwaysRandom.Size = new System.Drawing.Size(170, 17);
            this.chkAlwaysRandom.TabIndex = 12;
            this.chkAlwaysRandom.Text = "以后升级始终使用随机名称";
            this.chkAlwaysRandom.UseVisualStyleBackColor = true;
            this.chkAlwaysRandom.CheckedChanged += new System.EventHandler(this.chkAlwaysRandom_CheckedChanged);
            // 
            // CreateRoleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 119);
            this.Controls.Add(this.chkAlwaysRandom);
            this.Controls.Add(this.btnRandomName);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_edtRoleName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateRoleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "创建游戏角色";
            this.Load += new System.EventHandler(this.CreateRoleForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox m_edtRoleName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRandomName;
        private System.Windows.Forms.CheckBox chkAlwaysRandom;
        #endregion

        public CreateRoleForm(GameClient user)
        {
            InitializeComponent();
            m_User = user;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // This also cancels the window's own close button, so the dialog stays open until a
            // role exists.
            if (!m_bCreated)
            {
                e.Cancel = true;//无法退出
                MessageBox.Show("请创建角色");
                return;
            }

            e.Cancel = false;

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        private void CreateRoleForm_Load(object sender, EventArgs e)
        {

        }

        private void CreateGameName_Click(object sender, EventArgs e)
        {
            // The name is trimmed first, so a name of only spaces counts as empty and is never
            // sent.
            string strRoleName = m_edtRoleName.Text.Trim();
            if (string.IsNullOrEmpty(strRoleName))
            {
                MessageBox.Show("请输入角色名称");
                return;
            }

            NicknameRequestVo result = m_User.propertiesMessage.CreateNcikname(strRoleName);
            // Reply codes not listed here fall to default, which leaves the dialog open and shows
            // no message.
            switch(result.rsesp)
            {
                case "NICKENAME_BE_CREATED":
                    MessageBox.Show("您输入的名字已经被他人使用,请重新输入!");
                    break;
                case "NICKENAME_CREATE_SUCC":
                    m_bCreated = true;
                    m_RoleName = result.nickname;
                    DialogResult = DialogResult.OK;
                    // Close runs OnClosing after m_bCreated has been set, so this close is not
                    // cancelled.
                    this.Close();
                    break;
                case "NICKENAME_HAS_SPECIAL_CHARACTER":
                    MessageBox.Show("您输入的内容中存在屏蔽字.请重新输入!");
                    break;
                case "NICKENAME_LENGTH_UNLAWFULNESS":
                    // The bounds 2 and 7 only appear in the message. This form does not check the
                    // length itself; it relies on the reply code.
                    MessageBox.Show(string.Format("名字长度需介于{0}-{1}之间",2,7));
                    break;
                case "NICKNAME_UNKNOWN_ERROR":
                    MessageBox.Show("异常错误");
                    break;
                default:
                    break;
            }
        }
        private void btnRandomName_Click(object sender, EventArgs e)
        {
            string strRoleName = m_User.configTool.GenerateName();

            m_edtRoleName.Text = strRoleName;
        }

        private void chkAlwaysRandom_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAlwaysRandom.Checked)
            {
                AccountManager.Inst().SetAutoUpGradeNotify(1);
            }
            else
            {
                AccountManager.Inst().SetAutoUpGradeNotify(0);
            }
        }
    }
}
