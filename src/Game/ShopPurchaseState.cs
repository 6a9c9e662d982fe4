/*
 * Holds a shop purchase's count, gold price and limit as public fields.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ShopPurchaseState : GameDataBase
    {
        public int buyTimes;
        public int gold;
        public int limit;
    }
}
