/*
 * The city war's attack and defence options: NationWarCheckFilter pairs the on/off flag of one
 * option checkbox with the test a contested city must pass for it. NationWarCityComparer orders
 * the contested cities, the war that starts first is tried first.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 城战攻防类型
    /// </summary>
    class NationWarCheckFilter
    {
        public delegate bool CheckNationWarHandler(CityInfo cityInfo);

        // 是否选中
        public bool ShouldCheck;
        // 城市是否符合该类型
        public CheckNationWarHandler CheckCallback;

        public NationWarCheckFilter(bool shouldCheck, CheckNationWarHandler callback)
        {
            ShouldCheck = shouldCheck;
            CheckCallback = callback;
        }
    }

    /// <summary>
    /// 战事开始早的城市优先
    /// </summary>
    class NationWarCityComparer : IComparer<CityInfo>
    {
        #region IComparer<CityInfo> 成员

        public int Compare(CityInfo x, CityInfo y)
        {
            int n = x.citySituationVo.startT - y.citySituationVo.startT;
            return n != 0 ? n : x.id - y.id;
        }

        #endregion
    }
}
