/*
 * Request body that names the team by teamId and the slot to clear by index.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class KickOutRequestVo : JsonModel
    {
        /// <summary>
        /// 出战位
        /// </summary>
        public int index;

        /// <summary>
        /// 队伍Id
        /// </summary>
        public int teamId;
    }
}
