/*
 * Holds arena data parsed from server replies: ArenaStatusVo carries the player's standing and
 * counters, and DisplayRankListVo carries a list of opponents.
 */
using System;
using KingAssist.Config;

namespace KingAssist.Game
{
    /// <summary>
    /// 竞技场排行信息
    /// </summary>
    class ArenaStatusVo : FrameWork.VoBase
    {
        public int rank;
        public int highest;
        public int leftTimes;
        public int resetTimes;
        public int Cooldown;
        public int coin;
        public int rwdRank;
    }

    class DisplayRankListVo : FrameWork.VoBase
    {
        public Array list;

        public DisplayRankListVo()
        {
            // The key matches the name of the list field and pairs it with DisplayRankItemVo.
            m_ArrayDict.Add("list", typeof(DisplayRankItemVo));
        }
    }
}
