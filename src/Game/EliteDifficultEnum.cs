/*
 * Difficulty display names that GameUtils.GetRogueTypeName returns for RogueTypeEnum modes.
 */
namespace KingAssist.Game
{
    public class EliteDifficultEnum
    {
        //城池副本类型
        public const string NORMAL = "普通"; //普通
        public const string DIFFICULT = "精英"; //精英
    }
}
