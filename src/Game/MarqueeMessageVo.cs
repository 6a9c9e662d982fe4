/*
 * JSON model of a marquee message: content, gotoUrl, showPlace, id, start and end times, and a
 * frequence value with its frequenceType.
 */
using KingAssist;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class MarqueeMessageVo : JsonModel
    {
        public string content;
        public int endTime;
        public int frequence;
        public string frequenceType;
        public string gotoUrl;
        public string id;
        public string showPlace;
        public int startTime;
    }
}
