/*
 * Request carrying a single round number, built on JsonModel.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DrawCreditsRewardsRequestVo : JsonModel
    {
        public int round;

        public DrawCreditsRewardsRequestVo()
            : base()
        {
        }
    }
}
