/*
 * Message type carrying one level value, built on JsonModel.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class VipPrivilegeLevelResponseVo : JsonModel
    {
        public int level;

        public VipPrivilegeLevelResponseVo()
            : base()
        {
        }
    }
}
