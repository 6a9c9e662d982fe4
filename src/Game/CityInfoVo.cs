/*
 * Pairs a city id with a name. ToString returns cityName, so list controls show the name.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CityInfoVo : JsonModel
    {
        public int cityId;
        public string cityName;
        public CityInfoVo()
            : base()
        {

        }

        public override string ToString()
        {
            return this.cityName;
        }
    }
}
