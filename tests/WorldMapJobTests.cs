/*
 * 世界地图 (jobs 38-39) through the program as it joins itself (ProgramHarness): the map drawn with
 * the player's city, the wheel zoom around the pointer, the search by name, hero or spell code, the
 * city menu (what it offers per city) and its runs: go there, the bandit sweep and hero visit
 * dialogs, adding a personal-war target. PageJobs holds the few steps the page tests share:
 * showing a tab as a user clicks it, reaching a page's controls (the log box and the requests are the harness's).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using KingAssist.Game;
using Xunit;

namespace KingAssist.Tests
{
    static class PageJobs
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, All).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, All).Invoke(o, args);
        }

        /// <summary>Logs in, waits for the assist panel and shows the tab as a user clicks it.</summary>
        public static Control Tab(ProgramHarness h, string name)
        {
            Assert.True(h.WaitUntil(() => h.Ui(() => h.Form.m_AssistPage.Enabled)), "assist panel enabled");
            return h.Ui(() =>
            {
                TabPage page = h.Form.m_AssistPage.MainTab.TabPages.Cast<TabPage>().First(p => p.Text == name);
                h.Form.m_AssistPage.MainTab.SelectedTab = page;
                return page.Controls[0];
            });
        }

        /// <summary>A formation of the player's as the formation editor saves it, then the lists refreshed.</summary>
        public static void AddFormation(ProgramHarness h, FormationRegistry registry, string name, params int[] heroes)
        {
            Formation z = new Formation();
            z.name = name;
            z.chief = heroes[0];
            for (int i = 0; i < heroes.Length; i++)
            {
                z.PosVoList.Add(new HeroSlotVo(-2 - i, 0, heroes[i]));
            }
            registry.SaveFormation(z);
            h.Ui(() => { h.Form.m_AssistPage.buzhenDlg_ZhenxingListChanged(); return 0; });
        }
    }

    public class WorldMapJobTests
    {
        static PointF Screen(CityMapControl map, CityInfo city)
        {
            return (PointF)PageJobs.Call(map, "ToScreen", (float)city.x, (float)city.y);
        }

        // Centre of the pixels of the map drawn in this colour (the player's ring is red).
        static PointF Centre(ProgramHarness h, CityMapControl map, Func<Color, bool> colour)
        {
            return h.Ui(() =>
            {
                using (Bitmap bmp = new Bitmap(map.Width, map.Height))
                {
                    map.DrawToBitmap(bmp, new Rectangle(0, 0, map.Width, map.Height));
                    float x = 0, y = 0;
                    int n = 0;
                    for (int i = 0; i < bmp.Width; i++)
                    {
                        for (int j = 0; j < bmp.Height; j++)
                        {
                            if (colour(bmp.GetPixel(i, j)))
                            {
                                x += i;
                                y += j;
                                n++;
                            }
                        }
                    }
                    return n == 0 ? PointF.Empty : new PointF(x / n, y / n);
                }
            });
        }

        static bool Red(Color c)
        {
            return c.R > 200 && c.G < 60 && c.B < 60;
        }

        // Clicks the city on the map and returns the texts of the menu that opens.
        static string[] ClickCity(ProgramHarness h, CityMapControl map, CityInfo city)
        {
            return h.Ui(() =>
            {
                PointF p = Screen(map, city);
                PageJobs.Call(map, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0));
                return PageJobs.Get<ContextMenuStrip>(map, "m_CityMenu").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            });
        }

        static void ClickMenu(ProgramHarness h, CityMapControl map, string text)
        {
            h.Ui(() =>
            {
                PageJobs.Get<ContextMenuStrip>(map, "m_CityMenu").Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
                return 0;
            });
        }

        static void Near(PointF expected, PointF actual)
        {
            Assert.True(Math.Abs(expected.X - actual.X) < 2 && Math.Abs(expected.Y - actual.Y) < 2, expected + " != " + actual);
        }

        [Fact]
        public void TheMapShowsThePlayersCityZoomsAroundThePointerAndFindsCities()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                WorldMapPanel page = (WorldMapPanel)PageJobs.Tab(h, "世界地图");
                CityMapControl map = PageJobs.Get<CityMapControl>(page, "cityMap");
                CityInfo luoyang = h.Player.Map.GetCityInfoByID(1);
                CityInfo xuchang = h.Player.Map.GetCityInfoByID(4);
                CityInfo chenliu = h.Player.Map.GetCityInfoByID(5);

                Assert.Equal(7, h.Ui(() => PageJobs.Get<Dictionary<int, CityInfo>>(map, "m_CityDict").Count));
                Near(Screen(map, luoyang), Centre(h, map, Red));

                // The wheel zooms by a fifth per notch, keeping the city under the pointer in place.
                float scale = PageJobs.Get<float>(map, "m_fScale");
                PointF at = Screen(map, xuchang);
                h.Ui(() => PageJobs.Call(map, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, (int)at.X, (int)at.Y, 120)));
                Assert.Equal(scale * 1.2f, PageJobs.Get<float>(map, "m_fScale"), 3);
                Near(new PointF((int)at.X, (int)at.Y), Screen(map, xuchang));
                Near(Screen(map, luoyang), Centre(h, map, Red));

                // Search by resident hero, then by spell code; the found city is centred and framed.
                Func<string, string> search = key => h.Ui(() =>
                {
                    PageJobs.Get<TextBox>(page, "txtSearchCityKey").Text = key;
                    PageJobs.Get<Button>(page, "btnSearchCity").PerformClick();
                    return PageJobs.Get<Label>(page, "labelTipsInfo").Text;
                });
                Assert.StartsWith("陈留(良田):", search("典韦"));
                Assert.Contains("居住英雄: 典韦;", search("典韦"));
                Assert.Equal(5, PageJobs.Get<int>(map, "m_nFocusCity"));
                Near(new PointF(map.Width / 2.0f, map.Height / 2.0f), Screen(map, chenliu));
                Assert.StartsWith("许昌(繁华):", search("XC"));
                Assert.Equal(4, PageJobs.Get<int>(map, "m_nFocusCity"));

                // The menu offers sparring only where a hero lives and personal war only in small cities.
                Assert.Equal(new[] { "前往洛阳", "剿匪" }, ClickCity(h, map, luoyang));
                Assert.Equal(new[] { "前往陈留", "剿匪", "切磋英雄<典韦>", "添加个人城战(攻击)", "添加个人城战(防守)" }, ClickCity(h, map, chenliu));
            }
        }

        [Fact]
        public void TheCityMenuGoesThereSweepsBanditsVisitsItsHeroAndAddsAPersonalWarTarget()
        {
            using (ProgramHarness h = new ProgramHarness())
            {
                WorldMapPanel page = (WorldMapPanel)PageJobs.Tab(h, "世界地图");
                CityMapControl map = PageJobs.Get<CityMapControl>(page, "cityMap");
                CityInfo chenliu = h.Player.Map.GetCityInfoByID(5);
                PageJobs.AddFormation(h, h.Player.Formations, "阵1", 1, 2);
                List<string> asked = new List<string>();
                h.Answer = f =>
                {
                    if (!(f is VisitHeroDialog))
                    {
                        return false;
                    }
                    asked.Add(f.Text);
                    PageJobs.Get<NumericUpDown>(f, "numBattleTimes").Value = 3;
                    PageJobs.Get<Button>(f, "btnOK").PerformClick();
                    return true;
                };

                ClickCity(h, map, chenliu);
                ClickMenu(h, map, "前往陈留");
                Assert.Contains("World.go {\"path\":[1,3,4,5]}", h.Requests);
                Assert.True(h.WaitUntil(() => map.CurCity == 5), "the park push moves the player's ring");

                // 剿匪: the first fight is fought with the dialog's formation, the other two are swept.
                ClickCity(h, map, chenliu);
                ClickMenu(h, map, "剿匪");
                Assert.True(h.WaitForRequest("Rogue.startRogueGangKill"), "sweep");
                Assert.Contains("Rogue.startRogueKill {\"cityId\":5,\"rogueType\":\"NORMAL\"}", h.Requests);
                Assert.Contains("Campaign.saveFormation {\"chief\":1,\"heros\":[{\"index\":1,\"x\":-2,\"y\":0},{\"index\":2,\"x\":-3,\"y\":0}]}", h.Requests);
                Assert.Contains("Rogue.startRogueGangKill {\"cityId\":5,\"rogueType\":\"NORMAL\",\"rogueKillCount\":2}", h.Requests);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("完成2次普通剿匪扫荡")), h.LogBox);

                ClickCity(h, map, chenliu);
                ClickMenu(h, map, "切磋英雄<典韦>");
                Assert.True(h.WaitForRequest("Hero.matchHero"), "match");
                Assert.Contains("Hero.matchHero {\"heroName\":\"典韦\"}", h.Requests);
                Assert.True(h.WaitUntil(() => h.LogBox.Contains("切磋英雄战斗成功")), h.LogBox);

                ClickCity(h, map, chenliu);
                ClickMenu(h, map, "添加个人城战(攻击)");
                ListView targets = PageJobs.Get<ListView>(h.Form.m_AssistPage.PersonalWarPage, "lsvTarget");
                TroopTarget target = h.Ui(() => (TroopTarget)targets.Items[0].Tag);
                Assert.Equal("陈留", target.keyName);
                Assert.Equal(WarAction.Attack, target.action);
                Assert.Equal(new[] { "剿匪 - 陈留", "切磋英雄" }, asked);
                Assert.Empty(h.Dialogs);
            }
        }
    }
}
