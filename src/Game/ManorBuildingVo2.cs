/*
 * A message that wraps a single DisplayManorBuildingVo.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ManorBuildingVo2 : VoBase
    {
        public DisplayManorBuildingVo building;
    }
}
