/*
 * Reply carrying one travel step together with its index.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class TravelStepResponseVo : JsonModel
    {
        public int index;
        public DisplayTravelStepVo step;
    }
}
