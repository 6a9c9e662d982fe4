/*
 * String constants for campaign status values (FAIL, PASS, PREPARE, STARTED). The class holds no
 * instance state.
 */
namespace KingAssist.Game
{
	internal class CampaignStatus
	{
		public const string FAIL = "FAIL";

		public const string PASS = "PASS";

		public const string PREPARE = "PREPARE";

		public const string STARTED = "STARTED";

		public CampaignStatus()
		{
		}
	}
}
