/*
 * Configuration record of per-star-level costs as plain integer fields.
 */
namespace KingAssist.Config
{
	internal class StarUpgradeConfig
	{
		public int starLevel;

		public int getCost;

		public int upCost;

		public int silverCost;
	}
}
