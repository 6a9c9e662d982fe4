/*
 * Data model holding integer coordinates X and Y.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class PositionVo : JsonModel
	{
		public int X;

		public int Y;

		public PositionVo()
		{
		}
	}
}
