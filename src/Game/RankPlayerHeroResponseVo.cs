/*
 * Ranking reply listing RankPlayerHeroItemVo entries, plus the player's own total power and rank
 * number; the item type is registered before any parse.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class RankPlayerHeroResponseVo : JsonModel
    {
        public Array items;
        public int myAllPower;
        public int myRankNo;

        public RankPlayerHeroResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(RankPlayerHeroItemVo));
        }
    }
}
