/*
 * Message carrying a duplicate id, an NPC level and an NPC count.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BanditsInfoResponseVo : JsonModel
    {
        public int duplicateId;
        public int npcLevel;
        public int npcNum;

        public BanditsInfoResponseVo()
            : base()
        {
        }
    }
}
