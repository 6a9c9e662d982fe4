/*
 * 军府设置 (job 40) and 周游天下 (job 41) through the program as it joins itself (ProgramHarness):
 * the offices and their positions from the decree reply, a hero assigned with the duplicate check
 * that blocks applying, apply, save as, switching templates and saving one, retire all and the
 * harvest template; the travel board played by itself with the chosen formation, a lost fight
 * escaped and no play left.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace KingAssist.Tests
{
    public class DecreeTravelJobTests
    {
        // Four offices: 屯田令 (内政; 徐晃 in 1, 2 free), 司金中郎将 (内政; 2 locked), 骑都尉 (军事),
        // 虎贲中郎将 (军事; 许褚).
        const string Decrees = "> Manor.decreeInfo\n" +
            "{\"decHeros\":[{\"decId\":1,\"heros\":[{\"pos\":1,\"open\":true,\"heroIdx\":1},{\"pos\":2,\"open\":true,\"heroIdx\":0}]}," +
            "{\"decId\":2,\"heros\":[{\"pos\":1,\"open\":true,\"heroIdx\":0},{\"pos\":2,\"open\":false,\"heroIdx\":0}]}," +
            "{\"decId\":5,\"heros\":[{\"pos\":1,\"open\":true,\"heroIdx\":0}]},{\"decId\":7,\"heros\":[{\"pos\":1,\"open\":true,\"heroIdx\":2}]}]}\n";

        static string[] Rows(ProgramHarness h, Control page)
        {
            return h.Ui(() => PageJobs.Get<ListView>(page, "lsvDecreeHeroPos").Items.Cast<ListViewItem>()
                .Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text).ToArray());
        }

        [Fact]
        public void DecreeOfficesTakeHeroesWithTheDuplicateCheckAndTemplatesApplySaveSwitchRetireAndSwap()
        {
            string scenario = Regex.Replace(ProgramHarness.Scenario(), @"> Manor\.decreeInfo\n(\{.*\n)+", Decrees);
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                Control page = PageJobs.Tab(h, "军府设置");
                ComboBox templates = PageJobs.Get<ComboBox>(page, "combSettingList");
                ComboBox hero = PageJobs.Get<ComboBox>(page, "combDecreeHero");
                Func<string> duplicate = () => h.Ui(() => PageJobs.Get<Label>(page, "labelDuplicateInfo").Text.Trim());
                Action<int, int> choose = (row, heroIndex) => h.Ui(() =>
                {
                    PageJobs.Get<ListView>(page, "lsvDecreeHeroPos").Items[row].Selected = true;
                    hero.SelectedIndex = heroIndex;
                    return 0;
                });

                Assert.Equal(new[] { "屯田令", "司金中郎将", "司盐校尉", "典农中郎将", "骑都尉", "射声校尉", "虎贲中郎将", "长水校尉" },
                    h.Ui(() => PageJobs.Get<ListBox>(page, "lstAllDecreeConfigs").Items.Cast<object>().Select(o => o.ToString()).ToArray()));
                Assert.Equal("屯田令: 徐晃\n虎贲中郎将: 许褚", h.Ui(() => PageJobs.Get<Label>(page, "labelCurDecreeInfo").Text).Replace("\r", "").Trim());
                Assert.Equal(new[] { "当前游戏设置", "收获设置", "打仗设置" }, h.Ui(() => templates.Items.Cast<object>().Select(o => o.ToString()).ToArray()));
                Assert.Equal(new[] { "1 徐晃", "2 " }, Rows(h, page));

                // 徐晃 twice among the 内政 offices blocks applying; 许褚 (otherwise only 军事) does not.
                choose(1, h.Ui(() => hero.Items.IndexOf(h.Player.DataManager.FindById(1))));
                Assert.Equal("英雄<徐晃>出现重复：屯田令位置1;  屯田令位置2;", duplicate());
                h.Ui(() => { PageJobs.Get<Button>(page, "btnApplySetting").PerformClick(); return 0; });
                Assert.Contains(h.Dialogs, d => d.Contains("英雄<徐晃>出现重复"));
                choose(1, h.Ui(() => hero.Items.IndexOf(h.Player.DataManager.FindById(2))));
                Assert.Equal("", duplicate());
                h.Ui(() => { PageJobs.Get<Button>(page, "btnApplySetting").PerformClick(); return 0; });
                Assert.True(h.WaitForRequest("Manor.appointHero"), "apply");
                Assert.Equal(new[] { "Manor.appointHero {\"heroIdx\":2,\"decId\":1,\"pos\":2}" }, h.Requests.Where(r => r.StartsWith("Manor.appointHero")));

                // Save as a template: both template lists and the account's settings file hold it.
                h.Ui(() =>
                {
                    PageJobs.Get<TextBox>(page, "txtSettingName").Text = "种田";
                    PageJobs.Get<Button>(page, "btnSaveAsSetting").PerformClick();
                    return 0;
                });
                Assert.Equal("种田", h.Ui(() => templates.Items[3].ToString()));
                string file = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "king"), "*" + h.LoginName + "*.xml")[0];
                Assert.Matches("<decreeItem name=\"种田\">\\s*<heroItem dcreId=\"1\">1,1\\|2,2</heroItem>", File.ReadAllText(file));

                // Switching shows the template's heroes; 收获设置 put the first heroes of the list in.
                h.Ui(() => { templates.SelectedIndex = 1; return 0; });
                Assert.Equal(new[] { "1 许褚", "2 徐晃" }, Rows(h, page));
                choose(0, 0);
                h.Ui(() => { PageJobs.Get<Button>(page, "btnSaveSetting").PerformClick(); return 0; });
                Assert.Matches("<decreeItem name=\"收获设置\">\\s*<heroItem dcreId=\"1\">1,0\\|2,1</heroItem>", File.ReadAllText(file));

                h.Ui(() => { PageJobs.Get<Button>(page, "btnRetireAll").PerformClick(); return 0; });
                Assert.True(h.WaitUntil(() => h.Sent("Manor.retire").Length == 2), "retire all");
                Assert.Contains("Manor.retire {\"decId\":1,\"pos\":1}", h.Requests);
                Assert.Contains("Manor.retire {\"decId\":7,\"pos\":1}", h.Requests);

                // The harvest template chosen is put in before a harvest and the game's setting after it.
                h.Ui(() => { PageJobs.Get<ComboBox>(page, "combHarvestSetting").SelectedIndex = 3; return 0; });
                h.Form.m_AssistPage.JufuPage.UpdateHavestDecreeSetting();
                h.Form.m_AssistPage.JufuPage.RestoreDecreeSetting();
                Assert.Contains("收获前替换军府设置：种田", h.LogBox);
                Assert.Contains("收获后恢复军府设置", h.LogBox);
                Assert.Equal(2, h.Sent("Manor.appointHero").Length);
            }
        }

        [Fact]
        public void TravelPlaysTheBoardWithTheChosenFormationUntilTheDiceAreUsed()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Control page = PageJobs.Tab(h, "周游天下");
                PageJobs.AddFormation(h, h.Player.Formations, "阵1", 3, 1);
                h.Ui(() =>
                {
                    PageJobs.Get<ComboBox>(page, "combTravelBuzhen").SelectedIndex = 1;
                    PageJobs.Get<CheckBox>(page, "chkAutoTravel").Checked = true;
                    return 0;
                });
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("周游天下骰子已用完")), h.LogBox);
                string[] travel = h.Requests.Where(r => r.StartsWith("Travel.") || r.StartsWith("Campaign.saveFormation")).ToArray();
                Assert.Equal(new[] { "Travel.getStatus ", "Travel.richMan ", "Travel.getMapInfo ", "Travel.dice ",
                    "Travel.viewStep {\"step\":3}", "Travel.attack {\"step\":3}",
                    "Campaign.saveFormation {\"chief\":3,\"heros\":[{\"index\":3,\"x\":-2,\"y\":0},{\"index\":1,\"x\":-3,\"y\":0}]}",
                    "Travel.getStatus ", "Travel.getMapInfo ", "Travel.dice ", "Travel.arriveStep {\"step\":7}",
                    "Travel.getStatus ", "Travel.getMapInfo " }, travel);
                Assert.Contains("周游天下掷出3点，到达第3格：战斗", h.LogBox);
                Assert.Contains("周游天下掷出4点，到达第7格：宝箱", h.LogBox);
            }
        }

        [Fact]
        public void TravelEscapesALostFightAndStopsWhenNoPlaysAreLeft()
        {
            string scenario = ProgramHarness.Scenario(
                "{\"isIn\":false,\"canPlayTimes\":1,\"canBuyTimes\":0}", "{\"isIn\":false,\"canPlayTimes\":0,\"canBuyTimes\":0}\n{\"isIn\":false,\"canPlayTimes\":1,\"canBuyTimes\":0}",
                "push SCWarReport {\"status\":{\"state\":\"PASS\"", "push SCWarReport {\"status\":{\"state\":\"FAIL\"");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                CheckBox auto = PageJobs.Get<CheckBox>(PageJobs.Tab(h, "周游天下"), "chkAutoTravel");
                h.Ui(() => auto.Checked = true);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("今日周游天下次数已用完")), h.LogBox);
                Assert.Equal(0, h.Sent("Travel.richMan").Length);

                h.Ui(() => auto.Checked = false);
                h.Ui(() => auto.Checked = true);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("周游天下战斗未胜利，逃跑")), h.LogBox);
                Assert.Equal(1, h.Sent("Travel.escape").Length);
                Assert.Equal(0, h.Sent("Travel.arriveStep {\"step\":3}").Length);
            }
        }
    }
}
