/*
 * The program's own jobs (shared/JOBS.md 1-13) as its users run them, against the stand-ins
 * (ProgramHarness): start and close, the login page's hand-off, the membership dialog, an error
 * reply, the Flash page, the new-player guide with the create-role dialog, auto-levelling with its
 * overlay, finished tasks claimed, reconnect, the menus and the verification code.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace KingAssist.Tests
{
    public class CoreJobTests
    {
        static string SettingXml()
        {
            return Regex.Replace(File.ReadAllText(Path.Combine(Application.StartupPath, "Setting.xml")), @"\s", "");
        }

        static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true)[0];
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // A user's click: queued on the UI thread, so a dialog it opens does not hold the test.
        static void Click(ProgramHarness h, Control root, string name)
        {
            h.Form.BeginInvoke(new MethodInvoker(() => Find<Button>(root, name).PerformClick()));
        }

        static ToolStripItem MenuItem(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                ToolStripItem found = item.Name == name ? item : menu != null ? MenuItem(menu.DropDownItems, name) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static void Menu(ProgramHarness h, string name)
        {
            h.Form.BeginInvoke(new MethodInvoker(() => MenuItem(h.Form.MainMenuStrip.Items, name).PerformClick()));
        }

        static T OpenDialog<T>(ProgramHarness h) where T : Form
        {
            T dlg = null;
            Assert.True(h.WaitUntil(() => (dlg = h.Ui(() => { foreach (Form f in Application.OpenForms) if (f is T && f.Visible) return (T)f; return null; })) != null), typeof(T).Name);
            return dlg;
        }

        static bool Shown(ProgramHarness h, string text)
        {
            lock (h.Dialogs) return h.Dialogs.Exists(d => d.Contains(text));
        }

        // Job 1: the window comes back where it was saved, and closing saves it and the account's settings.
        [Fact]
        public void StartRestoresTheWindowAndClosingSavesItAndTheSettingsAndEnds()
        {
            AccountManager.Inst().SaveFrameRect(60, 50, 700, 520);
            try
            {
                using (ProgramHarness h = new ProgramHarness())
                {
                    Assert.Equal(new Rectangle(60, 50, 700, 520), h.Ui(() => h.Form.Bounds));
                    Assert.True(h.WaitForRequest("BossWar.openInfo"));
                    h.Ui(() => h.Form.Bounds = new Rectangle(70, 40, 760, 560));
                    Assert.True(h.Close(), "the program ends");
                    Assert.True(h.Client.IsExited);
                    Assert.Contains("<FrameNode><left>70</left><top>40</top><Width>760</Width><Height>560</Height></FrameNode>", SettingXml());
                    Assert.Contains("<VersionNum>", File.ReadAllText(h.SettingFile));
                    Assert.Contains("[assist] 99", h.AssistLog);
                }
            }
            finally
            {
                AccountManager.Inst().frameRect = new FrameRect();   // the next tests open at the usual size
            }
        }

        // Job 2: started without a launch address, the game starts from the login page's hand-off.
        [Fact]
        public void WithoutALaunchAddressTheLoginPagesHandOffStartsTheGame()
        {
            using (ProgramHarness h = new ProgramHarness(null, false))
            {
                Assert.True(h.WaitUntil(() => Shown(h, "LoginForm")), "the login dialog first");
                Assert.Empty(h.Requests);
                // MainLoginPage, once the browser reaches the game's app address
                h.Ui(() => { Field<GameClient>(h.Form, "m_User").NETConnect.QQWebLoginGame("uin=o10001", h.LaunchAddress); return 0; });
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");
                Assert.Equal("GET /game?logincode=" + h.LoginName, h.Requests[0]);
                Assert.True(h.WaitForRequest("Login.loginFinish"));
            }
        }

        // Job 3: the membership dialog against the refusing assistant server, and the remembered account.
        [Fact]
        public void LoginDialogAsksTheRefusingAssistantAndRemembersTheAccount()
        {
            Func<Form, bool> answer = f =>
            {
                RechargeDlg card = f as RechargeDlg;
                if (card != null)
                {
                    Find<TextBox>(card, "textCard").Text = "CARD-1";
                    Find<Button>(card, "btnOK").PerformClick();
                }
                return f is LoginForm || card != null;
            };
            using (ProgramHarness h = new ProgramHarness(null, false, answer))
            {
                LoginForm dlg = OpenDialog<LoginForm>(h);
                h.Ui(() =>
                {
                    Find<TextBox>(dlg, "textName").Text = "acc1";
                    Find<TextBox>(dlg, "textPassword").Text = "pw1";
                    Find<ComboBox>(dlg, "combArea").SelectedIndex = 0;
                    return Find<CheckBox>(dlg, "chkRemmeberPswd").Checked = true;
                });
                Click(h, dlg, "btnVIPLogin");
                Assert.True(h.WaitUntil(() => Shown(h, "RechargeAskDlg")), "recharge prompt");
                Assert.Contains("[assist] 08 本机测试_1)acc1))", h.AssistLog);
                Click(h, dlg, "btnQuery");
                Assert.True(h.WaitUntil(() => h.Ui(() => Find<Label>(dlg, "labelLeftTime").Text) == "0天"), "remaining time");
                Click(h, dlg, "btnRecharge");
                Assert.True(h.WaitUntil(() => Shown(h, "充值失败：充值卡无效")), "error text");
                Assert.Contains("[assist] 07 CARD-1)本机测试_1)acc1)", h.AssistLog);

                Click(h, dlg, "button1");
                Assert.True(h.WaitUntil(() => dlg.IsDisposed), "free use closes the dialog");
                Assert.Contains("<Plat_本机测试><acc1><loginName>acc1</loginName><password>pw1</password><arreaIdex>1</arreaIdex></acc1></Plat_本机测试>", SettingXml());
                Menu(h, "menuLogin");
                LoginForm again = OpenDialog<LoginForm>(h);
                Assert.Equal("pw1", h.Ui(() => Find<TextBox>(again, "textPassword").Text));
                // an e-mail address as the login name is remembered too
                h.Ui(() => Find<TextBox>(again, "textName").Text = "1st@mail.com");
                Click(h, again, "button1");
                Assert.True(h.WaitUntil(() => again.IsDisposed), "closed");
                Assert.Contains("<loginName>1st@mail.com</loginName>", SettingXml());
            }
        }

        // Job 4: a reply with "style":"ERROR" reaches no handler: the bag stays empty, the rest logs in.
        [Fact]
        public void AnErrorReplyReachesNoHandler()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("> Bag.getBagInfo", "> Bag.getBagInfoOff")))
            {
                Assert.True(h.WaitForRequest("BossWar.openInfo"));
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("游戏服务返回错误")), h.LogBox);
                Assert.Equal(3, h.Player.DataManager.Heroes.Count);
                Assert.Empty(h.Player.BagItems);
            }
        }

        // Job 6: the Flash page's proxy and movie, the movie's requestParams answered; closed and reopened.
        [Fact]
        public void FlashPageAnswersTheMovieAndTheAssistButtonClosesAndReopensIt()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)));
                Control page = Field<Control>(h.Form, "m_FlashPage");
                TabControl tabs = Field<TabControl>(h.Form, "m_MainTab");
                // the Flash tab as the user looks at it
                Func<AxShockwaveFlashObjects.AxShockwaveFlash> movie = () => h.Ui(() =>
                {
                    tabs.SelectedIndex = 1;
                    return page.Controls.Count > 0 ? page.Controls[0] as AxShockwaveFlashObjects.AxShockwaveFlash : null;
                });
                Action flashButton = () => h.Ui(() =>
                {
                    tabs.SelectedIndex = 2;
                    Find<Button>(h.Form.m_AssistPage, "m_btnOpenCloseFlash").PerformClick();
                    return 0;
                });
                Func<string> answer = () => h.Ui(() => Field<string>(movie(), "m_ReturnValue"));
                Assert.Equal("http://127.0.0.1:" + h.Server.Port + "/res/Main.swf", h.Ui(() => movie().Movie));
                Assert.True(h.WaitUntil(() => answer() != null), "requestParams answered");
                Assert.Contains("<property id=\"loginCode\"><string>" + h.LoginName + "</string></property>", answer());
                Assert.Contains("<property id=\"serverTitle\"><string>一区 桃园</string></property>", answer());
                int port = int.Parse(Regex.Match(h.Ui(() => movie().FlashVars), @"&proxyPort=(\d+)$").Groups[1].Value);
                new TcpClient("127.0.0.1", port).Close();

                flashButton();
                Assert.Null(movie());
                Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
                flashButton();
                Assert.True(h.WaitUntil(() => movie() != null && answer() != null), "reopened");
                port = int.Parse(Regex.Match(h.Ui(() => movie().FlashVars), @"&proxyPort=(\d+)$").Groups[1].Value);
                new TcpClient("127.0.0.1", port).Close();
            }
        }

        static readonly string[] NewPlayer = { "\"guide\":\"-1\",\"step\":\"0\"", "\"guide\":\"0\",\"step\":\"FIRST_LOGIN\"" };

        // Job 7: a new player walks the guide; the create-role dialog checks the name, gives a random one
        // and saves "always random".
        [Fact]
        public void NewPlayerWalksTheGuideAndCreatesARole()
        {
            try
            {
                using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario(NewPlayer), true, f => f is CreateRoleForm))
                {
                    CreateRoleForm dlg = OpenDialog<CreateRoleForm>(h);
                    h.Ui(() => { Find<Button>(dlg, "button1").PerformClick(); return 0; });
                    Assert.True(Shown(h, "请输入角色名称"), "empty name");
                    h.Ui(() => { Find<TextBox>(dlg, "m_edtRoleName").Text = "张飞"; Find<Button>(dlg, "button1").PerformClick(); return 0; });
                    Assert.True(Shown(h, "您输入的名字已经被他人使用"), "taken name");
                    h.Ui(() => { Find<Button>(dlg, "btnRandomName").PerformClick(); return Find<CheckBox>(dlg, "chkAlwaysRandom").Checked = true; });
                    string name = h.Ui(() => Find<TextBox>(dlg, "m_edtRoleName").Text);
                    Assert.NotEqual("张飞", name);
                    Assert.Contains("<AutoUpGrade><Notify>1</Notify></AutoUpGrade>", SettingXml());
                    h.Ui(() => { Find<Button>(dlg, "button1").PerformClick(); return 0; });
                    Assert.True(dlg.IsDisposed || !h.Ui(() => dlg.Visible), "role created");
                    Assert.Contains("Properties.createNickname {\"nickname\":\"" + name + "\"}", h.Requests);

                    Assert.True(h.WaitForRequest("Properties.updateGuideSequence {\"guideType\":\"MAIN\",\"seq\":\"-1\"}"), "guide finished");
                    foreach (string step in new[] { "Hero.getFeastInfo", "Hero.feastHero", "World.goOutOfCity", "Campaign.fightNext" })
                    {
                        Assert.True(h.Sent(step).Length > 0, step);
                    }
                }
            }
            finally
            {
                AccountManager.Inst().SetAutoUpGradeNotify(0);
            }
        }

        // 曹仁 (idx 3) below the player's level; 初级经验书 raises him to it
        static readonly string Level25 = ProgramHarness.Scenario("{\"p\":\"LEVEL\",\"v\":\"45\"}", "{\"p\":\"LEVEL\",\"v\":\"25\"}",
            "\"nm\":\"曹仁\",\"lv\":43,", "\"nm\":\"曹仁\",\"lv\":24,", "\"nm\":\"曹仁\",\"lv\":44,", "\"nm\":\"曹仁\",\"lv\":25,");

        // Job 8: below level 30 auto-levelling opens the city stages, explores the next area and gives
        // the main hero below the player's level 初级经验书, with its overlay: pause and start, hide, never again.
        [Fact]
        public void AutoLevellingBelowThirtyPausesStartsHidesAndIsSwitchedOff()
        {
            string settings;
            using (ProgramHarness h = new ProgramHarness(Level25))
            {
                AssistPage panel = h.Form.m_AssistPage;
                Assert.True(h.WaitUntil(() => h.Ui(() => Find<GroupBox>(panel, "grpAutoUpgrade").Visible && Find<Button>(panel, "btnAutoUpgrade").Text == "暂停升级")), "overlay");
                Assert.True(h.WaitUntil(() => h.Sent("Task.getTaskTraceInfo").Length == 2), "levelling started");
                Click(h, panel, "btnAutoUpgrade");
                Assert.True(h.WaitUntil(() => h.Ui(() => Find<Label>(panel, "labelUpgradeStatus").Text) == "自动升级已暂停"), "paused: " + h.LogBox);
                Assert.Contains("自动升级已暂停", h.LogBox);
                Click(h, panel, "btnAutoUpgrade");
                Assert.True(h.WaitUntil(() => h.Ui(() => Find<Label>(panel, "labelUpgradeStatus").Text == "正在升级..." && Find<Button>(panel, "btnAutoUpgrade").Text == "暂停升级")), "started again");
                Assert.True(h.WaitForRequest("World.exploreWorldArea", 180000), h.LogBox);
                Assert.Contains(h.Sent("Campaign.getAttFormation"), r => r.Contains("OPEN_CITY"));
                Assert.Contains(h.Sent("World.doAttackCity"), r => r.Contains("\"cityId\":6"));
                Assert.Contains(h.Sent("Bag.useItem"), r => r.Contains("\"index\":3"));
                Assert.Equal(25, h.Player.DataManager.FindById(3).lv);
                string log = h.LogBox;
                Assert.DoesNotContain("was not present", log);
                Assert.DoesNotContain("outside the bounds", log);
                Assert.DoesNotContain("Object reference", log);
                Click(h, panel, "btnHideAutoUpgrade");
                Assert.True(h.WaitUntil(() => !h.Ui(() => Find<GroupBox>(panel, "grpAutoUpgrade").Visible)), "hidden");
                h.Ui(() => Find<CheckBox>(panel, "chkNeverUpgrade").Checked = true);
                Assert.True(h.Close());
                settings = File.ReadAllText(h.SettingFile);
                Assert.Contains("<DisableUpgrade>1</DisableUpgrade>", settings);
            }
            // never again: with that setting the next login below 30 levels nothing
            using (ProgramHarness h = new ProgramHarness(Level25, settingXml: settings))
            {
                Assert.True(h.WaitForRequest("BossWar.openInfo"));
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)));
                Assert.Equal(1, h.Sent("Task.getTaskTraceInfo").Length);
                Assert.False(h.Ui(() => Find<GroupBox>(h.Form.m_AssistPage, "grpAutoUpgrade").Visible));
            }
        }

        const string FinishedTask = "push SCUpdateTaskTrace {\"tasks\":[{\"id\":1001,\"status\":\"ACC\",\"goal\":{}},{\"id\":2001,\"status\":\"FIN\",\"goal\":{}}]}";

        // Job 9: a task trace push reporting a finished task gets it claimed, and only that one.
        [Fact]
        public void AFinishedTaskIsClaimed()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("push SCProp", FinishedTask + "\npush SCProp")))
            {
                Assert.True(h.WaitForRequest("Task.finishTask {\"taskId\":2001}"));
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("主线任务：攻占陈留完成，自动领取奖励")), h.LogBox);
                Assert.Equal(1, h.Sent("Task.finishTask").Length);
            }
        }

        // Job 10 (and the reconnect delay of job 11): a dropped push connection logs in again after the delay.
        [Fact]
        public void ADroppedPushConnectionLogsInAgainAfterTheSavedDelay()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Assert.True(h.WaitForRequest("BossWar.openInfo"));
                SetReconnectDelay(h);
                Assert.Contains("<ReconnectSeconds>1</ReconnectSeconds>", SettingXml());
                DateTime dropped = DateTime.Now;
                h.Server.DropPushConnections();
                Assert.True(h.WaitUntil(() => h.Sent("Login.login").Length == 2), "logged in again");
                Assert.True(DateTime.Now - dropped >= TimeSpan.FromSeconds(1), "after the delay");
                Assert.True(h.WaitUntil(() => h.Sent("push-in {\"session\":\"S1\"}").Length == 2), "push connection bound again");
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("重新连接成功")), h.LogBox);
            }
        }

        // A second login refused: three attempts, one reconnect delay apart, then it gives up.
        [Fact]
        public void ReconnectGivesUpAfterThreeRefusedLogins()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("\"miniClientUrl\":\"\"}", "\"miniClientUrl\":\"\"}\n{\"style\":\"ERROR\"}")))
            {
                Assert.True(h.WaitForRequest("BossWar.openInfo"));
                SetReconnectDelay(h);
                h.Server.DropPushConnections();
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("重新连接失败")), h.LogBox);
                Assert.Equal(4, h.Sent("Login.login").Length);
                Assert.Contains("第3次重新连接开始", h.LogBox);
            }
        }

        // The menu's reconnect delay: typed into 断线重连等待秒数 and saved with Enter.
        static void SetReconnectDelay(ProgramHarness h)
        {
            h.Ui(() =>
            {
                ToolStripTextBox delay = (ToolStripTextBox)MenuItem(h.Form.MainMenuStrip.Items, "txtReconnectSeconds");
                delay.Text = "1";
                typeof(ToolStripTextBox).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(delay, new object[] { new KeyEventArgs(Keys.Return) });
                return 0;
            });
        }

        // Jobs 11 and 5: at the trial level the refused account gets the prompt; its card, and the corps
        // card from the menu, reach the refusing assistant, whose answer shows; the panel stays closed.
        [Fact]
        public void RefusedRechargesShowTheAnswerAndLeaveThePanelClosed()
        {
            Func<Form, bool> answer = f =>
            {
                if (f is RechargeAskDlg)
                {
                    Find<Button>(f, "btnRecharge").PerformClick();
                    return true;
                }
                if (f is RechargeDlg)
                {
                    Find<TextBox>(f, "textCard").Text = "CARD-2";
                    Find<Button>(f, "btnOK").PerformClick();
                    return true;
                }
                return false;
            };
            string scenario = ProgramHarness.Scenario("{\"p\":\"LEVEL\",\"v\":\"45\"}", "{\"p\":\"LEVEL\",\"v\":\"70\"}",
                "{\"corpsId\":1,\"corpsName\":\"桃园\",\"level\":1}", "{\"corps\":{\"corpsId\":\"1\",\"corpsName\":\"桃园\"}}");
            using (ProgramHarness h = new ProgramHarness(scenario, true, answer))
            {
                Assert.True(h.WaitUntil(() => h.AssistLog.Contains("[assist] 07 CARD-2)本机测试_1)" + h.LoginName + ")刘玄德")), h.AssistLog);
                Assert.Contains("[assist] 95 kingstub.local|stub_player)70", h.AssistLog);
                Assert.True(h.WaitUntil(() => Shown(h, "充值失败：充值卡无效")), "answer shown");
                Menu(h, "menuRechargeCorp");
                Assert.True(h.WaitUntil(() => h.AssistLog.Contains("[assist] 13 CARD-2)本机测试_1)1)桃园")), h.AssistLog);
                Assert.True(h.WaitUntil(() => h.Dialogs.FindAll(d => d.Contains("充值失败：充值卡无效")).Count == 2), "answer shown");
                Assert.False(h.Ui(() => h.Form.m_AssistPage.Enabled));
            }
        }

        // Job 11: cloud settings uploaded, then downloaded, give the same settings back.
        [Fact]
        public void CloudSettingsUploadedThenDownloadedComeBack()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)));
                h.Ui(() => { h.Client.SaveCurrentSetting(); return 0; });   // as 军府设置's 保存模板 does
                CheckBox autoStart = Find<CheckBox>(h.Form.m_AssistPage, "chkAutoStartUpgradeManor");
                Menu(h, "menuCloudUpload");
                ListBox status = Find<ListBox>(OpenDialog<CloudSettingForm>(h), "lstStatus");
                Func<string> last = () => h.Ui(() => status.Items.Count == 0 ? "" : (string)status.Items[status.Items.Count - 1]);
                Assert.True(h.WaitUntil(() => last().EndsWith("当前配置已成功上传到云服务器")), last());
                h.Ui(() => autoStart.Checked = false);
                Menu(h, "menuCloudDownload");
                Assert.True(h.WaitUntil(() => last().EndsWith("成功同步云服务器配置文件到本地")), last());
                Assert.True(h.WaitUntil(() => h.Ui(() => autoStart.Checked)), "setting back");
            }
        }

        // Job 12: the launch page asks for a verification code; ValidateForm shows its picture, its answer is sent.
        [Fact]
        public void TheVerificationCodeAskedIsAnsweredFromValidateForm()
        {
            Form dialog = null;
            Func<Form, bool> answer = f =>
            {
                if (f is ValidateForm)
                {
                    dialog = f;
                }
                return f is ValidateForm;
            };
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario() + "\nvalidatecode 4711\n", true, answer))
            {
                // the code's picture, not the broken-image mark
                Assert.True(h.WaitUntil(() => dialog != null && h.Ui(() => Find<PictureBox>(dialog, "picCode").Image?.Width == 100)), "code picture");
                h.Ui(() =>
                {
                    Find<TextBox>(dialog, "textAnswer").Text = "4711";
                    Find<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });
                Assert.True(h.WaitForRequest("GET /game?logincode=" + h.LoginName + "&validatecode=4711"));
                Assert.Contains("GET /validatecode", h.Requests);
                Assert.True(h.WaitForRequest("Login.loginFinish"));
            }
        }
    }
}
