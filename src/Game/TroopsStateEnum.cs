/*
 * Troop state codes: dead, leaving the city, returning to the city, and killing enemies along the
 * route.
 */
namespace KingAssist.Game
{
    public class TroopsStateEnum
    {
        public const string D = "D";      //死亡
        public const string FC = "FC";    //出城
        public const string FW = "FW";    //回城
        public const string M = "M";      //沿路击杀敌军
    }
}
