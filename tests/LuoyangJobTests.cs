/*
 * The 洛阳事务 tab's jobs run as a user runs them (ProgramHarness, PageDriver): the free feasts and
 * the inn's wine (on from the start), all strong-wine feasts, the market's silver and food buttons
 * and the gold trades up to the set counts, and shop buying from the item list in the chosen shops.
 */
using System;
using System.Windows.Forms;
using KingAssist.Config;
using Xunit;

namespace KingAssist.Tests
{
    public class LuoyangJobTests
    {
        static readonly Func<Form, bool> Yes = f => { f.DialogResult = DialogResult.Yes; return true; };

        [Fact]
        public void FreeFeastsAndTheInnRunWhenDueAndAllStrongWineGoesToFeasts()
        {
            string scenario = ProgramHarness.Scenario(
                "{\"commonLeftTimes\":5,\"commonLeftSeconds\":1800,\"goldLeftSeconds\":7200}",
                "{\"commonLeftTimes\":5,\"commonLeftSeconds\":0,\"goldLeftSeconds\":0}\n{\"commonLeftTimes\":4,\"commonLeftSeconds\":1800,\"goldLeftSeconds\":7200}",
                "{\"wineTms\":1,", "{\"wineTms\":0,\"maxTms\":3,\"NextTime\":0,\"whs\":[],\"wineConsume\":0}\n{\"wineTms\":1,",
                "\"n\":3,\"nm\":\"烈酒\"", "\"n\":25,\"nm\":\"烈酒\"");
            using (ProgramHarness h = new ProgramHarness(scenario, answer: Yes))
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                Assert.True(h.WaitForLog("下次免费酒宴将在00:10:01以后进行"), h.LogBox);
                // Lower-cased: JsonModel writes a bool as .NET prints it (True).
                Assert.Equal(new[] { "hero.feasthero {\"free\":true,\"type\":\"common_five\"}", "hero.feasthero {\"free\":true,\"type\":\"gold_one\"}" },
                    Array.ConvertAll(h.Sent("Hero.feastHero"), r => r.ToLowerInvariant()));
                Assert.Single(h.Sent("Hero.wineHero"));
                string log = h.LogBox;
                Assert.Contains("成功完成一次免费酒宴", log);
                Assert.Contains("成功完成一次免费盛宴", log);
                Assert.Contains("成功完成一次客栈免费煮酒论英雄", log);

                // 25 烈酒: two paid feasts of ten.
                h.Ui(() => { PageDriver.Ctl<Button>(page, "btnDoJiuyan").PerformClick(); return 0; });
                Assert.True(h.WaitUntil(() => h.Sent("Hero.feastHero").Length == 4));
                Assert.Equal("hero.feasthero {\"free\":false,\"type\":\"common_five\"}", h.Sent("Hero.feastHero")[3].ToLowerInvariant());
                Assert.True(h.WaitForLog("成功完成一次酒宴"));
            }
        }

