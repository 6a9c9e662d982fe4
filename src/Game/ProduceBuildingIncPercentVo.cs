/*
 * Pairs a resource name with a whole-number production increase percent.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class ProduceBuildingIncPercentVo : JsonModel
    {
        public int percent;
        public string resource;
    }
}
