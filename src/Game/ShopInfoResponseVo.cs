/*
 * Shop reply whose items array is parsed as ShopItemVo entries, a type registered in the
 * constructor. refreshTimes starts at 999 before any parsing, while the other counters start at
 * zero.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class ShopInfoResponseVo : JsonModel
    {
        public int buyTimes;
        public Array items;
        public int refreshSeconds;
        public int refreshTimes = 0x3e7;
        public int todayTimes;
        public string type;

        public ShopInfoResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(ShopItemVo));
        }
    }
}
