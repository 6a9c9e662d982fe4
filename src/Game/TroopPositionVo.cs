/*
 * Places a troop, given by index, at a position number.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class TroopPositionVo : JsonModel
    {
        public int index;
        public int pos;
    }
}
