namespace KingAssist.Game
{
    /// <summary>
    /// Campaign and battle type names. Each constant's identifier equals its value, and only the
    /// value matters when the text is compared. Entries with similar text, such as 剿匪, 剿匪2 and 新剿匪,
    /// are separate values, as are 精英副本 and 精英模式副本.
    /// </summary>
    public class CampaignTypeEnum
    {
        public const string 三国列传 = "三国列传";
        public const string 军团副本 = "军团副本";
        public const string 切磋 = "切磋";
        public const string 剿匪 = "剿匪";
        public const string 剿匪2 = "剿匪2";
        public const string 北伐匈奴 = "北伐匈奴";
        public const string 地图事件 = "地图事件";
        public const string 城战 = "城战";
        public const string 城防军副本 = "城防军副本";
        public const string 开城副本 = "开城副本";
        public const string 新剿匪 = "新剿匪";
        public const string 日常拜访 = "日常拜访";
        public const string 活动七擒孟获 = "活动七擒孟获";
        public const string 特殊战斗 = "特殊战斗";
        public const string 王者之巅 = "王者之巅";
        public const string 竞技场NPC = "竞技场NPC";
        public const string 精英副本 = "精英副本";
        public const string 精英模式副本 = "精英模式副本";
        public const string 组队副本 = "组队副本";
        public const string 试炼副本 = "试炼副本";
        public const string 远征西域 = "远征西域";
    }
}
