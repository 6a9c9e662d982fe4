/*
 * Request body that selects an encounter stage by chapter and by stage within that chapter.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class EliteRequestVo : JsonModel
    {
        /// <summary>
        /// 遭遇战的关卡章回
        /// </summary>
        public int chapter;

        /// <summary>
        /// 遭遇战的关卡小节
        /// </summary>
        public int stage;
    }
}
