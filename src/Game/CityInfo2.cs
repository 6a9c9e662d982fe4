/*
 * A city id and name; ToString returns the name, so the object displays as that name.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CityInfo2 : VoBase
    {
        public int cityId;
        public string cityName;

        public override string ToString()
        {
            return cityName;
        }
    }
}
