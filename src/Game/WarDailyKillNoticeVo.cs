/*
 * Holds a kill count and a reward step list parsed from JSON.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 WarDailyKillNoticeVo
///<para>
/// killNum {int};
///</para>
///<para>
/// rewardSetp {Array}; (数组数据的类型为:int)
///</para>
///</summary>
    class WarDailyKillNoticeVo : JsonModel
    {
        public int killNum;
        public Array rewardSetp;

        public WarDailyKillNoticeVo()
            : base()
        {
            // Registers rewardSetp so its elements are converted to Int32 rather than left as
            // strings.
            m_ArrayDict.Add("rewardSetp", typeof(int));
        }
    }
}
