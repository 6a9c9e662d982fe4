/*
 * One world exploration row: an id with the food and level it needs.
 */
namespace KingAssist.Config
{
    internal class worldexploreConfig
    {
        public int id;
        public int needfood;
        public int needlv;
    }
}
