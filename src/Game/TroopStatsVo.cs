/*
 * Game data object holding five integer troop stat fields and no behavior.
 */
namespace KingAssist.Game
{
	internal class TroopStatsVo : KingAssist.FrameWork.GameDataBase
	{
		public int lAtt;

		public int mst;

		public int rAtt;

		public int rDef;

		public int rDefLv;
	}
}
