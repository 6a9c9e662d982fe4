/*
 * Data model holding one DisplayRewardPackageVo in reward.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class SCUseItemReceiveVo : JsonModel
	{
		public DisplayRewardPackageVo reward;

		public SCUseItemReceiveVo()
		{
		}
	}
}
