/*
 * Game data object holding integer arena counters and no behavior.
 */
namespace KingAssist.Game
{
	internal class ArenaStatusVo : KingAssist.FrameWork.GameDataBase
	{
		public int arena;

		public int elite;

		public int eliteBuyTimes;

		public int eliteCanBuyTimes;

		public int lmarch;
	}
}
