/*
 * Request body carrying a city id and a type string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class NWWarRequestVo : JsonModel
    {
        public int cityId;

        public string type;
    }
}
