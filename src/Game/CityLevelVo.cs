/*
 * Pairs a city id with that city's level as a parsed message value.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CityLevelVo : JsonModel
    {
        public int cityId;
        public int level;
    }
}
