/*
 * A parsed value holding five integer battle statistics: left attack, mastery, right attack, right
 * defense and right defense level.
 */
using System;
using KingAssist.Config;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BattleStatsVo : JsonModel
    {
        public Int32 LeftAttack;
        public Int32 Mastery;
        public Int32 RightAttack;
        public Int32 RightDefense;
        public Int32 rightDefenseLevel;
    }
}
