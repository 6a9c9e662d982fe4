/*
 * Request body carrying a city id and a type string.
 */
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

namespace KingAssist.Game
{
    class NWWarRequestVo : JsonModel
    {
        public int cityId;

        public string type;
    }
}
