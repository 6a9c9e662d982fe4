/*
 * Ranking entry holding an integer kl and the strings nm and sd.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class DisplayNWRankItemVo : JsonModel
    {
        public int kl;
        public string nm;
        public string sd;
    }
}
