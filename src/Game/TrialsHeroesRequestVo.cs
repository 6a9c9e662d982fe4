/*
 * Request JSON model carrying one integer camp value.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TrialsHeroesRequestVo : JsonModel
    {
        public int camp;
    }
}