        [Fact]
        public void NoFeastIsSentBeforeItsTimeOrWithFewerThanTenStrongWines()
        {
            using (ProgramHarness h = new ProgramHarness(null, answer: Yes))
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                Assert.True(h.WaitForLog("下次免费酒宴将在00:10:01以后进行"), h.LogBox);
                h.Ui(() => { PageDriver.Ctl<Button>(page, "btnDoJiuyan").PerformClick(); return 0; });
                Assert.True(h.WaitForLog("烈酒不足"));
                Assert.Empty(h.Sent("Hero.feastHero"));
                Assert.Empty(h.Sent("Hero.wineHero"));
            }
        }

        [Fact]
        public void TheMarketButtonsBuyOnceEachAndGoldTradingBuysFoodThenSilverUpToTheSetCounts()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                h.Ui(() =>
                {
                    PageDriver.Ctl<Button>(page, "btnBuySilver").PerformClick();
                    PageDriver.Ctl<Button>(page, "btnBuyFood").PerformClick();
                    return 0;
                });
                Assert.True(h.WaitForLog("成功购买一次粮草"), h.LogBox);
                Assert.Contains("成功购买一次银两", h.LogBox);

                h.Ui(() =>
                {
                    PageDriver.Ctl<TextBox>(page, "txtBuyFoodTimes").Text = "2";
                    PageDriver.Ctl<CheckBox>(page, "chkTradeResource").Checked = true;
                    return 0;
                });
                Assert.True(h.WaitUntil(() => h.Sent("Shop.tradeResource").Length == 5));
                Assert.Equal(new[] { "SILVER", "FOOD", "FOOD", "FOOD", "SILVER" },
                    Array.ConvertAll(h.Sent("Shop.tradeResource"), r => r.Substring(r.IndexOf(":\"") + 2).TrimEnd('"', '}')));
                Assert.Equal(2, h.Sent("Vip.vipPrivilegeLevel").Length);
                Assert.Empty(h.Dialogs);
            }
        }

        [Fact]
        public void TradesStopAtTheDaysLimitAndAskBeforePayingGold()
        {
            string scenario = ProgramHarness.Scenario(
                "{\"food\":0,\"silver\":0,\"foodCanBuyTimes\":3,\"silverCanBuyTimes\":3,\"freeFood\":1,\"freeSilver\":1}",
                "{\"food\":3,\"silver\":1,\"foodCanBuyTimes\":3,\"silverCanBuyTimes\":3,\"freeFood\":0,\"freeSilver\":0}");
            using (ProgramHarness h = new ProgramHarness(scenario))
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                // No free trade left: the question is answered no, so nothing is bought.
                h.Ui(() => { PageDriver.Ctl<Button>(page, "btnBuySilver").PerformClick(); return 0; });
                Assert.True(h.WaitUntil(() => h.Dialogs.Count == 1));
                Assert.Contains("免费次数已用光，你确定要使用黄金购买吗？", h.Dialogs[0]);

                h.Answer = Yes;
                h.Ui(() => { PageDriver.Ctl<Button>(page, "btnBuyFood").PerformClick(); return 0; });
                Assert.True(h.WaitForLog("今日购买次数已用光"));

                // Food is at the day's three; silver goes from one done to the set two.
                h.Ui(() =>
                {
                    PageDriver.Ctl<TextBox>(page, "txtBuySileverTimes").Text = "2";
                    PageDriver.Ctl<TextBox>(page, "txtBuyFoodTimes").Text = "5";
                    PageDriver.Ctl<CheckBox>(page, "chkTradeResource").Checked = true;
                    return 0;
                });
                Assert.True(h.WaitForLog("成功购买一次银两"));
                Assert.Equal(new[] { "Shop.tradeResource {\"resouce\":\"SILVER\"}" }, h.Sent("Shop.tradeResource"));
            }
        }

        [Fact]
        public void ShopBuyingBuysListedItemsBelowTheirStockTargets()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                h.Ui(() =>
                {
                    AddShopItem(page, "经验书", "10");     // 5 in the bag
                    AddShopItem(page, "粮草", "61500");    // 61000, sold by the thousand
                    AddShopItem(page, "铁剑", "5");
                    AddShopItem(page, "皮甲", "5");
                    PageDriver.Ctl<Button>(page, "btnRemoveShopItem").PerformClick();   // the row just added stays selected
                    PageDriver.Ctl<CheckBox>(page, "chkAutoShopping").Checked = true;
                    return 0;
                });
                Assert.Equal(3, h.Ui(() => PageDriver.Ctl<ListView>(page, "lsvShoppingItems").Items.Count));

                Assert.True(h.WaitForLog("下次商店购买将在01:00:00以后进行"), h.LogBox);
                Assert.Equal(new[] { "Shop.buyShopItem {\"type\":\"GOODS\",\"idx\":0}", "Shop.buyShopItem {\"type\":\"ARMAMENT\",\"idx\":0}" },
                    h.Sent("Shop.buyShopItem"));
                string log = h.LogBox;
                Assert.Contains("<杂货铺>商品列表：[经验书X1 5银两][粮草X1000 0银两]", log);
                Assert.Contains("<经验书>购买成功", log);
                Assert.Contains("<粮草>购买后超过库存上限，此次不买！", log);
                Assert.Contains("<铁剑>购买失败", log);   // the reply names another purchase
                Assert.DoesNotContain("<皮甲>", log);
                Assert.Empty(h.Sent("Shop.refreshShop"));
            }
        }

        [Fact]
        public void OnlyTheChosenShopsAreRefreshed()
        {
            using (ProgramHarness h = new ProgramHarness(ProgramHarness.Scenario("\"refreshSeconds\":3600,\"refreshTimes\":1,\"todayTimes\":0,\"items\":[{\"config\":1,",
                "\"refreshSeconds\":3600,\"refreshTimes\":0,\"todayTimes\":0,\"items\":[{\"config\":1,")))
            {
                LuoyangAffairPage page = PageDriver.Open<LuoyangAffairPage>(h);
                h.Ui(() =>
                {
                    AddShopItem(page, "经验书", "10");
                    PageDriver.Ctl<CheckBox>(page, "chkGOODS").Checked = true;
                    PageDriver.Ctl<CheckBox>(page, "chkAutoShopping").Checked = true;
                    return 0;
                });
                Assert.True(h.WaitForLog("下次商店购买将在01:00:00以后进行"), h.LogBox);
                Assert.Contains("\"type\":\"GOODS\"", Assert.Single(h.Sent("Shop.refreshShop")));
                Assert.Contains("成功刷新一次杂货铺", h.LogBox);
            }
        }

        // Picks the item (all classes) and 银两 as its currency, types the stock target and adds it.
        static void AddShopItem(LuoyangAffairPage page, string item, string target)
        {
            PageDriver.Ctl<ComboBox>(page, "combTargetClass").SelectedIndex = 0;
            ComboBox items = PageDriver.Ctl<ComboBox>(page, "combTargetItem");
            foreach (ItemConfig config in items.Items)
            {
                if (config.showName == item) items.SelectedItem = config;
            }
            PageDriver.Ctl<ComboBox>(page, "combBuyResource").SelectedItem = "银两";
            PageDriver.Ctl<TextBox>(page, "txtShopItemTargetNum").Text = target;
            PageDriver.Ctl<Button>(page, "btnAddShopItem").PerformClick();
        }
    }
}
