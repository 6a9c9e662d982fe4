/*
 * Runs the login dialog, which collects a platform, server area and game credentials, then either
 * closes at once for free use or checks paid membership over m_TcpClient before closing with OK.
 * The button handlers validate input through SavePlatAccount, set m_LoginState and CurrentVipInfo,
 * and send one request. The reply arrives on Client_RecvData, and DoResultData reads m_LoginState
 * to decide whether to close the dialog, show the remaining days or report a recharge. Every
 * button returns early unless the state is Normal, so only one request is ever pending. Membership
 * results are cached in m_VIPBuffList by "platform_area" and login name, so later queries skip the
 * network.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NetConnect;

namespace KingAssist
{
    public class LoginForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbPlatform;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox combArea;
        private System.Windows.Forms.CheckBox chkRemmeberPswd;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnRecharge;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnVIPLogin;
        private System.Windows.Forms.Panel panLogin;
        private System.Windows.Forms.Label labelLeftTime;

        private string m_userid;                //账号
        private string m_password;              //密码
        private string m_platform;              //平台
        private int m_area;                     //区服
        /// <summary>
        /// Maps each platform name to its server info, whose AreaNum sets the length of the area
        /// list; it must be set through SetPlatformMap before the form loads, or the platform list
        /// stays empty.
        /// </summary>
        private Dictionary<string, ServerInfo> m_PlatformMap;
        /// <summary>
        /// When set, LoginDlg_Load selects this platform and login name and locks them from
        /// editing.
        /// </summary>
        public AccountLoginInfo PresetAccount;
        private GameServerClient m_TcpClient;

        /// <summary>
        /// Cache of membership results that DoResultData fills; GetVIPState searches it by server
        /// name and login name.
        /// </summary>
        private List<VipBuffInfo> m_VIPBuffList = new List<VipBuffInfo>();

        /// <summary>
        /// One membership result: the server key "platform_area", the login name, and the time
        /// left, which is zero until a reply fills it in.
        /// </summary>
        public class VipBuffInfo
        {
            public string svrName;
            public string loginName;
            /// <summary>
            /// Rounds to whole days only above one day, e.g. 2.6 days gives (int)(2.6 + 0.5) = 3,
            /// so "3天"; exactly one day is not above 1 and falls to "少于1天", and zero or negative
            /// time gives "0天".
            /// </summary>
            public string GetRemainingText()
            {
                string leftTime = string.Empty;
                if (RemainingTime.TotalDays > 1)
                {
                    leftTime = string.Format( "{0}天", (int)(RemainingTime.TotalDays + 0.5));
                }
                else if(RemainingTime.TotalSeconds > 0)
                {
                    leftTime = "少于1天";
                }
                else
                {
                    leftTime = "0天";
                }
                return leftTime;
            }
            public TimeSpan RemainingTime = new TimeSpan(0, 0, 0);
        }

        /// <summary>
        /// Records which request is waiting for a reply; Normal means none is pending and the
        /// buttons may act.
        /// </summary>
        private enum LoginState
        {
            Normal = 0,
            Login = 1,
            Query = 2,
            Recharge = 3,
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbPlatform = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.combArea = new System.Windows.Forms.ComboBox();
            this.chkRemmeberPswd = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelLeftTime = new System.Windows.Forms.Label();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnRecharge = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnVIPLogin = new System.Windows.Forms.Button();
            this.panLogin = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.panLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "游戏账号";
            // 
            // textName
            // 
            this.textName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textName.Location = new System.Drawing.Point(67, 21);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(130, 20);
            this.textName.TabIndex = 3;
            this.textName.TextChanged += new System.EventHandler(this.textName_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "游戏密码";
            // 
            // textPassword
            // 
            this.textPassword.Location = new System.Drawing.Point(67, 58);
            this.textPassword.Name = "textPassword";
            this.textPassword.PasswordChar = '#';
            this.textPassword.Size = new System.Drawing.Size(130, 20);
            this.textPassword.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(34, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "游戏平台";
            // 
            // cmbPlatform
            // 
            this.cmbPlatform.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlatform.FormattingEnabled = true;
            this.cmbPlatform.Location = new System.Drawing.Point(95, 13);
            this.cmbPlatform.Name = "cmbPlatform";
            this.cmbPlatform.Size = new System.Drawing.Size(100, 21);
            this.cmbPlatform.TabIndex = 1;
            this.cmbPlatform.SelectedIndexChanged += new System.EventHandler(this.cmbPlatform_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "游戏区";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(44, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 39);
            this.button1.TabIndex = 9;
            this.button1.Text = "免费试用";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // combArea
            // 
            this.combArea.FormattingEnabled = true;
            this.combArea.Location = new System.Drawing.Point(67, 98);
            this.combArea.Name = "combArea";
            this.combArea.Size = new System.Drawing.Size(130, 21);
            this.combArea.TabIndex = 10;
            // 
            // chkRemmeberPswd
            // 
            this.chkRemmeberPswd.AutoSize = true;
            this.chkRemmeberPswd.Location = new System.Drawing.Point(67, 136);
            this.chkRemmeberPswd.Name = "chkRemmeberPswd";
            this.chkRemmeberPswd.Size = new System.Drawing.Size(74, 17);
            this.chkRemmeberPswd.TabIndex = 11;
            this.chkRemmeberPswd.Text = "记住密码";
            this.chkRemmeberPswd.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelLeftTime);
            this.groupBox1.Controls.Add(this.btnQuery);
            this.groupBox1.Controls.Add(this.btnRecharge);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.textName);
            this.groupBox1.Controls.Add(this.chkRemmeberPswd);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.combArea);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textPassword);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(12, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(262, 194);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "游族平台";
            // 
            // labelLeftTime
            // 
            this.labelLeftTime.AutoSize = true;
            this.labelLeftTime.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelLeftTime.Location = new System.Drawing.Point(80, 160);
            this.labelLeftTime.Name = "labelLeftTime";
            this.labelLeftTime.Size = new System.Drawing.Size(37, 13);
            this.labelLeftTime.TabIndex = 15;
            this.labelLeftTime.Text = "          ";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(139, 152);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(50, 29);
            this.btnQuery.TabIndex = 14;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnRecharge
            // 
            this.btnRecharge.Location = new System.Drawing.Point(206, 152);
            this.btnRecharge.Name = "btnRecharge";
            this.btnRecharge.Size = new System.Drawing.Size(50, 29);
            this.btnRecharge.TabIndex = 13;
            this.btnRecharge.Text = "充值";
            this.btnRecharge.UseVisualStyleBackColor = true;
            this.btnRecharge.Click += new System.EventHandler(this.btnRecharge_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 160);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "剩余天数：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(32, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(187, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "提示：70级以下游戏帐号免费使用";
            // 
            // btnVIPLogin
            // 
            this.btnVIPLogin.Location = new System.Drawing.Point(135, 8);
            this.btnVIPLogin.Name = "btnVIPLogin";
            this.btnVIPLogin.Size = new System.Drawing.Size(75, 39);
            this.btnVIPLogin.TabIndex = 14;
            this.btnVIPLogin.Text = "VIP登录";
            this.btnVIPLogin.UseVisualStyleBackColor = true;
            this.btnVIPLogin.Click += new System.EventHandler(this.btnVIPLogin_Click);
            // 
            // panLogin
            // 
            this.panLogin.Controls.Add(this.button1);
            this.panLogin.Controls.Add(this.label6);
            this.panLogin.Controls.Add(this.btnVIPLogin);
            this.panLogin.Location = new System.Drawing.Point(12, 240);
            this.panLogin.Name = "panLogin";
            this.panLogin.Size = new System.Drawing.Size(262, 76);
            this.panLogin.TabIndex = 15;
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(286, 339);
            this.Controls.Add(this.panLogin);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmbPlatform);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "用户登录";
            this.Load += new System.EventHandler(this.LoginDlg_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panLogin.ResumeLayout(false);
            this.panLogin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public LoginForm()
        {
            InitializeComponent();
            // One connection is reused for every query, login check and recharge, and connects on
            // demand in each handler.
            m_TcpClient = new GameServerClient("LoginDlg");
            m_TcpClient.Client.RecvData += Client_RecvData;
        }

        /// <summary>
        /// Closes the helper server connection whenever the dialog closes, whether the result is OK
        /// or not.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (m_TcpClient.IsConnected)
            {
                m_TcpClient.Close();
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// UserID, Password and AreaIndex are valid only after SavePlatAccount has run for a
        /// platform in s_CodeLoginPlatList; for other platforms they are never set.
        /// </summary>
        public string UserID
        {
            get
            {
                return m_userid;
            }
        }

        public string Password
        {
            get
            {
                return m_password;
            }
        }

        public string Platform
        {
            get
            {
                return m_platform;
            }
        }
        public int AreaIndex
        {
            get
            {
                return m_area;
            }
        }

        public void SetPlatformMap(Dictionary<string, ServerInfo> platMap)
        {
            m_PlatformMap = platMap;
        }

        /// <summary>
        /// Invoke runs DoResultData on the form's thread and waits for it, since the handler
        /// touches controls and opens dialogs.
        /// </summary>
        private bool Client_RecvData(NetSession s)
        {
            this.Invoke(new AppHelper.MsgHandle(DoResultData), new object[] { s });
            return true;
        }

        /// <summary>
        /// Dispatches a reply by its type; for membership and recharge replies it also returns
        /// m_LoginState to Normal so the buttons work again.
        /// </summary>
        private void DoResultData(NetSession s)
        {
            if(s._type == ResultPagenation.CLIENT_ERROR)
            {
                m_LoginState = LoginState.Normal;
                // The error text is decrypted from the packet body and shown asynchronously, so
                // the receive callback is not held up by the message box.
                this.BeginInvoke(new AppHelper.StringHandler(ShowMessage), new object[] { SessionHost.Decrypt(s.packetBuffer, s.bodyOffset, s.packetLength) });
            }
            else
            {
                string data = String.Empty;
                // An empty body leaves data empty, so the checks below see no fields.
                if (s.packetLength > 0)
                {
                    data = SessionHost.Decrypt(s.packetBuffer, s.bodyOffset, s.packetLength);
                }
                if(s._type == ResultPagenation.CODE_VIP_CHECK)
                {
                    // The reply is two ")"-separated fields: a unit flag, then a count; "1)30"
                    // means 30 days, while any other flag such as "0)3600" means 3600 seconds, one
                    // hour. A reply that does not parse leaves the count at 0.
                    string[] respons = data.Split(')');
                    if (respons.Length >= 2)
                    {
                        int day = 0;
                        int.TryParse(respons[1], out day);
                        if (respons[0] == "1")
                        {
                            CurrentVipInfo.RemainingTime = new TimeSpan(day, 0, 0, 0);
                        }
                        else
                        {
                            CurrentVipInfo.RemainingTime = new TimeSpan(0, 0, day);
                        }
                        // The result is cached under CurrentVipInfo's server and login, whichever
                        // button started the request; GetVIPState returns the first matching
                        // entry.
                        m_VIPBuffList.Add(CurrentVipInfo);
                        if (m_LoginState == LoginState.Login)
                        {
                            if(CurrentVipInfo.RemainingTime.TotalSeconds > 0)
                            {
                                //可以登陆
                                DialogResult = DialogResult.OK;
                                Close();
                            }
                            else
                            {
                                // The state is reset before the recharge prompt because
                                // btnRecharge_Click returns at once unless the state is Normal.
                                m_LoginState = LoginState.Normal;
                                RechargeAskDlg dlg = new RechargeAskDlg();
                                dlg.LabelInfo = string.Format("你的帐号不是VIP或者已过期，需要重新购卡充值，请选择以下操作\r\n提示：{0}级以下可以免费使用，请点击免费试用按钮", GameClient.FreeTrialLevel);
                                if (dlg.ShowDialog() == DialogResult.OK)
                                {
                                    // Option 1 opens the shop site; any other choice starts the
                                    // card recharge flow for the same account.
                                    if (dlg.ResultOption == 1)
                                    {
                                        MainForm.GoTaobaoSite();
                                    }
                                    else
                                    {
                                        btnRecharge_Click(this, new EventArgs());
                                    }
                                }
                            }
                        }
                        else if (m_LoginState == LoginState.Query)
                        {
                            labelLeftTime.Text = CurrentVipInfo.GetRemainingText();
                        }
                    }
                    m_LoginState = LoginState.Normal;
                }
                else if(s._type == ResultPagenation.CODE_RECHARGE)
                {
                    //充值验证
                    if (data.Contains("OOO"))
                    {
                        string[] rechDay = data.Split(')');
                        string resultDay = string.Format("成功充值{0}天，剩余{1}天", rechDay[1], rechDay[2]);
                        // Only the label is updated here; the entry in m_VIPBuffList keeps the
                        // value it had before.
                        labelLeftTime.Text = string.Format("{0}天", rechDay[2]);
                        MessageBox.Show(resultDay);
                    }
                    else
                    {
                        MessageBox.Show(data);
                    }
                    m_LoginState = LoginState.Normal;
                }
            }
        }
        void ShowMessage(string msg)
        {
            MessageBox.Show(msg);
        }
        /// <summary>
        /// 免费使用
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!SavePlatAccount(true))
            {
                return;
            }
            CurrentVipInfo = new VipBuffInfo();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Validates and reads the fields only for platforms in s_CodeLoginPlatList; other
        /// platforms pass with nothing read. Each failing field shows its own message, so several
        /// can appear in a row.
        /// </summary>
        private bool SavePlatAccount(bool saveSetting)
        {
            bool isOk = true;
            if (AppHelper.s_CodeLoginPlatList.Contains(m_platform))
            {
                m_userid = textName.Text.Trim();
                if (string.IsNullOrEmpty(m_userid))
                {
                    MessageBox.Show("游戏账号不能为空");
                    isOk = false;
                }
                m_password = textPassword.Text.Trim();
                if (string.IsNullOrEmpty(m_password))
                {
                    MessageBox.Show("游戏密码不能为空");
                    isOk = false;
                }
                if (string.IsNullOrEmpty(combArea.Text))
                {
                    MessageBox.Show("游戏区不能为空");
                    isOk = false;
                }
                string areaStr = combArea.Text.Trim();
                // The two test servers map to area 0; every other entry is read as a number.
                if (string.Compare(areaStr, "永测服") == 0 || string.Compare(areaStr, "开发服") == 0)
                {
                    m_area = 0;
                }
                else
                {
                    // A suffix is stripped from its first "区", so "12区" becomes "12" and area 12;
                    // a leading "区" is not stripped and the parse then fails.
                    if(areaStr.IndexOf("区")>0)
                    {
                        areaStr = areaStr.Substring(0, areaStr.IndexOf("区"));
                    }
                    if (!int.TryParse(areaStr, out m_area))
                    {
                        MessageBox.Show("游戏区格式不合法");
                        isOk = false;
                    }
                }
                // The login name and area are written through AccountManager, and the password
                // only when "记住密码" is ticked.
                if (saveSetting)
                {
                    GameAccountInfo gameaccount = new GameAccountInfo();
                    gameaccount.loginName = m_userid;
                    gameaccount.arreaIdex = m_area;
                    if (chkRemmeberPswd.Checked)
                    {
                        gameaccount.password = m_password;
                    }
                    AccountManager.Inst().SaveGameAccount(m_platform, gameaccount);
                }
            }
            return isOk;
        }

        /// <summary>
        /// For code-login platforms this shows the account group and rebuilds the area list; other
        /// platforms hide the group and move the login buttons up to top 63.
        /// </summary>
        private void cmbPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbPlatform.SelectedIndex != -1)
            {
                m_platform = cmbPlatform.SelectedItem as string;
                if (AppHelper.s_CodeLoginPlatList.Contains(m_platform))
                {
                    groupBox1.Text = m_platform + "平台";
                    groupBox1.Visible = true;
                    panLogin.Top = 240;
                    
                    List<string> accountList = AccountManager.Inst().GetLoginNames(m_platform);
                    if (accountList.Count > 0)
                    {
                        AutoCompleteStringCollection account = new AutoCompleteStringCollection();
                        foreach (string str in accountList)
                        {
                            account.Add(str);
                        }
                        textName.AutoCompleteCustomSource = account;
                    }
                    // The test server, when the platform has one, is always item 0, followed by
                    // "1区" up to AreaNum; textName_TextChanged relies on that position.
                    combArea.Items.Clear();
                    int areaNum = m_PlatformMap[m_platform].AreaNum;
                    if (m_platform == "游族")
                    {
                        combArea.Items.Add("永测服");
                    }
                    else if(m_platform == "QQ游戏")
                    {
                        combArea.Items.Add("开发服");
                    }
                    for (int i = 1; i <= areaNum; i++)
                    {
                        combArea.Items.Add(i.ToString() + "区");
                    }
                    // The name is filled in last because setting it fires textName_TextChanged,
                    // which needs the area list already built.
                    if (accountList.Count > 0)
                    {
                        textName.Text = accountList[0];
                    }
                }
                else
                {
                    groupBox1.Visible = false;
                    panLogin.Top = 63;
                }
            }
        }

        /// <summary>
        /// Lists the platforms from the map and selects the last used one, or index 0 if there is
        /// none or it is not in the map; a preset account then overrides the choice.
        /// </summary>
        private void LoginDlg_Load(object sender, EventArgs e)
        {
            if (m_PlatformMap != null)
            {
                int index = 0;
                LastLoginGameInfo lastInfo = AccountManager.Inst().m_LastLoginInfo;
                foreach (string platName in m_PlatformMap.Keys)
                {
                    cmbPlatform.Items.Add(platName);
                    if (!string.IsNullOrEmpty(lastInfo.platName) && lastInfo.platName == platName)
                    {
                        index = cmbPlatform.Items.Count - 1;
                    }
                }
                cmbPlatform.SelectedIndex = index;
                textName.Text = lastInfo.loginName;
            }
            if (PresetAccount != null)
            {
                // If the preset platform is not in the list, the platform combo stays enabled with
                // the earlier choice.
                for (int i = 0; i < cmbPlatform.Items.Count; i++)
                {
                    string platName = cmbPlatform.Items[i] as string;
                    if (string.Compare(platName, PresetAccount.platName) == 0)
                    {
                        cmbPlatform.SelectedIndex = i;
                        cmbPlatform.Enabled = false;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(PresetAccount.loginName))
                {
                    textName.Text = PresetAccount.loginName;
                    textName.ReadOnly = true;
                }
            }
            // A free trial level above 120 is shown as free for every account.
            if (GameClient.FreeTrialLevel > 120)
            {
                label6.Text = "提示：所有游戏帐号免费使用";
            }
            else
            {
                label6.Text = string.Format("提示：{0}级以下游戏帐号免费使用", GameClient.FreeTrialLevel);
            }
        }
        /// <summary>
        /// Fills in the area and password saved for the typed name, and always clears the
        /// remaining-time label, since it belonged to the previous name.
        /// </summary>
        private void textName_TextChanged(object sender, EventArgs e)
        {
            string platform = cmbPlatform.SelectedItem as string;
            GameAccountInfo temp = AccountManager.Inst().GetGameAccount(platform, textName.Text.Trim());
            if (temp != null)
            {
                // Saved area 0 on this platform is the test server, so item 0 of the list is
                // selected instead of showing "0区".
                if(string.Compare(platform, "游族", true) == 0 && temp.arreaIdex == 0)
                {   
                    //永测服--需要特殊处理
                    combArea.SelectedIndex = 0;
                }
                else
                {
                    combArea.Text = temp.arreaIdex + "区";
                }
                if (!string.IsNullOrEmpty(temp.password))
                {
                    textPassword.Text = temp.password;
                    chkRemmeberPswd.Checked = true;
                }
                else
                {
                    textPassword.Text = string.Empty;
                    chkRemmeberPswd.Checked = false;
                }
            }
            labelLeftTime.Text = "";
        }

        /// <summary>
        /// Starts Normal; set just before a request is sent and reset when its reply is handled.
        /// </summary>
        private LoginState m_LoginState = LoginState.Normal;
        /// <summary>
        /// 需要保存上一次的查询结果
        /// </summary>
        public VipBuffInfo CurrentVipInfo;
        /// <summary>
        /// VIP登录
        /// </summary>
        private void btnVIPLogin_Click(object sender, EventArgs e)
        {
            if (m_LoginState != LoginState.Normal || !SavePlatAccount(true))
            {
                return;
            }
            if (AppHelper.s_CodeLoginPlatList.Contains(m_platform))
            {   
                VipBuffInfo vip = GetVIPState(string.Format("{0}_{1}", m_platform,m_area), m_userid);
                if (vip != null && vip.RemainingTime.TotalSeconds <= 0)
                {
                    RechargeAskDlg dlg = new RechargeAskDlg();
                    dlg.LabelInfo = string.Format("你的帐号不是VIP或者已过期，需要重新购卡充值，请选择以下操作\r\n提示：{0}以下可以免费使用，请点击免费试用按钮", GameClient.FreeTrialLevel);
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        if (dlg.ResultOption == 1)
                        {   
                            MainForm.GoTaobaoSite();
                        }
                        else
                        {
                            btnRecharge_Click(this, new EventArgs());
                        }
                    }
                }
                else
                {
                    if (!m_TcpClient.IsConnected)
                    {
                        m_TcpClient.Connect();
                    }
                    if (m_TcpClient.IsConnected)
                    {
                        m_LoginState = LoginState.Login;
                        CurrentVipInfo = new VipBuffInfo();
                        // The server key "platform_area", e.g. "游族_3", is the same key used for
                        // lookups in m_VIPBuffList.
                        CurrentVipInfo.svrName = string.Format("{0}_{1}", m_platform, m_area);
                        CurrentVipInfo.loginName = m_userid;
                        m_TcpClient.SendLoginSettings(CurrentVipInfo.svrName, m_userid, false, "");
                    }
                    else
                    {
                        MessageBox.Show("连接辅助服务器失败！");
                    }
                }
            }
            else
            {
                CurrentVipInfo = new VipBuffInfo();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            if (m_LoginState != LoginState.Normal)
            {
                return;
            }
            
            if (!SavePlatAccount(false))
            {
                return;
            }
            CurrentVipInfo = GetVIPState(string.Format("{0}_{1}", m_platform, m_area), m_userid);
            if (CurrentVipInfo != null)
            {
                labelLeftTime.Text = CurrentVipInfo.GetRemainingText();
            }
            else
            {
                if (!m_TcpClient.IsConnected)
                {
                    m_TcpClient.Connect();
                }
                if (m_TcpClient.IsConnected)
                {
                    m_LoginState = LoginState.Query;
                    CurrentVipInfo = new VipBuffInfo();
                    CurrentVipInfo.svrName = string.Format("{0}_{1}", m_platform, m_area);
                    CurrentVipInfo.loginName = m_userid;
                    m_TcpClient.SendLoginSettings(CurrentVipInfo.svrName, m_userid, false, "");
                }
                else
                {
                    MessageBox.Show("连接辅助服务器失败！");
                }
            }
        }
        /// <summary>
        /// 充值
        /// </summary>
        private void btnRecharge_Click(object sender, EventArgs e)
        {
            if (m_LoginState != LoginState.Normal || !SavePlatAccount(false))
            {
                return;
            }
            RechargeDlg dlg = new RechargeDlg(false);
            dlg.AccountInfo = string.Format("{0}{1}区：{2}", m_platform, m_area, m_userid);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (!m_TcpClient.IsConnected)
                {
                    m_TcpClient.Connect();
                }
                if (m_TcpClient.IsConnected)
                {
                    m_LoginState = LoginState.Recharge;
                    m_TcpClient.SendCardLogin(string.Format("{0}_{1}", m_platform, m_area), m_userid, string.Empty, dlg.Card);
                }
                else
                {
                    MessageBox.Show("连接辅助服务器失败！");
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first entry matching both keys, or null when none does.
        /// </summary>
        private VipBuffInfo GetVIPState(string svrName, string loginName)
        {
            VipBuffInfo state = null;
            foreach (VipBuffInfo tempState in m_VIPBuffList)
            {
                if (tempState.svrName == svrName && tempState.loginName == loginName)
                {
                    state = tempState;
                    break;
                }
            }
            return state;
        }
    }
}
