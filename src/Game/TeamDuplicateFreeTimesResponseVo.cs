/*
 * Message type carrying one integer times count, built on JsonModel.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TeamDuplicateFreeTimesResponseVo : JsonModel
    {
        public int times;

        public TeamDuplicateFreeTimesResponseVo()
            : base()
        {
        }
    }
}
