/*
 * The jobs of the 每日事务I tab (PageDailyAffair) and of the 封地 tab (PageManor), run as a user
 * runs them against the stand-ins (ProgramHarness): the job is switched on on its page and followed
 * in the stand-in's log, the log box and the page; then the rules each job rests on (limits
 * reached, nothing left to do, a failed reply). The default scenario's "jobs 14-21, 33" replies
 * feed them; a test needing other replies replaces the default's text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace KingAssist.Tests
{
    public class PageDailyAffairJobTests
    {
        /// <summary>The assist panel's control of that name, its own before its pages'.</summary>
        internal static T Find<T>(ProgramHarness h, string name) where T : Control
        {
            Control[] own = h.Form.m_AssistPage.Controls.Find(name, false);
            return (T)(own.Length > 0 ? own : h.Form.m_AssistPage.Controls.Find(name, true))[0];
        }

        /// <summary>The program on the scenario, once the assist panel has handed the pages the user.</summary>
        internal static ProgramHarness Start(string scenario = null, string setting = null)
        {
            ProgramHarness h = new ProgramHarness(scenario, settingXml: setting);
            Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");
            Assert.True(h.WaitForLog("开启自动升级建筑"), "pages set up");
            return h;
        }

        internal static void Check(ProgramHarness h, string name, bool on)
        {
            h.Ui(() => Find<CheckBox>(h, name).Checked = on);
        }

        [Fact]
        public void MailAttachmentsAreCollectedOnce()
        {
            using (ProgramHarness h = Start())
            {
                Check(h, "chkAutoCollectEmail", true);
                Assert.True(h.WaitForLog("成功收取邮件<每日登录奖励>"), h.LogBox);
                Assert.Contains("Email.getAttachment {\"emailId\":31}", h.Requests);
                Assert.True(h.WaitUntil(() => h.Player.Resource.GOLD == 600), "gold of the attachment");

                // switched on again: the mail is read again, its attachment is taken already
                Check(h, "chkAutoCollectEmail", false);
                Check(h, "chkAutoCollectEmail", true);
                Assert.True(h.WaitUntil(() => h.Sent("Email.read").Length == 2), "mail read again");
                Assert.Equal(1, h.Sent("Email.getAttachment").Length);
            }
        }

        [Fact]
        public void TeamDuplicateCreatesATeamStartsTheBattleAndStopsAtTheDaysLimit()
        {
            using (ProgramHarness h = Start())
            {
                Check(h, "chkTeamDuplicate", true);
                Assert.True(h.WaitForLog("今日奉旨讨伐次数已用光"), h.LogBox);
                string log = h.LogBox;
                Assert.Contains("奉旨讨伐成功创建队伍", log);
                Assert.Contains("成功完成一次奉旨讨伐", log);
                string[] r = h.Requests;
                // the listed teams fail the rules (one not double, one full), so none is joined
                Assert.DoesNotContain(r, l => l.StartsWith("TeamDuplicate.joinTeam"));
                Assert.Contains("TeamDuplicate.createTeamDuplicate {\"duplicateId\":2}", r);
                Assert.Contains("TeamDuplicate.heroInBattle {\"heroIdx\":[1],\"teamId\":9}", r);
                Assert.Contains("TeamDuplicate.invite {\"channel\":\"WORLD\"}", r);
                Assert.Contains("TeamDuplicate.battleStart ", r);
            }
        }

        [Fact]
        public void TeamDuplicateRuleEditedOnThePageLetsAListedTeamBeJoined()
        {
            using (ProgramHarness h = Start())
            {
                // 银两 (duplicate 1, level 20): 只打双倍 off, levels 10-30
                h.Ui(() =>
                {
                    ListView rules = Find<ListView>(h, "lsvDupLimits");
                    rules.Items.Cast<ListViewItem>().First(i => i.Text == "银两").Selected = true;
                    Find<CheckBox>(h, "chkDupNeedDouble").Checked = false;
                    Find<TextBox>(h, "txtDupMinLevel").Text = "10";
                    Find<TextBox>(h, "txtDupMaxLevel").Text = "30";
                    Find<Button>(h, "btnDupLimitModify").PerformClick();
                    return 0;
                });
                Assert.Equal(new[] { "银两", "无所谓", "10", "30" },
                    h.Ui(() => Find<ListView>(h, "lsvDupLimits").Items.Cast<ListViewItem>().First(i => i.Text == "银两").SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()));
                Check(h, "chkTeamDuplicate", true);
                Assert.True(h.WaitForLog("奉旨讨伐成功加入<张飞>的队伍"), h.LogBox);
                Assert.Contains("TeamDuplicate.joinTeam {\"teamId\":7}", h.Requests);
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("TeamDuplicate.createTeamDuplicate"));
            }
        }

        [Fact]
        public void TeamDuplicateLeavesATeamItCannotPlaceHeroesIn()
        {
            // heroInBattle refused: the team is left, the list refreshed once, and the job waits
            using (ProgramHarness h = Start(ProgramHarness.Scenario("> TeamDuplicate.heroInBattle\n{}", "")))
            {
                Check(h, "chkTeamDuplicate", true);
                Assert.True(h.WaitUntil(() => h.Sent("TeamDuplicate.exitTeam").Length == 2), string.Join("\n", h.Requests));
                Assert.Contains("TeamDuplicate.exitTeam {\"teamId\":9}", h.Requests);
                Assert.Equal(1, h.Sent("TeamDuplicate.refreshDuplicate").Length);
                Assert.True(h.WaitForLog("奉旨讨伐添加英雄失败，解散队伍"));
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("TeamDuplicate.battlePrepared"));
            }
        }

        [Fact]
        public void VisitHeroToastsAndSparsUntilNoMatchIsLeft()
        {
            using (ProgramHarness h = Start())
            {
                h.Ui(() => Find<TextBox>(h, "txtVisitHeros").Text = "贾诩");
                Check(h, "chkVisitToast", true);
                Check(h, "chkAutoVisitHero", true);
                Assert.True(h.WaitForLog("今日切磋次数已用完"), h.LogBox);
                Assert.Contains("Hero.visitHeroActivity {\"heroName\":\"贾诩\"}", h.Requests);
                Assert.Equal(2, h.Sent("Hero.matchHero {\"heroName\":\"贾诩\"}").Length);
                Assert.Equal(2, h.Sent("Campaign.fightNext").Length);
                Assert.Contains("给英雄<贾诩>敬酒", h.LogBox);
            }
        }

        [Fact]
        public void VisitHeroStopsAtMostTimesAndALostFightMovesOnToTheNextHero()
        {
            using (ProgramHarness h = Start())
            {
                h.Ui(() => Find<TextBox>(h, "txtVisitHeros").Text = "贾诩 吕布");
                h.Ui(() => Find<TextBox>(h, "txtMaxVisits").Text = "1");
                Check(h, "chkAutoVisitHero", true);
                Assert.True(h.WaitForLog("切磋英雄结束"), h.LogBox);
                Assert.Equal(1, h.Sent("Hero.matchHero").Length);
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("Hero.visitHeroActivity"));
            }
            using (ProgramHarness h = Start(ProgramHarness.Scenario("\"state\":\"PASS\"", "\"state\":\"FAIL\"")))
            {
                h.Ui(() => Find<TextBox>(h, "txtVisitHeros").Text = "贾诩，吕布");
                Check(h, "chkAutoVisitHero", true);
                Assert.True(h.WaitForLog("切磋英雄全部完成"), h.LogBox);
                Assert.Equal(new[] { "Hero.matchHero {\"heroName\":\"贾诩\"}", "Hero.matchHero {\"heroName\":\"吕布\"}" },
                    h.Requests.Where(r => r.StartsWith("Hero.matchHero")).ToArray());
                Assert.Contains("切磋英雄战斗失败", h.LogBox);
            }
        }

        [Fact]
        public void ManorHarvestSwapsInTheDecreeTemplateAndRestoresIt()
        {
            using (ProgramHarness h = Start())
            {
                Check(h, "chkAutoHarvest", true);
                Assert.True(h.WaitForLog("下次收获将在1小时后进行"), h.LogBox);
                string[] r = h.Requests.SkipWhile(l => !l.StartsWith("Manor.decreeInfo")).Skip(1).ToArray();
                int swap = Array.IndexOf(r, "Manor.appointHero {\"heroIdx\":2,\"decId\":1,\"pos\":1}");
                int silver = Array.IndexOf(r, "Manor.harvestProduct {\"field\":2}");
                int food = Array.IndexOf(r, "Manor.harvestProduct {\"field\":3}");
                int restore = Array.IndexOf(r, "Manor.appointHero {\"heroIdx\":1,\"decId\":1,\"pos\":1}");
                Assert.True(0 < swap && swap < silver && silver < food && food < restore, string.Join("\n", r));
                string log = h.LogBox;
                Assert.Contains("收获前替换军府设置：收获设置", log);
                Assert.Contains("收获后恢复军府设置", log);
                Assert.True(h.WaitUntil(() => h.Player.Resource.SILVER == 82500), "silver harvested");
            }
        }

        [Fact]
        public void ArmamentFromTheProductionListIsMadeByTheWisestFreeHero()
        {
            using (ProgramHarness h = Start())
            {
                h.Ui(() =>
                {
                    Find<ComboBox>(h, "combArmament").SelectedItem = "皮甲";
                    Find<TextBox>(h, "txtProduceGold").Text = "20";
                    Find<Button>(h, "btnAddProduce").PerformClick();
                    return 0;
                });
                Check(h, "chkAutoProduce", true);
                Assert.True(h.WaitForLog("工匠坊开始生产皮甲，消耗黄金20"), h.LogBox);
                // 曹仁: the highest intl of the heroes not working in a building (徐晃 is in 校场)
                Assert.Contains("Manor.doHeroActivity {\"armament\":\"皮甲\",\"costGold\":20,\"field\":4,\"heroIndex\":3}", h.Requests);
                Assert.Equal(new[] { "皮甲", "20" }, h.Ui(() => Find<ListView>(h, "lsvProduceItems").Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()));
            }
        }

        [Fact]
        public void HarvestSkipsAFullStoreAndProductionWantsAnArmamentListed()
        {
            using (ProgramHarness h = Start(ProgramHarness.Scenario("{\"p\":\"MAX_SILVER\",\"v\":\"200000\"}", "{\"p\":\"MAX_SILVER\",\"v\":\"82000\"}")))
            {
                Check(h, "chkAutoProduce", true);
                Check(h, "chkAutoHarvest", true);
                Assert.True(h.WaitForLog("下次收获将在1小时后进行"), h.LogBox);
                string log = h.LogBox;
                Assert.Contains("银库已满，暂不收获商铺", log);
                Assert.Contains("你没有选择需要自动生产的军械", log);
                Assert.DoesNotContain("Manor.harvestProduct {\"field\":2}", h.Requests);
                Assert.Contains("Manor.harvestProduct {\"field\":3}", h.Requests);
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("Manor.produceArmamentInfo"));
            }
        }

        [Fact]
        public void FeastTaskHoldsTheFeastsTheTaskStillWants()
        {
            using (ProgramHarness h = Start(ProgramHarness.Scenario("\"n\":3,\"nm\":\"烈酒\"", "\"n\":30,\"nm\":\"烈酒\"")))
            {
                Check(h, "chkJiuyanTask", true);
                Assert.True(h.WaitUntil(() => h.Sent("Hero.feastHero").Length == 3), string.Join("\n", h.Requests));
                // the common feast is not free yet (1800 s left): three paid feasts
                Assert.Equal(3, h.Requests.Count(r => r.ToLower() == "hero.feasthero {\"free\":false,\"type\":\"common_five\"}"));
                Assert.True(h.WaitUntil(() => h.LogBox.Split('\n').Count(l => l.EndsWith("成功完成一次酒宴")) == 3), h.LogBox);
            }
        }

        [Fact]
        public void FeastTaskWantsTenStrongWinesAndStopsWhenTheTaskIsDone()
        {
            using (ProgramHarness h = Start())
            {
                Check(h, "chkJiuyanTask", true);
                Assert.True(h.WaitForLog("烈酒不足"), h.LogBox);
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("Hero.feastHero"));
            }
            using (ProgramHarness h = Start(ProgramHarness.Scenario("{\"id\":1001,\"status\":\"ACC\"", "{\"id\":1001,\"status\":\"FIN\"")))
            {
                Check(h, "chkJiuyanTask", true);
                Assert.True(h.WaitForLog("今日酒宴任务已完成"), h.LogBox);
                Assert.DoesNotContain(h.Requests, l => l.StartsWith("Hero.feastHero"));
            }
        }
        [Fact]
        public void SavedSwitchesAndListsComeBackAndTheCheckedJobsStartAtLogin()
        {
            string setting = "<setting><每日事务I><chkAutoProduce>True</chkAutoProduce><txtMaxVisits>7</txtMaxVisits>"
                + "<ProduceItems>铁剑$True$0</ProduceItems><TeamDuplicateLimit>银两#False#0#10#30</TeamDuplicateLimit></每日事务I></setting>";
            using (ProgramHarness h = new ProgramHarness(settingXml: setting))
            {
                Assert.True(h.WaitForLog("工匠坊开始生产铁剑"), h.LogBox);
                Assert.Contains("Manor.doHeroActivity {\"armament\":\"铁剑\",\"costGold\":0,\"field\":4,\"heroIndex\":3}", h.Requests);
                Assert.DoesNotContain("消耗黄金", h.LogBox);
                Assert.Equal("7", h.Ui(() => Find<TextBox>(h, "txtMaxVisits").Text));
                ListViewItem silver = h.Ui(() => Find<ListView>(h, "lsvDupLimits").Items.Cast<ListViewItem>().First(i => i.Text == "银两"));
                Assert.False(silver.Checked);
                Assert.Equal("10", silver.SubItems[2].Text);

                Assert.True(h.Close(), "closed");
                string saved = System.IO.File.ReadAllText(h.SettingFile);
                Assert.Contains("<ProduceItems>铁剑$True$0</ProduceItems>", saved);
                Assert.Contains("银两#False#0#10#30", saved);
                Assert.Contains("虎符#True#1#0#45", saved);
            }
        }
    }
}
