/*
 * Pairs a level number with its star count.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class LevelStarVo : JsonModel
    {
        public int Level;
        public int Star;
    }
}
