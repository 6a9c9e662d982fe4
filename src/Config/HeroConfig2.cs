/*
 * Plain record for one hero table row: id and two names, heroLevel, quality and pos, and four
 * attribute name/value pairs kept as strings. It also holds starLimit, the madeUp string with its
 * madeUpNum count, and costSilver.
 */
namespace KingAssist.Config
{
    class HeroConfig2
    {
        public int Id;
        public string name;
        public string nameShow;
        public int heroLevel;
        public string quality;
        public int pos;
        public string attribution1;
        public string value1;
        public string attribution2;
        public string value2;
        public string attribution3;
        public string value3;
        public string attribution4;
        public string value4;
        public int starLimit;
        public string madeUp;
        public int madeUpNum;
        public int costSilver;
    }
}
