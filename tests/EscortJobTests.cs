/*
 * 镖行四海 (jobs 42-43) through the program as it joins itself (ProgramHarness): auto escort with the
 * first free formation of the page's order, quality refreshes up to the silver and gold caps and the
 * 10:00-23:00 window (the scenario's server clock, System.ping, is set inside or outside it); auto
 * loot of the carts the escort-start pushes announce, with the quality, same-country, white and
 * black list filters and the enemies imported.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using KingAssist.VO;
using Xunit;

namespace KingAssist.Tests
{
    public class EscortJobTests
    {
        // The default scenario with the server's clock at this Beijing time of today.
        static string At(int hour, int minute)
        {
            DateTime beijing = DateTime.UtcNow.Date.AddHours(hour - 8).AddMinutes(minute);
            long ms = (long)(beijing - new DateTime(1970, 1, 1)).TotalMilliseconds;
            return ProgramHarness.Scenario("\"serverTime\":\"{now}\"", "\"serverTime\":\"" + ms + "\"");
        }

        static void Set(ProgramHarness h, Control page, string control, object value)
        {
            h.Ui(() =>
            {
                Control c = PageJobs.Get<Control>(page, control);
                if (c is CheckBox) ((CheckBox)c).Checked = (bool)value;
                else if (c is ComboBox) ((ComboBox)c).SelectedItem = value;
                else c.Text = (string)value;
                return 0;
            });
        }

        static void Click(ProgramHarness h, Control page, string button)
        {
            h.Ui(() => { PageJobs.Get<Button>(page, button).PerformClick(); return 0; });
        }

        [Fact]
        public void AutoEscortSendsTheFirstFreeFormationOfTheOrderWithTheCartRefreshedToTheQuality()
        {
            using (ProgramHarness h = new ProgramHarness(At(12, 0)))
            {
                Control page = PageJobs.Tab(h, "镖行四海");
                CActionEscort work = PageJobs.Get<CActionEscort>(page, "m_WorkEscort");
                PageJobs.AddFormation(h, work.EscortZhenManager, "甲", 3);
                PageJobs.AddFormation(h, work.EscortZhenManager, "乙", 1);
                PageJobs.AddFormation(h, work.EscortZhenManager, "丙", 2);
                ListView order = PageJobs.Get<ListView>(page, "lsvEscortZhenxing");
                h.Ui(() => PageJobs.Call(page, "buzhenDlg_ZhenxingListChanged"));
                h.Ui(() => order.Items[2].Selected = true);
                Click(h, page, "btnUp");
                Assert.Equal(new[] { "甲", "丙", "乙" }, h.Ui(() => order.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));

                Set(h, page, "txtSilverRefresh", "1");
                Set(h, page, "chkAutoYunbiao", true);
                Assert.True(h.WaitForRequest("Escort.startEscort"), h.LogBox);
                // 甲 holds 曹仁, who guards another cart; 丙 comes before 乙.
                Assert.Contains("Escort.saveDefFormation {\"chief\":2,\"heros\":[{\"index\":2,\"x\":-2,\"y\":0}]}", h.Requests);
                Assert.Equal(2, h.Sent("Escort.useSilverRefresh").Length);
                Assert.Equal(0, h.Sent("Escort.useGoldRefresh").Length);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("开始运镖，镖车品质为紫色，需要30分钟，上阵英雄：许褚")), h.LogBox);
            }
        }

        [Fact]
        public void RefreshesStopAtTheSilverAndGoldCapsAndAFailedQualityStopsTheEscort()
        {
            using (ProgramHarness h = new ProgramHarness(At(22, 30)))
            {
                Control page = PageJobs.Tab(h, "镖行四海");
                Set(h, page, "combQulity", "金色");
                Set(h, page, "txtSilverRefresh", "1");
                Set(h, page, "chkAutoYunbiao", true);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("没有符合品质的镖车，根据设置暂停运镖")), h.LogBox);
                // The free refresh and one paid one reach purple; no gold may be spent.
                Assert.Equal(2, h.Sent("Escort.useSilverRefresh").Length);
                Assert.Equal(0, h.Sent("Escort.useGoldRefresh").Length);
                Assert.Equal(0, h.Sent("Escort.startEscort").Length);
                // No formation chosen: the free heroes, not 曹仁 who guards another cart.
                Assert.DoesNotContain(h.Requests, r => r.StartsWith("Escort.saveDefFormation") && r.Contains("\"index\":3"));

                Set(h, page, "txtGoldRefresh", "1");
                Set(h, page, "chkAutoYunbiao", false);
                Set(h, page, "chkAutoYunbiao", true);
                Assert.True(h.WaitForRequest("Escort.startEscort"), h.LogBox);
                // The silver cap counts the paid refreshes of the whole run: only the free one, then gold.
                Assert.Equal(3, h.Sent("Escort.useSilverRefresh").Length);
                Assert.Equal(1, h.Sent("Escort.useGoldRefresh").Length);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("开始运镖，镖车品质为金色")), h.LogBox);
            }
        }

        [Fact]
        public void BeforeTenTheEscortWaitsForTheWindow()
        {
            using (ProgramHarness h = new ProgramHarness(At(8, 30)))
            {
                Set(h, PageJobs.Tab(h, "镖行四海"), "chkAutoYunbiao", true);
                Assert.True(h.WaitUntil(() => System.Text.RegularExpressions.Regex.IsMatch(h.LogBox,
                    "镖行四海活动是在10点到23点，运镖将在01:(29|30):\\d\\d以后开始")), h.LogBox);
                Assert.Equal(0, h.Sent("Escort.info").Length);
            }
        }

        [Fact]
        public void AutoLootLootsTheAnnouncedCartsUntilTheLootsAreUsed()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                Set(h, PageJobs.Tab(h, "镖行四海"), "chkJiebiao", true);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("今日劫镖次数已用完"), 30000), h.LogBox);
                Assert.Equal(new[] { "Escort.loot {\"id\":11}", "Escort.loot {\"id\":11}" }, h.Requests.Where(r => r.StartsWith("Escort.loot")));
                Assert.Contains("开始劫镖，品质：紫色，玩家：曹操", h.LogBox);
                Assert.Equal(2, h.Sent("Campaign.fightNext").Length);
                // The two loots took the cart's last two; it is off the road.
                Assert.Null(h.Player.m_EscortInfo.GetHorseCarDataById(11));
            }
        }

        [Fact]
        public void LootSwitchedOnWithTheEscortLetsTheEscortStartAfterTheLoots()
        {
            using (ProgramHarness h = new ProgramHarness(At(12, 0)))
            {
                Control page = PageJobs.Tab(h, "镖行四海");
                Set(h, page, "txtSilverRefresh", "1");
                h.Ui(() =>
                {
                    PageJobs.Get<CheckBox>(page, "chkJiebiao").Checked = true;
                    return PageJobs.Get<CheckBox>(page, "chkAutoYunbiao").Checked = true;
                });
                Assert.True(h.WaitForRequest("Escort.startEscort"), h.LogBox);
                Assert.Equal(2, h.Sent("Escort.loot").Length);
            }
        }

        [Fact]
        public void LootPicksByQualityCountryWhiteAndBlackListsWithEnemiesImported()
        {
            // The player's corps (1) from the login on; the country list puts it in country 1.
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario(
                "{\"corpsId\":1,\"corpsName\":\"桃园\",\"level\":1}", "{\"corps\":{\"corpsId\":\"1\",\"corpsName\":\"桃园\"}}")))
            {
                Control page = PageJobs.Tab(h, "镖行四海");
                CActionEscort work = PageJobs.Get<CActionEscort>(page, "m_WorkEscort");
                Func<int> pick = () =>
                {
                    WorldHorseCarData car = (WorldHorseCarData)PageJobs.Call(work, "GetJiebiaoEscortCar");
                    return car == null ? 0 : car.id;
                };
                // 孙权's gold cart is the only gold one, and his country holds our corps.
                Set(h, page, "combJiebiaoQuality", "金色");
                Set(h, page, "chkAvoidCountry", true);
                Set(h, page, "chkJiebiao", true);
                Assert.True(h.WaitUntil(() => h.Player.m_EscortInfo.EscortHorseList.Count == 3), "carts announced");
                Assert.True(h.WaitUntil(() => h.Player.GetCountryId() == 1), "our country");
                Set(h, page, "chkJiebiao", false);
                Assert.Equal(0, pick());
                Set(h, page, "chkAvoidCountry", false);
                Assert.Equal(12, pick());
                Set(h, page, "combJiebiaoQuality", "紫色");
                Assert.Equal(11, pick());

                Set(h, page, "combJiebiaoQuality", "绿色");
                Click(h, page, "btnEnemy2White");
                Assert.Equal(new[] { "孙权", "袁绍" }, h.Ui(() => PageJobs.Get<ListBox>(page, "lstWhite").Items.Cast<string>().ToArray()));
                Set(h, page, "chkFightWhiteList", true);
                Assert.Equal(12, pick());

                Set(h, page, "chkFightWhiteList", false);
                foreach (string name in new[] { "曹操", "孙权" })
                {
                    Set(h, page, "txtBlack", name);
                    Click(h, page, "btnAddBlack");
                }
                Set(h, page, "chkBlackList", true);
                Assert.Equal(13, pick());
                Assert.Equal(0, h.Sent("Escort.loot").Length);
            }
        }
    }
}
