/*
 * Step kinds on the travel board: card flip, fight, empty, chest and shop.
 */
namespace KingAssist.Game
{
    class TravelStepTypeEnum
    {
        public const string FANPAI = "FANPAI"; //翻牌
        public const string ZHANDOU = "ZHANDOU"; //战斗
        public const string KONG = "KONG"; //代表空
        public const string BAOXIANG = "BAOXIANG"; //宝箱
        public const string SHANGDIAN = "SHANGDIAN"; //商店
    }
}
