/*
 * The player's hero store: the hero list as the server last sent it, kept sorted by power (the
 * strongest first, as PickHeroesByPower expects), with lookup by hero index. The full list and
 * single-hero updates are merged by idx, so a known hero keeps its object. Callers lock the list
 * while they walk it.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 武将数据
    /// </summary>
    class PlayerDataManager
    {
        // 武将列表
        public List<HeroInfo> pio4572451 = new List<HeroInfo>();

        // 根据武将Index获取武将信息
        public HeroInfo tyu4578707(int idx)
        {
            lock (pio4572451)
            {
                foreach (HeroInfo hero in pio4572451)
                {
                    if (hero.idx == idx)
                    {
                        return hero;
                    }
                }
            }
            return null;
        }

        // 武将列表
        public void uty4593901(MissionHerosVo heroes)
        {
            if (heroes.heros == null)
                return;

            lock (pio4572451)
            {
                foreach (object obj in heroes.heros)
                {
                    Merge(obj as HeroInfo);
                }
                pio4572451.Sort(ComparePower);
            }
        }

        // 升级等刷新单个武将
        public void uty4593901(HeroInfo hero)
        {
            lock (pio4572451)
            {
                Merge(hero);
                pio4572451.Sort(ComparePower);
            }
        }

        private void Merge(HeroInfo hero)
        {
            if (hero == null)
                return;

            foreach (HeroInfo item in pio4572451)
            {
                if (item.idx == hero.idx)
                {
                    GameUtils.CopyMatchingMembers(hero, item);
                    return;
                }
            }
            pio4572451.Add(hero);
        }

        private static int ComparePower(HeroInfo a, HeroInfo b)
        {
            return b.power.CompareTo(a.power);
        }
    }
}
