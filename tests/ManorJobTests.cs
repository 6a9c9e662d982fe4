/*
 * The 封地 tab (PageManor) as a user runs it against the stand-ins (ProgramHarness): 全部添加 sets
 * every building's target to the office's limit and 自动升级 upgrades toward the targets until the
 * queues are full; 下次启动时自动开启 and the targets come back from the saved settings, and a
 * refused upgrade stops the pass.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace KingAssist.Tests
{
    public class ManorJobTests
    {
        static string[] Row(ProgramHarness h, int field)
        {
            return h.Ui(() => PageDailyAffairJobTests.Find<ListView>(h, "lvAllBuilds").Items.Cast<ListViewItem>()
                .First(i => i.Text == field.ToString()).SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
        }

        [Fact]
        public void AddAllSetsTheOfficeLimitAndTheUpgradesFillTheQueues()
        {
            using (ProgramHarness h = PageDailyAffairJobTests.Start())
            {
                Assert.True(h.Ui(() => PageDailyAffairJobTests.Find<CheckBox>(h, "chkAutoUpdateManor").Checked), "started by 下次启动时自动开启");
                PageJobs.Tab(h, "封地");
                h.Ui(() => { PageDailyAffairJobTests.Find<Button>(h, "btnAddAll").PerformClick(); return 0; });
                // level 45: the office may reach level 5 (level 6 wants 50): 商铺 from 2 to 5
                Assert.Equal(new[] { "2", "商铺", "2", "5", "00:12:00", "12000" }, Row(h, 2).Take(6).ToArray());
                Assert.True(h.WaitForLog("以后升级建筑"), h.LogBox);
                string[] upgrades = h.Requests.Where(r => r.StartsWith("Manor.upgradeBuilding")).ToArray();
                Assert.Equal(new[] { "Manor.upgradeBuilding {\"field\":1}", "Manor.upgradeBuilding {\"field\":2}" }, upgrades);
                string log = h.LogBox;
                Assert.Contains("开始升级官邸至4级", log);
                Assert.Contains("开始升级商铺至3级", log);
                Assert.True(h.WaitUntil(() => h.Ui(() => PageDailyAffairJobTests.Find<Label>(h, "labelQueueNum").Text) == "0 / 2"), "queues full");
                Assert.NotEqual("", Row(h, 1)[6]);
            }
        }

        [Fact]
        public void SavedTargetsComeBackAndARefusedUpgradeStopsThePass()
        {
            string setting = "<setting><封地><chkAutoStartUpgradeManor>False</chkAutoStartUpgradeManor>"
                + "<BuildingUpgrade>3#4</BuildingUpgrade></封地></setting>";
            string scenario = ProgramHarness.Scenario("> Manor.upgradeBuilding", "> Manor.upgradeBuildingRefused");
            using (ProgramHarness h = new ProgramHarness(scenario, settingXml: setting))
            {
                Assert.True(h.WaitUntil(() => h.Ui(() => PageDailyAffairJobTests.Find<ListView>(h, "lvAllBuilds").Items.Count) == 5), "buildings listed");
                Assert.False(h.Ui(() => PageDailyAffairJobTests.Find<CheckBox>(h, "chkAutoUpdateManor").Checked));
                Assert.DoesNotContain("开启自动升级建筑", h.LogBox);
                Assert.Equal("4", Row(h, 3)[3]);
                Assert.Equal("", Row(h, 2)[3]);

                PageDailyAffairJobTests.Check(h, "chkAutoUpdateManor", true);
                Assert.True(h.WaitForLog("升级农田失败"), h.LogBox);
                Assert.Equal(new[] { "Manor.upgradeBuilding {\"field\":3}" }, h.Requests.Where(r => r.StartsWith("Manor.upgradeBuilding")).ToArray());

                Assert.True(h.Close(), "closed");
                string saved = File.ReadAllText(h.SettingFile);
                Assert.Contains("<BuildingUpgrade>3#4</BuildingUpgrade>", saved);
                Assert.Contains("<chkAutoStartUpgradeManor>False</chkAutoStartUpgradeManor>", saved);
            }
        }
    }
}
