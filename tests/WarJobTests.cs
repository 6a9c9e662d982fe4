/*
 * The war pages run as their users run them (ProgramHarness): 势力城战 (north-march auto-join with
 * its slots and weather label; the corps city war with its filters, whitelists, time-first, buff
 * time, war hours and a refused troop; the recalls) and 个人城战 (war by target rules, the target
 * list, food floor and kill cap). The server's clock is set to 2026-01-01 12:00 Beijing time, inside
 * the war hours, unless a test moves it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using KingAssist.Game;
using Xunit;

namespace KingAssist.Tests
{
    static class WarPages
    {
        public const string Ping = "\"serverTime\":\"{now}\"";

        /// <summary>The default scenario at 12:00 Beijing server time, with the given (old, new) pairs; the
        /// heroes the war entries push (典韦, 张辽, 夏侯惇) come with the war situations already, so each
        /// page's first pick has them.</summary>
        public static string Noon(params string[] oldNew)
        {
            string text = ProgramHarness.Scenario(new[] { Ping, "\"serverTime\":\"1767240000000\"" }.Concat(oldNew).ToArray());
            string heroes = string.Concat(Regex.Matches(text, "push SCHeroUpdate {\"hero\":{\"idx\":[456],.*\n").Cast<Match>().Take(3).Select(m => m.Value));
            return text.Replace("{\"buff\":1}\n", "{\"buff\":1}\n" + heroes);
        }

        /// <summary>Waits for the panel and the war situations, troops and heroes pushed when the pages got
        /// the player, then opens the tab and returns its page.</summary>
        public static Control Open(ProgramHarness h, string tab)
        {
            Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");
            Assert.True(h.WaitUntil(() => h.Player.Map.GetCityInfoByID(129).citySituationVo != null
                && h.Player.m_NationWarInfo.myTroops.Count >= 3 && h.Player.DataManager.Heroes.Count == 6), "war situations, troops and heroes pushed");
            return PageJobs.Tab(h, tab);
        }

        public static T Get<T>(ProgramHarness h, Control page, string name) where T : Control
        {
            return h.Ui(() => (T)page.Controls.Find(name, true)[0]);
        }

        public static void Do(ProgramHarness h, Action a)
        {
            h.Ui(() => { a(); return 0; });
        }

        /// <summary>The bodies of the requests the stand-in got for this action.</summary>
        public static string[] Sent(ProgramHarness h, string action)
        {
            return h.Requests.Where(r => r.StartsWith(action + " ")).Select(r => r.Substring(action.Length + 1)).ToArray();
        }

        /// <summary>Answers Yes to the program's questions (message boxes).</summary>
        public static bool Yes(Form f)
        {
            if (f.GetType().Name != "MessageBoxForm")
            {
                return false;
            }
            f.DialogResult = DialogResult.Yes;
            return true;
        }
    }

    public class CorpWarJobTests
    {
        [Fact]
        public void NorthMarchJoinsWithTheChosenFormationFirstAndShowsTheWeather()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon()))
            {
                Control page = WarPages.Open(h, "势力城战");
                Assert.Equal("兵种限制：骑兵", WarPages.Get<Label>(h, page, "labelNorthMarchLimit").Text);

                // slot 1 automatic, slot 2 a formation of five (曹仁 leads), slots 3 and 4 off
                Formation f = new Formation() { name = "北伐阵", chief = 3 };
                int[] heroes = { 3, 6, 5, 4, 1 };
                for (int i = 0; i < heroes.Length; i++)
                {
                    f.PosVoList.Add(new HeroSlotVo(-2 - i, 0, heroes[i]));
                }
                h.Player.Formations.SaveFormation(f);
                WarPages.Do(h, () =>
                {
                    ((PageCorp)page).RefreshZhenCombos();
                    WarPages.Get<ComboBox>(h, page, "combNorthMarch2").SelectedItem = f;
                    WarPages.Get<CheckBox>(h, page, "chkAutoJoinXiongnu").Checked = true;
                });

                Assert.True(h.WaitForRequest("NorthMarch.leaveWar"), "left the march");
                string[] sent = WarPages.Sent(h, "NorthMarch.sendTroops");
                Assert.True(2 == sent.Length, h.LogBox);
                Assert.StartsWith("{\"type\":\"NORTH_WAR\",\"cityId\":129,\"save\":{\"chief\":3,\"heros\":[{\"index\":3,", sent[0]);
                Assert.Contains("\"heros\":[{\"index\":2,", sent[1]);
                Assert.Contains("成功派遣一支队伍加入北伐匈奴，英雄列表：许褚, 徐晃, 曹仁, 典韦, 张辽", h.LogBox);
            }
        }

        [Fact]
        public void CityWarDefendsTheCorpsCityTheNpcAttacksUntilTheWarEnds()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon()))
            {
                Control page = WarPages.Open(h, "势力城战");
                Assert.Equal(3, h.Ui(() => WarPages.Get<ListView>(h, page, "lsvCorpState").Items.Count));
                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, page, "chkAutoNationWar").Checked = true);

                Assert.True(h.WaitForLog("成功派遣一支防守队伍到<许昌>，英雄列表："), h.LogBox);
                Assert.True(h.WaitForRequest("NationalWar.leaveWar"));
                Assert.Equal(new[] { "{\"cityId\":4,\"side\":\"RIGHT\"}" }, WarPages.Sent(h, "NationalWar.chooseSide"));
                Assert.StartsWith("{\"type\":\"NATIONAL_WAR\",\"cityId\":4,", WarPages.Sent(h, "NationalWar.sendTroops").Single());
                Assert.True(h.Client.PausePersonalWar);
                Assert.True(h.WaitUntil(() => h.Ui(() => WarPages.Get<ListView>(h, page, "lstMyTroops").Items.Cast<ListViewItem>()
                    .Any(i => i.SubItems[0].Text == "守" && i.SubItems[1].Text == "许昌"))), "troop listed");

                // a situation update while the battle goes on does not end it; the war's result does, and
                // lets personal war run again
                h.Server.SendPush("{\"_type\":\"SCCitySituation\",\"st\":{\"id\":4,\"owner\":\"桃园\",\"st\":\"STARTED\",\"startT\":1767240900,\"attCorps\":\"黄巾军\"}}");
                h.Server.SendPush("{\"_type\":\"SCNationalWarResult\",\"city\":\"许昌\",\"winSide\":\"RIGHT\",\"attCorps\":\"黄巾军\",\"defCorps\":\"桃园\"}");
                Assert.True(h.WaitForLog("<许昌>城战结束，防守方<桃园>获得胜利"), h.LogBox);
                Assert.DoesNotMatch("<许昌>城战结束(?!，)", h.LogBox);
                Assert.False(h.Client.PausePersonalWar);
            }
        }

        [Fact]
        public void WhitelistsSetInTheDialogKeepTheDefenceAwayAndTheAttackFollowsTheCorps()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon()))
            {
                Control page = WarPages.Open(h, "势力城战");
                // 高级设置 of the defence: no troops to 许昌, nor against the corps 董卓
                h.Answer = f =>
                {
                    NationWarSettingDlg dlg = f as NationWarSettingDlg;
                    if (dlg == null) return false;
                    CheckedListBox cities = (CheckedListBox)dlg.Controls.Find("lstCities", true)[0];
                    CheckedListBox corps = (CheckedListBox)dlg.Controls.Find("lstCorps", true)[0];
                    cities.SetItemChecked(cities.Items.IndexOf("许昌"), true);
                    corps.SetItemChecked(corps.Items.IndexOf("董卓"), true);
                    dlg.DialogResult = DialogResult.OK;
                    return true;
                };
                WarPages.Do(h, () => WarPages.Get<Button>(h, page, "btnRightSetting").PerformClick());
                Assert.Equal("许昌", WarPages.Get<Label>(h, page, "labelRightCityList").Text);
                Assert.Equal("董卓", WarPages.Get<Label>(h, page, "labelRightCorpList").Text);
                h.Answer = null;

                WarPages.Do(h, () =>
                {
                    WarPages.Get<CheckBox>(h, page, "chkDefFromOtherCorp").Checked = true;
                    WarPages.Get<CheckBox>(h, page, "chkAttachWithCorp").Checked = true;
                    WarPages.Get<CheckBox>(h, page, "chkAutoNationWar").Checked = true;
                });

                Assert.True(h.WaitForLog("成功派遣一支进攻队伍到<陈留>"), h.LogBox);
                Assert.True(h.WaitForRequest("NationalWar.leaveWar"));
                Assert.Equal(new[] { "{\"cityId\":5}" }, WarPages.Sent(h, "NationalWar.enterWar"));
                Assert.Equal(new[] { "{\"cityId\":5,\"side\":\"LEFT\"}" }, WarPages.Sent(h, "NationalWar.chooseSide"));
            }
        }

        [Fact]
        public void TimeFirstRecallsATroopWhoseWarStartsTwentyMinutesLater()
        {
            // A defence troop of ours waits in 长安, whose war starts at 12:50, 35 minutes after 许昌's
            string troops = "push SCMyTroops {\"trps\":[{\"uid\":\"T1\"";
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon(
                "\"startT\":1767241500", "\"startT\":1767243000",
                troops, "push SCMyTroops {\"trps\":[{\"uid\":\"W0\",\"city\":2,\"sd\":\"RIGHT\",\"heros\":[]},{\"uid\":\"T1\"")))
            {
                Control page = WarPages.Open(h, "势力城战");

                // 时间优先 off: the troop stays, so the one slot is taken
                WarPages.Do(h, () =>
                {
                    WarPages.Get<CheckBox>(h, page, "chkTimeFirst").Checked = false;
                    WarPages.Get<CheckBox>(h, page, "chkAutoNationWar").Checked = true;
                });
                Thread.Sleep(1500);
                Assert.False(h.WaitForRequest("NationalWar.enterWar", 0));

                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, page, "chkTimeFirst").Checked = true);
                Assert.True(h.WaitForLog("成功派遣一支防守队伍到<许昌>"), h.LogBox);
                Assert.Equal(new[] { "{\"cityId\":2}" }, WarPages.Sent(h, "NationalWar.retreatAllTroops"));
                Assert.Equal(new[] { "{\"cityId\":2}", "{\"cityId\":4}" }, WarPages.Sent(h, "NationalWar.enterWar"));
            }
        }

        [Fact]
        public void WhilePersonalWarRunsTheCityWarOnlyJoinsWarsWithinTheBuffTime()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon()))
            {
                Control personal = WarPages.Open(h, "个人城战");
                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, personal, "chkAutoPersonalWar").Checked = true);
                Assert.True(h.WaitForLog("当前没有符合攻击条件的城市"), h.LogBox);

                // 许昌's war starts in 15 minutes: not within 10 minutes, within half an hour
                Control page = WarPages.Open(h, "势力城战");
                ComboBox buff = WarPages.Get<ComboBox>(h, page, "combWarBuffSec");
                CheckBox auto = WarPages.Get<CheckBox>(h, page, "chkAutoNationWar");
                WarPages.Do(h, () => auto.Checked = true);
                Thread.Sleep(1500);
                Assert.False(h.WaitForRequest("NationalWar.enterWar", 0));

                WarPages.Do(h, () =>
                {
                    auto.Checked = false;
                    buff.SelectedIndex = 1;
                    auto.Checked = true;
                });
                Assert.True(h.WaitForLog("成功派遣一支防守队伍到<许昌>"), h.LogBox);
            }
        }

        [Fact]
        public void OutsideWarHoursNeitherWarSendsTroops()
        {
            // 05:00 Beijing time
            string scenario = WarPages.Noon("\"serverTime\":\"1767240000000\"", "\"serverTime\":\"1767214800000\"");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                Control personal = WarPages.Open(h, "个人城战");
                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, personal, "chkAutoPersonalWar").Checked = true);
                Control page = WarPages.Open(h, "势力城战");
                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, page, "chkAutoNationWar").Checked = true);

                Assert.True(h.WaitUntil(() => h.LogBox.Split('\n').Count(l => l.Contains("当前不是国战时间，自动城战将在")) == 2), h.LogBox);
                Thread.Sleep(1500);
                Assert.False(h.WaitForRequest("World.citySituationDetail", 0));
                Assert.False(h.WaitForRequest("Corps.getNationalRank", 0));
            }
        }

        [Fact]
        public void ARefusedTroopLeavesTheWarAndTheReserveGetsOne()
        {
            // The troop refused and no troop list pushed after it
            string sent = "{\"troops\":{\"id\":21,", push = "push SCMyTroops {\"trps\":[{\"uid\":\"W1\"";
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon(sent, "{\"style\":\"ERROR\",\"message\":\"兵力不足\",\"x\":{\"id\":21,", push, "# " + push)))
            {
                Control page = WarPages.Open(h, "势力城战");
                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, page, "chkAutoNationWar").Checked = true);

                Assert.True(h.WaitForLog("攻城略地成功派遣一支队伍"), h.LogBox);
                Assert.DoesNotContain("成功派遣一支防守队伍", h.LogBox);
                Assert.Equal(new[] { "{\"cityId\":4}" }, WarPages.Sent(h, "NationalWar.leaveWar"));
                Assert.Single(WarPages.Sent(h, "NationalWar.sendCorpsReserveTroops"));
                Assert.False(h.Client.PausePersonalWar);
            }
        }

        [Fact]
        public void RecallsOneTroopThenAllDefenceThenAllAttack()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon(), answer: WarPages.Yes))
            {
                Control page = WarPages.Open(h, "势力城战");
                ListView troops = WarPages.Get<ListView>(h, page, "lstMyTroops");
                Assert.True(h.WaitUntil(() => h.Ui(() => troops.Items.Count == 3)), "troops listed");

                // the first row (T1, attack, 洛阳) is selected
                WarPages.Do(h, () => WarPages.Get<Button>(h, page, "btnRetreatTroop").PerformClick());
                Assert.True(h.WaitForLog("成功召回一支队伍"), h.LogBox);
                Assert.True(h.WaitUntil(() => h.Ui(() => troops.Items.Count == 2)), "one recalled");

                WarPages.Do(h, () => WarPages.Get<Button>(h, page, "btnRetreatAllRightTroop").PerformClick());
                Assert.True(h.WaitUntil(() => h.Ui(() => troops.Items.Count == 1 && troops.Items[0].Text == "攻")), "defence recalled");

                WarPages.Do(h, () => WarPages.Get<Button>(h, page, "btnRetreatAllLeftTroops").PerformClick());
                Assert.True(h.WaitUntil(() => h.Ui(() => troops.Items.Count == 0)), "attack recalled");
                Assert.Equal(3, WarPages.Sent(h, "NationalWar.retreatAllTroops").Count(b => b == "{\"cityId\":1}"));
            }
        }
    }

    public class PersonalWarJobTests
    {
        [Fact]
        public void AttacksTheCitiesOfTheTargetCorps()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon()))
            {
                Control page = WarPages.Open(h, "个人城战");
                ListView targets = WarPages.Get<ListView>(h, page, "lsvTarget");
                WarPages.Do(h, () =>
                {
                    WarPages.Get<ComboBox>(h, page, "combTargetClass").SelectedItem = "董卓";
                    WarPages.Get<Button>(h, page, "btnAddShopItem").PerformClick();
                });
                Assert.Equal("攻击|势力<董卓>所属的城|陈留, 宛城", h.Ui(() => string.Join("|",
                    targets.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));

                WarPages.Do(h, () => WarPages.Get<CheckBox>(h, page, "chkAutoPersonalWar").Checked = true);
                Assert.True(h.WaitForLog("成功派遣一支进攻队伍到<陈留>"), h.LogBox);
                Assert.True(h.WaitForRequest("NationalWar.leaveWar"));
                Assert.Contains("当前没有符合防守条件的城市", h.LogBox);
                Assert.Equal(new[] { "{\"cityId\":5,\"side\":\"LEFT\"}" }, WarPages.Sent(h, "NationalWar.chooseSide"));
                Assert.True(h.Client.PauseCorpWar);
            }
        }

        [Fact]
        public void TargetsAreAddedOnceMovedRefreshedRemovedAndCleared()
        {
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon(), answer: WarPages.Yes))
            {
                Control page = WarPages.Open(h, "个人城战");
                PagePersonalWar war = (PagePersonalWar)page;
                ListView targets = WarPages.Get<ListView>(h, page, "lsvTarget");
                ComboBox action = WarPages.Get<ComboBox>(h, page, "combActionType");
                ComboBox target = WarPages.Get<ComboBox>(h, page, "combTargetClass");
                ComboBox item = WarPages.Get<ComboBox>(h, page, "combTargetItem");
                Func<string> rows = () => h.Ui(() => string.Join(";", targets.Items.Cast<ListViewItem>().Select(i =>
                    (i.Checked ? "+" : "-") + string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)))));
                Action<string> click = name => WarPages.Get<Button>(h, page, name).PerformClick();

                WarPages.Do(h, () =>
                {
                    item.SelectedItem = "陈留";
                    click("btnAddShopItem");
                    action.SelectedIndex = 1;
                    target.SelectedItem = "董卓";
                    click("btnAddShopItem");
                });
                Assert.Equal("+防守|势力<董卓>所属的城|陈留, 宛城;+攻击|指定城市|陈留", rows());

                // the same target again: no new row, ticked again and selected
                WarPages.Do(h, () =>
                {
                    targets.Items[1].Checked = false;
                    action.SelectedIndex = 0;
                    target.SelectedIndex = 0;
                    item.SelectedItem = "陈留";
                    click("btnAddShopItem");
                });
                Assert.Equal("+防守|势力<董卓>所属的城|陈留, 宛城;+攻击|指定城市|陈留", rows());

                WarPages.Do(h, () => click("btnMoveUp"));
                Assert.Equal("True#0#0#陈留|True#1#1#董卓", h.Ui(() => war.SaveTargetItemToSetting()));
                WarPages.Do(h, () => click("btnMoveDown"));
                Assert.Equal("True#1#1#董卓|True#0#0#陈留", h.Ui(() => war.SaveTargetItemToSetting()));

                // 董卓 takes 许昌: the corps' cities are read again on 刷新
                h.Server.SendPush("{\"_type\":\"SCCitySituation\",\"st\":{\"id\":4,\"owner\":\"董卓\",\"st\":\"IDLE\",\"startT\":0}}");
                Assert.True(h.WaitUntil(() => h.Player.Map.GetCityInfoByID(4).citySituationVo.owner == "董卓"), "push");
                Assert.Equal("+防守|势力<董卓>所属的城|陈留, 宛城;+攻击|指定城市|陈留", rows());
                WarPages.Do(h, () => click("btnRefresh"));
                Assert.Equal("+防守|势力<董卓>所属的城|许昌, 陈留, 宛城;+攻击|指定城市|陈留", rows());

                WarPages.Do(h, () => click("btnRemoveShopItem"));
                Assert.Equal("True#1#1#董卓", h.Ui(() => war.SaveTargetItemToSetting()));
                WarPages.Do(h, () => click("btnRemoveAllShoppingItems"));
                Assert.Equal("", rows());
                Assert.Equal("", h.Ui(() => war.SaveTargetItemToSetting()));
            }
        }

        [Fact]
        public void PausesAtTheFoodFloorStopsAtTheKillCapAndDefendsBeforeAttacking()
        {
            // a personal war (no corps) under way in 陈留; both limits stored changed but switched off
            string setting = "<setting><个人城战><txtFoodlimit>300000</txtFoodlimit><txtMaxZhanji>100</txtMaxZhanji>"
                + "<chkFoodLimit>False</chkFoodLimit><chkMaxZhanji>False</chkMaxZhanji></个人城战></setting>";
            using (ProgramHarness h = new ProgramHarness(WarPages.Noon("\"startT\":1767241200,\"attCorps\":\"桃园\",\"attFlag\":\"桃\"", "\"startT\":1767239400"), settingXml: setting))
            {
                Control page = WarPages.Open(h, "个人城战");
                PersonalCityWarAction war = (PersonalCityWarAction)typeof(PagePersonalWar).GetField("m_WorkPersonalWar",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
                Assert.Equal(0, war.FoodLimit);
                Assert.Equal(999, war.MaxZhanji);
                CheckBox auto = WarPages.Get<CheckBox>(h, page, "chkAutoPersonalWar");
                CheckBox food = WarPages.Get<CheckBox>(h, page, "chkFoodLimit");
                CheckBox kills = WarPages.Get<CheckBox>(h, page, "chkMaxZhanji");
                ComboBox action = WarPages.Get<ComboBox>(h, page, "combActionType");
                ComboBox item = WarPages.Get<ComboBox>(h, page, "combTargetItem");
                WarPages.Do(h, () =>
                {
                    item.SelectedItem = "许昌";
                    WarPages.Get<Button>(h, page, "btnAddShopItem").PerformClick();
                    action.SelectedIndex = 1;
                    item.SelectedItem = "陈留";
                    WarPages.Get<Button>(h, page, "btnAddShopItem").PerformClick();
                });

                // food below the floor of 200000
                WarPages.Do(h, () => { food.Checked = true; auto.Checked = true; });
                Assert.True(h.WaitForLog("根据设置暂停个人城战，2小时后再试"), h.LogBox);

                // 120 kills, over the cap of 30
                WarPages.Do(h, () => { auto.Checked = false; food.Checked = false; kills.Checked = true; auto.Checked = true; });
                Assert.True(h.WaitForLog("个人杀敌达到120，根据设置停止个人城战"), h.LogBox);
                Assert.False(h.WaitForRequest("World.citySituationDetail", 0));

                // 陈留 is defended; its troop fills the one slot, so 许昌 is not attacked
                WarPages.Do(h, () => { auto.Checked = false; kills.Checked = false; auto.Checked = true; });
                Assert.True(h.WaitForLog("成功派遣一支防守队伍到<陈留>"), h.LogBox);
                Thread.Sleep(2500);
                Assert.Equal(new[] { "{\"cityId\":5}" }, WarPages.Sent(h, "NationalWar.enterWar"));
                Assert.Equal(new[] { "{\"cityId\":5,\"side\":\"RIGHT\"}" }, WarPages.Sent(h, "NationalWar.chooseSide"));
            }
        }
    }
}
