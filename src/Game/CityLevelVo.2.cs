/*
 * Game data object pairing a city id with its level.
 */
namespace KingAssist.Game
{
	internal class CityLevelVo : KingAssist.FrameWork.GameDataBase
	{
		public int cityId;

		public int level;
	}
}
