/*
 * Request model naming a past war by cityId, id and type.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class WatchMyHistoryWarRequestVo : JsonModel
    {
        public int cityId;
        public int id;
        public string type;
    }
}
