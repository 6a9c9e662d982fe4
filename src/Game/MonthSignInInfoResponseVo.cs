/*
 * Monthly sign-in reply with two typed arrays: auItems holds DispAddUpItemVo entries and msItems
 * holds DispMonthSignInItemVo entries, and both types are registered in the constructor. It also
 * carries gold and mendGold amounts, a gold reward package, a hasGold flag, and startTime and
 * today values.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class MonthSignInInfoResponseVo : JsonModel
    {
        public Array auItems;
        public int gold;
        public DisplayRewardPackageVo goldRwd;
        public bool hasGold;
        public int mendGold;
        public Array msItems;
        public int startTime;
        public int today;
        public static object keyTypeMap;

        public MonthSignInInfoResponseVo()
        {
            this.m_ArrayDict.Add("auItems", typeof(DispAddUpItemVo));
            this.m_ArrayDict.Add("msItems", typeof(DispMonthSignInItemVo));
        }
    }
}
