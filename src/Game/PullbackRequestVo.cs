/*
 * Request body that identifies a troop by cityId and troopsId, together with a type string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PullbackRequestVo : JsonModel
    {
        public int cityId;

        public int troopsId;

        public string type;
    }
}
