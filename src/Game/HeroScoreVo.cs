/*
 * JSON model of one hero's score change: idx, incVal and totalScore.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroScoreVo : JsonModel
    {
        public int idx;
        public int incVal;
        public int totalScore;
    }
}
