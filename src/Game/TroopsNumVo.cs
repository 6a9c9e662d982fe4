/*
 * Message type holding the three integer counts lAtt, rAtt and rDef.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TroopsNumVo : JsonModel
    {
        public int lAtt;
        public int rAtt;
        public int rDef;

        public TroopsNumVo()
            : base()
        {
        }
    }
}
