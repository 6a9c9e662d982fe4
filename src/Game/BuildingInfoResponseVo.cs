/*
 * Data model holding one DisplayManorBuildingVo in building.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class BuildingInfoResponseVo:JsonModel
	{
		public DisplayManorBuildingVo building;

		public BuildingInfoResponseVo()
		{
		}
	}
}
