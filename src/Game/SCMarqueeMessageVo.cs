/*
 * Server message model wrapping one MarqueeMessageVo.
 */
using KingAssist;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCMarqueeMessageVo : JsonModel
    {
        public MarqueeMessageVo marqueeMessage;
    }
}
