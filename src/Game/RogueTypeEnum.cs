/*
 * Mode codes that GameUtils.GetRogueTypeName maps to EliteDifficultEnum display names.
 */
namespace KingAssist.Game
{
    public class RogueTypeEnum
    {
        public const string ELITE = "ELITE";
        public const string NORMAL  = "NORMAL";
    }
}
