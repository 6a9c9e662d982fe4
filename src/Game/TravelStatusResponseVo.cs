/*
 * Travel status model: canPlayTimes, canBuyTimes, nextPrice, and an isIn flag.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TravelStatusResponseVo : JsonModel
    {
        public int canBuyTimes;
        public int canPlayTimes;
        public bool isIn;
        public int nextPrice;
    }
}
