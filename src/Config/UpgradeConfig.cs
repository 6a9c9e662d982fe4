/*
 * Holds one upgrade row: levels, silver and iron cost, and upgrade time.
 */
using ICSharpCode.SharpZipLib.Zip;
namespace KingAssist.Config
{
	class UpgradeConfig
	{
		public int level;
		public int playLevel;
		public int costSilver;
		public int costIron;
		public int upTime;
        public int caps;
        public int source;
	}
}
