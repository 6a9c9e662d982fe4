/*
 * Data model holding a single int named field.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class SpeedManorBuildingUpgradeResponseVo : JsonModel
	{
		public int field;

		public SpeedManorBuildingUpgradeResponseVo()
		{
		}
	}
}
