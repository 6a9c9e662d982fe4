/*
 * The 每日事务II tab's jobs run as a user runs them (ProgramHarness on the default scenario's
 * "jobs 22-32" replies, or a variant of them): start/pause all and select all, 讨伐群雄 with its gold
 * purchases, 城防兵 training, 校场 hero training, 西域远征 with its supply rules and card flips,
 * corps donation, 剿匪 and the 北伐 re-join; each checked in the stand-in's log, the log box and
 * the page. PageDriver (below) finds a page's controls as the user sees them.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace KingAssist.Tests
{
    public class DailyAffairJobTests
    {
        [Fact]
        public void SelectAllOnlyTicksTheTasksAndTheButtonStartsAndPausesThemAll()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                Button start = PageDriver.Ctl<Button>(page, "btnDoAffair");

                // Nothing ticked: the click starts nothing and the button keeps its label.
                h.Ui(() => { start.PerformClick(); return 0; });
                Assert.Equal("开始处理", h.Ui(() => start.Text));

                h.Ui(() => { PageDriver.Ctl<CheckBox>(page, "chkAllAffair").Checked = true; return 0; });
                Assert.True(h.Ui(() => PageDriver.Ctl<CheckBox>(page, "chkAutoRogue").Checked));
                Assert.DoesNotContain("开启自动讨伐群雄", h.LogBox);

                h.Ui(() => { start.PerformClick(); return 0; });
                Assert.Equal("暂停处理", h.Ui(() => start.Text));
                foreach (string task in new[] { "自动讨伐群雄", "自动训练城防兵", "训练英雄", "自动西域远征", "自动势力捐献", "自动剿匪任务" })
                {
                    Assert.True(h.WaitForLog("开启" + task), task);
                }

                h.Ui(() => { start.PerformClick(); return 0; });
                Assert.Equal("开始处理", h.Ui(() => start.Text));
                Assert.True(h.WaitForLog("关闭自动剿匪任务"));
                Assert.Contains("关闭自动讨伐群雄", h.LogBox);
            }
        }

        [Fact]
        public void EliteFightsTheStageThenBuysFightsWithGoldUpToTheSetCount()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                h.Ui(() =>
                {
                    PageDriver.Ctl<CheckBox>(page, "chkHuangjinTaofa").Checked = true;
                    PageDriver.Ctl<TextBox>(page, "txtHuangjinTaofaNum").Text = "1";
                    PageDriver.Ctl<CheckBox>(page, "chkAutoElite").Checked = true;
                    return 0;
                });

                Assert.True(h.WaitForLog("今日讨伐群雄次数已用完"), h.LogBox);
                // The last chapter open at level 45 (讨伐董卓, id 2) and its first stage (华雄).
                Assert.Equal(new[] { "Campaign.eliteFight {\"stage\":1,\"chapter\":2,\"difficult\":\"普通\"}",
                    "Campaign.eliteFight {\"stage\":1,\"chapter\":2,\"difficult\":\"普通\"}" }, h.Sent("Campaign.eliteFight"));
                Assert.Single(h.Sent("Campaign.eliteBuyTime"));
                Assert.Equal(2, h.Sent("Campaign.fightNext").Length);
                string log = h.LogBox;
                Assert.Contains("开始讨伐群雄<华雄>普通", log);
                Assert.Contains("黄金购买第1次讨伐", log);
                Assert.Contains("讨伐群雄战斗成功", log);
            }
        }

        [Fact]
        public void EliteStopsOnAFailedGoldPurchaseAndWithoutGoldWhenTheFreeFightsAreGone()
        {
            string scenario = ProgramHarness.Scenario(
                "> Campaign.eliteBuyTime\n{\"arena\":5,\"elite\":1,\"eliteBuyTimes\":1,\"eliteCanBuyTimes\":1,\"lmarch\":1}",
                "> Campaign.eliteBuyTime\n{\"style\":\"ERROR\",\"message\":\"黄金不足\"}");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox elite = PageDriver.Ctl<CheckBox>(page, "chkAutoElite");
                h.Ui(() => { PageDriver.Ctl<CheckBox>(page, "chkHuangjinTaofa").Checked = true; elite.Checked = true; return 0; });
                Assert.True(h.WaitForLog("黄金购买讨伐次数失败"), h.LogBox);
                Assert.Single(h.Sent("Campaign.eliteFight"));

                // Gold not allowed: the day's free fights are gone, so nothing is bought or fought.
                h.Ui(() => { PageDriver.Ctl<CheckBox>(page, "chkHuangjinTaofa").Checked = false; elite.Checked = false; elite.Checked = true; return 0; });
                Assert.True(h.WaitForLog("今日讨伐群雄次数已用完"), h.LogBox);
                Assert.Single(h.Sent("Campaign.eliteBuyTime"));
                Assert.Single(h.Sent("Campaign.eliteFight"));
            }
        }

        [Fact]
        public void MilitiaTrainsInTheChosenCorpsCityUntilTheDaysTrainingsAreUsed()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox militia = PageDriver.Ctl<CheckBox>(page, "chkAutoMilitia");
                h.Ui(() =>
                {
                    ListBox cities = PageDriver.Ctl<ListBox>(page, "lstCorpCities");
                    cities.SelectedIndex = 0;
                    PageDriver.Ctl<Button>(page, "btnAdd").PerformClick();
                    militia.Checked = true;
                    return 0;
                });
                Assert.Equal("洛阳", h.Ui(() => PageDriver.Ctl<ListBox>(page, "lstTargetMilitiaCities").Items[0].ToString()));

                Assert.True(h.WaitForLog("<洛阳>城防兵1级 经验30/100 人数80/200"), h.LogBox);
                Assert.Equal(new[] { "Militia.recruit {\"recruitType\":\"FUND\"}" }, h.Sent("Militia.recruit"));
                Assert.Contains("Campaign.getAttFormation {\"march\":\"TRAIN_MILITIA\"}", h.Requests);
                Assert.Contains("训练城防兵战斗成功", h.LogBox);

                h.Ui(() => { militia.Checked = false; militia.Checked = true; return 0; });
                Assert.True(h.WaitForLog("今日城防兵训练次数已用完"));
                Assert.Single(h.Sent("Militia.recruit"));
            }
        }

        [Fact]
        public void HeroTrainingTrainsTheChosenHeroInTheTrainingGroundAndLeavesARunningTraining()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox train = PageDriver.Ctl<CheckBox>(page, "chkAutoTrainHero");
                Func<string, int> pick = name => h.Ui(() =>
                {
                    PageDriver.Ctl<ListView>(page, "lsvJiaochangList").Items[0].Selected = true;
                    ComboBox heroes = PageDriver.Ctl<ComboBox>(page, "combTrainHeros");
                    foreach (object hero in heroes.Items)
                    {
                        if (hero.ToString() == name) heroes.SelectedItem = hero;
                    }
                    train.Checked = false;
                    train.Checked = true;
                    return 0;
                });

                pick("许褚");
                Assert.True(h.WaitForLog("校场开始训练英雄<许褚>"), h.LogBox);
                Assert.Equal("许褚", h.Ui(() => PageDriver.Ctl<ListView>(page, "lsvJiaochangList").Items[0].SubItems[2].Text));
                Assert.Single(Array.FindAll(h.Requests, r => r.StartsWith("Manor.doHeroActivity") && r.Contains("\"field\":5") && r.Contains("\"heroIndex\":2")));

                pick("许褚");
                Assert.True(h.WaitForLog("该校场正在训练中"));
                Assert.Single(Array.FindAll(h.Requests, r => r.StartsWith("Manor.doHeroActivity") && r.Contains("\"heroIndex\":2")));
            }
        }

        [Fact]
        public void LongMarchSuppliesByTheHeroLimitsFightsFlipsTwoCardsAndEndsWithNoRestartLeft()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                h.Ui(() =>
                {
                    // Morale supply for 曹仁 at 30 or below (his morale is 20); troops at 60% is the default.
                    foreach (ListViewItem row in PageDriver.Ctl<ListView>(page, "lsvLongMarchHeros").Items)
                    {
                        row.Selected = row.Text == "曹仁";
                    }
                    PageDriver.Ctl<ComboBox>(page, "combAddMor").Text = "30%";
                    PageDriver.Ctl<CheckBox>(page, "chkAutoLongMarch").Checked = true;
                    return 0;
                });

                Assert.True(h.WaitForLog("西域次数已用完"), h.LogBox);
                Assert.Equal(new[] { "LongMarch.openBox {\"station\":2}", "LongMarch.openBox {\"station\":3}" }, h.Sent("LongMarch.openBox"));
                // 许褚 has a third of his troops, 曹仁 a morale of 20, 徐晃 is whole.
                Assert.Equal(new[] { "LongMarch.buy {\"id\":2,\"heroIdx\":2}", "LongMarch.buy {\"id\":3,\"heroIdx\":3}" },
                    h.Sent("LongMarch.buy"));
                Assert.Single(h.Sent("LongMarch.challengeNext"));
                Assert.Equal(new[] { "TurnCardReward.turnCard {\"type\":\"ONE\"}", "TurnCardReward.turnCard {\"type\":\"ONE\"}" },
                    h.Sent("TurnCardReward.turnCard"));
                Assert.Empty(h.Sent("LongMarch.restart"));
                string log = h.LogBox;
                Assert.Contains("给英雄<许褚>恢复兵力", log);
                Assert.Contains("给英雄<曹仁>恢复士气", log);
                Assert.Contains("开始挑战西域远征第<3>关", log);
                Assert.Equal("曹仁 60% 30%", h.Ui(() =>
                {
                    ListViewItem row = PageDriver.Ctl<ListView>(page, "lsvLongMarchHeros").FindItemWithText("曹仁");
                    return row.Text + " " + row.SubItems[1].Text + " " + row.SubItems[2].Text;
                }));
            }
        }

        [Fact]
        public void LongMarchShortOfFoodTriesAgainWithoutRestarting()
        {
            // Fights cost more food than the player has, and the heroes stay as the first look has them.
            string scenario = ProgramHarness.Scenario("\"costFd\":300", "\"costFd\":99999", "{\"food\":300,", "{\"food\":99999,",
                "{\"heros\":[{\"idx\":1,\"hp\":0,\"mor\":0},{\"idx\":2,\"hp\":0,\"mor\":0},",
                "{\"heros\":[{\"idx\":1,\"hp\":3000,\"mor\":100},{\"idx\":2,\"hp\":1000,\"mor\":100},");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox auto = h.Ui(() => PageDriver.Ctl<CheckBox>(page, "chkAutoLongMarch"));
                h.Ui(() => auto.Checked = true);
                Assert.True(h.WaitForLog("1小时后再次尝试"), h.LogBox);
                // The next pass fights again instead of starting the march over.
                h.Ui(() => auto.Checked = false);
                h.Ui(() => auto.Checked = true);
                Assert.True(h.WaitUntil(() => h.LogBox.Split(new[] { "1小时后再次尝试" }, StringSplitOptions.None).Length == 3), h.LogBox);
                Assert.Equal(2, h.Sent("LongMarch.challengeNext").Length);
                Assert.Empty(h.Sent("LongMarch.restart"));
            }
        }

        [Fact]
        public void LongMarchBuysNothingWithoutCoinsAndFlipsAllCardsAtOnceWhenChosen()
        {
            string scenario = ProgramHarness.Scenario("push SCProp {\"pvs\":[{\"p\":\"XIYU_COIN\",\"v\":\"1000\"}]}", "");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                h.Ui(() =>
                {
                    PageDriver.Ctl<ComboBox>(page, "combLongMarchGetReward").SelectedIndex = 3;
                    PageDriver.Ctl<CheckBox>(page, "chkAutoLongMarch").Checked = true;
                    return 0;
                });

                Assert.True(h.WaitForLog("西域次数已用完"), h.LogBox);
                Assert.Contains("西域币不足，不再恢复兵力", h.LogBox);
                Assert.Empty(h.Sent("LongMarch.buy"));
                Assert.Equal(new[] { "TurnCardReward.turnCard {\"type\":\"ALL\"}" }, h.Sent("TurnCardReward.turnCard"));
            }
        }

        [Fact]
        public void CorpsDonationDonatesUpToTheCountAndNotAgainThatDay()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox donate = PageDriver.Ctl<CheckBox>(page, "chkCorpDonate");
                h.Ui(() => { donate.Checked = true; return 0; });

                Assert.True(h.WaitForLog("今日捐献已达1次"), h.LogBox);
                Assert.Contains("完成一次势力捐献", h.LogBox);
                Assert.Single(h.Sent("Corps.donate"));

                // The day's count is reached: the next run donates nothing.
                h.Ui(() => { donate.Checked = false; donate.Checked = true; return 0; });
                Assert.True(h.WaitUntil(() => h.LogBox.Split(new[] { "今日捐献已达1次" }, StringSplitOptions.None).Length == 3));
                Assert.Single(h.Sent("Corps.donate"));
            }
        }

        [Fact]
        public void CorpsDonationStopsOnAFailedDonation()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("> Corps.donate\n{}", "> Corps.donate\n{\"style\":\"ERROR\"}")))
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                h.Ui(() => { PageDriver.Ctl<TextBox>(page, "txtCorpDonateTimes").Text = "3"; PageDriver.Ctl<CheckBox>(page, "chkCorpDonate").Checked = true; return 0; });

                Assert.True(h.WaitForLog("势力捐献失败"), h.LogBox);
                Assert.Single(h.Sent("Corps.donate"));
                Assert.DoesNotContain("今日捐献已达", h.LogBox);
            }
        }

        [Fact]
        public void RogueFightsOnceThenSweepsTheRestOfTheDailyTaskAndThenHasNothingLeft()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                CheckBox rogue = PageDriver.Ctl<CheckBox>(page, "chkAutoRogue");
                h.Ui(() =>
                {
                    PageDriver.Ctl<ComboBox>(page, "combRogueCityList").SelectedItem = "洛阳";
                    rogue.Checked = true;
                    return 0;
                });
                Assert.Equal("剿匪掉落：兵法残卷", h.Ui(() => PageDriver.Ctl<Label>(page, "labelRogueCityInfo").Text));

                Assert.True(h.WaitForLog("完成2次普通剿匪扫荡"), h.LogBox);
                Assert.Equal(new[] { "Rogue.startRogueKill {\"cityId\":1,\"rogueType\":\"NORMAL\"}" }, h.Sent("Rogue.startRogueKill"));
                Assert.Equal(new[] { "Rogue.startRogueGangKill {\"cityId\":1,\"rogueType\":\"NORMAL\",\"rogueKillCount\":2}" },
                    h.Sent("Rogue.startRogueGangKill"));
                Assert.Contains("剿匪战斗成功", h.LogBox);

                // The finished task is claimed; the next run has nothing left to do.
                Assert.True(h.WaitForRequest("Task.finishTask"));
                h.Ui(() => { rogue.Checked = false; rogue.Checked = true; return 0; });
                Assert.True(h.WaitForLog("今日剿匪任务已完成"));
                Assert.Single(h.Sent("Rogue.startRogueKill"));
            }
        }

        [Fact]
        public void RogueReportsAFailedSweep()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("{\"rewards\":[{\"resources\":{\"silver\":2000}}]}", "{\"rewards\":[]}")))
            {
                DailyAffairPage page = PageDriver.Open<DailyAffairPage>(h);
                h.Ui(() =>
                {
                    PageDriver.Ctl<ComboBox>(page, "combRogueCityList").SelectedItem = "洛阳";
                    PageDriver.Ctl<CheckBox>(page, "chkAutoRogue").Checked = true;
                    return 0;
                });
                Assert.True(h.WaitForLog("本次剿匪扫荡失败"), h.LogBox);
                Assert.Single(h.Sent("Rogue.startRogueGangKill"));
            }
        }

        [Fact]
        public void TheNorthMarchIsJoinedAgainWhenCity129GoesToWarButNotWhileItIsIdle()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                PageCorp corps = PageDriver.Open<PageCorp>(h);
                h.Ui(() => { PageDriver.Ctl<CheckBox>(corps, "chkAutoJoinXiongnu").Checked = true; return 0; });
                Assert.True(h.WaitForLog("开启自动加入北伐匈奴"));

                h.Server.SendPush("{\"_type\":\"SCCitySituation\",\"st\":{\"id\":129,\"st\":\"IDLE\"}}");
                Assert.False(h.WaitForRequest("NorthMarch.enterWar", 2000));

                h.Server.SendPush("{\"_type\":\"SCCitySituation\",\"st\":{\"id\":129,\"st\":\"WAR\"}}");
                Assert.True(h.WaitForRequest("NorthMarch.leaveWar"), h.LogBox);
                Assert.Contains("World.citySituationDetail {\"cityId\":129}", h.Requests);
            }
        }
    }

    /// <summary>Finds the program's pages and controls as the user sees them.</summary>
    static class PageDriver
    {
        /// <summary>The assist panel's page of this type, its tab selected (a hidden tab's buttons take no clicks).</summary>
        public static T Open<T>(ProgramHarness h) where T : Control
        {
            Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");
            return h.Ui(() =>
            {
                foreach (TabPage tab in h.Form.m_AssistPage.MainTab.TabPages)
                {
                    foreach (Control c in tab.Controls)
                    {
                        if (c is T)
                        {
                            h.Form.m_AssistPage.MainTab.SelectedTab = tab;
                            return (T)c;
                        }
                    }
                }
                return null;
            });
        }

        public static C Ctl<C>(Control page, string name) where C : Control
        {
            return (C)page.Controls.Find(name, true)[0];
        }
    }
}
