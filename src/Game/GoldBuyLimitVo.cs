/*
 * Holds buyTimes, gold and limit for a purchase that has a cap.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class GoldBuyLimitVo:JsonModel
	{
        public int buyTimes;

        public int gold;

        public int limit;
	}
}
