/*
 * Holds buyTimes, gold and limit for a purchase that has a cap.
 */
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

namespace KingAssist.Game
{
    class GoldBuyLimitVo:JsonModel
	{
        public int buyTimes;

        public int gold;

        public int limit;
	}
}
