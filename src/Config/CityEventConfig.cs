/*
 * A plain record that pairs a city id with four prize strings and an event number.
 */
namespace KingAssist.Config
{
    class CityEventConfig
    {
        public string cityid;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;
        public int eventID;
    }
}
