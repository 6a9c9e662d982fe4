/*
 * The assist panel's own jobs (AssistPage) as a user runs them against the stand-ins
 * (ProgramHarness): the log box (lines as they come, 保存信息 into a file through the save
 * dialog, 清除信息), 显示资源变化日志 on and off, the formation editor opened by 布阵 (add, delete,
 * auto-arrange, drag, chief, recall, save, save as, and every page's formation lists refreshed on
 * closing), and the 05:00 daily run switching on each page's checked tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using KingAssist.Game;
using Xunit;

namespace KingAssist.Tests
{
    public class AssistPanelJobTests
    {
        static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                {
                    yield return d;
                }
            }
        }

        static ToolStripItemCollection LogMenu(ProgramHarness h)
        {
            return PageDailyAffairJobTests.Find<RichTextBox>(h, "m_rchMessage").ContextMenuStrip.Items;
        }

        [Fact]
        public void LogBoxShowsTheLinesSavesThemToAFileAndClears()
        {
            string file = Path.Combine(Path.GetTempPath(), "king_log_" + Guid.NewGuid().ToString("N") + ".txt");
            using (ProgramHarness h = PageDailyAffairJobTests.Start())
            {
                Assert.True(h.WaitForLog("银两 + 1000, 粮草 + 1000"), h.LogBox);

                // 保存信息: the file name typed into the save dialog, then its save button
                h.Answer = f =>
                {
                    ComboBox name = All(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name == null || f.AcceptButton == null)
                    {
                        return false;
                    }
                    name.Text = file;
                    f.AcceptButton.PerformClick();
                    return true;
                };
                h.Form.BeginInvoke(new MethodInvoker(() => LogMenu(h)[0].PerformClick()));
                Assert.True(h.WaitUntil(() => File.Exists(file) && File.ReadAllText(file).Contains("银两 + 1000, 粮草 + 1000")), "log saved");
                Assert.Contains("\r\n", File.ReadAllText(file));

                h.Ui(() => { LogMenu(h)[1].PerformClick(); return 0; });
                Assert.True(h.WaitUntil(() => !h.LogBox.Contains("银两 + 1000")), "log cleared");
            }
            File.Delete(file);
        }

        [Fact]
        public void ResourceChangesAreLoggedOnlyWhileTheSwitchIsOn()
        {
            using (ProgramHarness h = PageDailyAffairJobTests.Start())
            {
                // on by default: the login's property push is logged
                Assert.True(h.WaitForLog("银两 + 1000, 粮草 + 1000"), h.LogBox);
                PageDailyAffairJobTests.Check(h, "chkLogResChange", false);
                // off: the mail's gold and 烈酒 arrive unlogged
                PageDailyAffairJobTests.Check(h, "chkAutoCollectEmail", true);
                Assert.True(h.WaitUntil(() => h.Player.Resource.GOLD == 600 && h.Player.GetItemCount("烈酒") == 33), "mail taken");
                Assert.True(h.WaitForLog("成功收取邮件"));
                Assert.Single(h.LogBox.Split('\n').Where(l => l.Contains(" + ")));
            }
        }

        static FormationPanel Panel(Form f)
        {
            return (FormationPanel)f.Controls.Find("battleZhenUI1", true)[0];
        }

        static List<HexCell> Cells(Form f)
        {
            return (List<HexCell>)typeof(FormationPanel).GetField("m_posList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panel(f));
        }

        static void Mouse(Form f, string handler, HexCell at)
        {
            typeof(FormationPanel).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Panel(f), new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.CenterPoint.X, at.CenterPoint.Y, 0) });
        }

        // A click on a cell with a hero opens the cell's menu; item 0 设为主将, item 1 召回.
        static void CellMenu(Form f, HexCell at, int item)
        {
            Mouse(f, "OnMouseDown", at);
            Mouse(f, "OnMouseUp", at);
            ContextMenuStrip menu = (ContextMenuStrip)typeof(FormationPanel).GetField("m_menuStrip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panel(f));
            menu.Items[item].PerformClick();
            menu.Close();
        }

        static void Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
        }

        [Fact]
        public void FormationEditorEditsTheFormationsAndEveryPageListsThem()
        {
            using (ProgramHarness h = PageDailyAffairJobTests.Start())
            {
                List<string> questions = new List<string>();
                h.Answer = f =>
                {
                    if (f is FormationForm)
                    {
                        return true;
                    }
                    questions.Add(f.Text);
                    f.DialogResult = DialogResult.Yes;
                    return true;
                };
                h.Form.BeginInvoke(new MethodInvoker(() => PageDailyAffairJobTests.Find<Button>(h, "btnBuzhen").PerformClick()));
                Assert.True(h.WaitUntil(() => h.Ui(() => Application.OpenForms.OfType<FormationForm>().Any())), "布阵 opened");
                Form editor = h.Ui(() => (Form)Application.OpenForms.OfType<FormationForm>().First());
                ListBox heroes = h.Ui(() => (ListBox)editor.Controls.Find("listHeros", true)[0]);
                ListBox formations = h.Ui(() => (ListBox)editor.Controls.Find("listZheng", true)[0]);
                TextBox name = h.Ui(() => (TextBox)editor.Controls.Find("txtSaveName", true)[0]);
                FormationPanel panel = h.Ui(() => Panel(editor));

                // 自动添加: all three heroes placed; drag one to a free cell, make it chief, recall another
                h.Ui(() => { Click(editor, "btnAutoArrangeHero"); return 0; });
                Assert.Equal(0, h.Ui(() => heroes.Items.Count));
                HexCell from = h.Ui(() => Cells(editor).First(c => c.heroVo != null));
                HexCell to = h.Ui(() => Cells(editor).First(c => c.heroVo == null && !c.IsDisable));
                HeroInfo dragged = from.heroVo;
                h.Ui(() =>
                {
                    Mouse(editor, "OnMouseDown", from);
                    Mouse(editor, "OnMouseMove", to);
                    Mouse(editor, "OnMouseUp", to);
                    return 0;
                });
                Assert.Same(dragged, to.heroVo);
                Assert.Null(from.heroVo);
                h.Ui(() => { CellMenu(editor, to, 0); return 0; });
                Assert.Equal(dragged.idx, panel.ChiefHeroIndex);
                HexCell recalled = h.Ui(() => Cells(editor).First(c => c.heroVo != null && c != to));
                HeroInfo back = recalled.heroVo;
                h.Ui(() => { CellMenu(editor, recalled, 1); return 0; });
                Assert.Null(recalled.heroVo);
                Assert.Equal(new object[] { back }, h.Ui(() => heroes.Items.Cast<object>().ToArray()));

                // 保存阵型 under the offered name, then 另存为 renames it
                Assert.Equal("阵容1", h.Ui(() => name.Text));
                h.Ui(() => { Click(editor, "btnSave"); return 0; });
                h.Ui(() => { name.Text = "攻城"; Click(editor, "btnSaveAs"); return 0; });
                Assert.Equal(new[] { "攻城" }, h.Player.Formations.ZhengxingListDict.Keys.ToArray());
                Formation saved = h.Player.Formations.GetFormation("攻城");
                Assert.Equal(dragged.idx, saved.chief);
                Assert.Contains(saved.PosVoList, s => s.index == dragged.idx && s.x == to.x && s.y == to.y);
                Assert.Equal(2, saved.PosVoList.Count);

                // 添加阵型 and save it, then 删除阵型 removes it again
                h.Ui(() => { Click(editor, "btnAddNewZhen"); Click(editor, "btnAutoArrangeHero"); Click(editor, "btnSave"); return 0; });
                Assert.Equal(new[] { "攻城", "阵容1" }, h.Ui(() => formations.Items.Cast<object>().Select(o => o.ToString()).ToArray()));
                Assert.Equal(3, h.Player.Formations.GetFormation("阵容1").PosVoList.Count);
                h.Ui(() => { Click(editor, "btnDeleteZhen"); return 0; });
                Assert.Equal(new[] { "攻城" }, h.Player.Formations.ZhengxingListDict.Keys.ToArray());

                h.Ui(() => { Click(editor, "btnClose"); return 0; });
                Assert.True(h.WaitUntil(() => h.Ui(() => !Application.OpenForms.OfType<FormationForm>().Any())), "closed");
                Assert.Empty(questions);
                string[] pages = new string[0];
                Assert.True(h.WaitUntil(() => (pages = h.Ui(() => h.Form.m_AssistPage.MainTab.TabPages.Cast<TabPage>()
                    .Where(t => All(t).OfType<ComboBox>().Any(c => c.Items.Cast<object>().Any(i => i.ToString() == "攻城")))
                    .Select(t => t.Text).ToArray())).Length == 6), string.Join(",", pages));
                Assert.Equal(new[] { "每日事务I", "每日事务II", "势力城战", "个人城战", "周游天下", "镖行四海" }, pages);
            }
        }

        [Fact]
        public void DailyRunSwitchesOnEachPagesCheckedTasks()
        {
            using (ProgramHarness h = PageDailyAffairJobTests.Start())
            {
                PageDailyAffairJobTests.Check(h, "chkAutoCollectEmail", true);
                Assert.True(h.WaitForRequest("Email.getAttachment"), "mail taken");
                PageDailyAffairJobTests.Check(h, "chkAllAffair", true);
                int mail = h.Requests.Count(r => r.StartsWith("Email.openInBox"));
                int feast = h.Requests.Count(r => r.StartsWith("Hero.getFeastInfo"));

                // the daily timer's callback, as at 05:00 Beijing time
                h.Form.m_AssistPage.DailyCheckTimerCallback(null);
                Assert.True(h.WaitForLog("开启每日事务"), h.LogBox);
                Assert.True(h.WaitUntil(() => h.Requests.Count(r => r.StartsWith("Email.openInBox")) > mail), "每日事务I: mail");
                Assert.True(h.WaitUntil(() => h.Requests.Count(r => r.StartsWith("Hero.getFeastInfo")) > feast), "洛阳事务: free feasts");
                Assert.True(h.WaitUntil(() => h.Ui(() => PageDailyAffairJobTests.Find<Button>(h, "btnDoAffair").Text) == "暂停处理"), "每日事务II started");
            }
        }
    }
}
