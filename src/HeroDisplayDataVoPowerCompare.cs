/*
 * The order of the hero store (PlayerDataManager): the strongest hero first, as the pages that pick
 * heroes by power expect.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 武将按战力从高到低排序
    /// </summary>
    class HeroDisplayDataVoPowerCompare : IComparer<HeroInfo>
    {
        public int Compare(HeroInfo x, HeroInfo y)
        {
            return y.power.CompareTo(x.power);
        }
    }
}
