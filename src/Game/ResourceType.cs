/*
 * Chinese display names for game resources. Reward and price text is matched against these
 * exactly, for example by the case labels in GameUtils.getMoneyPropName, which need const values.
 */
namespace KingAssist.Game
{
    class ResourceType
    {
        //资源类型名称定义
        public const string EXP =  "经验"; 
        public const string EXPLOIT =  "功勋";
        public const string FOOD =  "粮草";
        public const string GOLD =  "黄金";
        public const string IRON =  "精铁";
        public const string SILVER = "银两";
        public const string HP = "体力";
        public const string ARENA_COIN = "竞技币"; 
        public const string CSKING_COIN = "王者币";
        public const string XIYU_COIN = "西域币";
        public const string LONGMARCH_COIN = "远征币";
        public const string GROUP_MONEY = "势力资金";
        public const string VIP_HONOR = "VIP荣誉";
    }
}
