/*
 * Message holding one DisplayTransportingUnitVo, whose _type is set to "SCTransportUnit" on
 * construction.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCTransportUnitMsg : JsonModel
    {
        public DisplayTransportingUnitVo unit;
        public string _type;

        public SCTransportUnitMsg()
            : base()
        {
            _type = "SCTransportUnit";

        }
    }
}
