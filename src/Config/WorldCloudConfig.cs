/*
 * One world cloud row: two ids, map x and y, and type and city strings.
 */
namespace KingAssist.Config
{
    internal class WorldCloudConfig
    {
        public string city;
        public int exploreId;
        public int id;
        public string type;
        public int x;
        public int y;
    }
}
