/*
 * A value object of three integer fields, with no logic of its own.
 */
namespace KingAssist.Game
{
    internal class GoldPurchaseState : KingAssist.FrameWork.VoBase
    {
        public int       buyTimes;
        public int       gold;
        public int       limit;
    }
}
