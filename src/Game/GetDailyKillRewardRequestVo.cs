/*
 * Request JSON model carrying one integer id.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class GetDailyKillRewardRequestVo : JsonModel
    {
        public int id;
    }
}
