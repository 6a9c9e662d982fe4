/*
 * A plain record of per-star values: ambition gained, ambition an upgrade uses, and silver an
 * upgrade uses.
 */
namespace KingAssist.Config
{
    class HeroGetUpCostConfig
    {
        public int starLevel;            // 星级
        public int getCost;              // 获得的雄心
        public int upCost;               // 升级消耗的雄心
        public int silverCost;           // 升级消耗的银两
    }
}
