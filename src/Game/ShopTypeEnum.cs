/*
 * Shop type codes. GameUtils.GetShopName turns each code into a display name and returns an empty
 * string for a code it does not match.
 */
namespace KingAssist.Game
{
    public class ShopTypeEnum
    {
        public const string ARENA = "ARENA"; //竞技团
        public const string ARMAMENT = "ARMAMENT"; //战具团
        public const string BLACK = "BLACK"; //神秘商人团
        public const string CORPS = "CORPS"; //势力商店团
        public const string EXPLOIT = "EXPLOIT"; //都尉府团
        public const string GOODS = "GOODS"; //杂货铺团
        public const string LONGMARCH = "LONGMARCH"; //西域商店团
        public const string VALUABLE = "VALUABLE"; //珍宝阁团
        public const string CSKING = "CSKING"; //王者之巅
        public const string TRAVEL = "TRAVEL";//周游天下商店

    }
}
