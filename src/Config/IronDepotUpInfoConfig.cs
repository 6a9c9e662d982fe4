/*
 * Upgrade data for one iron depot level: required player level, silver and iron costs, upgrade
 * time, caps and source.
 */
namespace KingAssist.Config
{
    internal class IronDepotUpInfoConfig
    {
        public int caps;
        public int costIron;
        public int costSilver;
        public int level;
        public int playLevel;
        public int source;
        public int upTime;
    }
}
