/*
 * JSON model of daily counters: arena, elite with its bought and buyable counts, and lmarch.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DailyTimesVo : JsonModel
    {
        public int arena;
        public int elite;
        public int eliteBuyTimes;
        public int eliteCanBuyTimes;
        public int lmarch;
    }
}
