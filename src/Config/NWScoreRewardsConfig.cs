/*
 * One reward tier: the score it needs, four prize strings, and silver and food amounts.
 */
namespace KingAssist.Config
{
    internal class NWScoreRewardsConfig
    {
        public int food;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;
        public int score;
        public int silver;
    }
}
