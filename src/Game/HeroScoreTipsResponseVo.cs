/*
 * Response carrying a hero index, an incVal and several score parts, including totalScore and the
 * field treasureScroe.
 */
using KingAssist.FrameWork;


namespace KingAssist.Game
{
    class HeroScoreTipsResponseVo : JsonModel
    {
        public int colorScore;
        public int featureScore;
        public int heroIdx;
        public int incVal;
        public int starScore;
        public int talentScore;
        public int totalScore;
        public int treasureScroe;

        public HeroScoreTipsResponseVo()
            : base()
        {
        }
    }
}
