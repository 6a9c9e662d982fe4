/*
 * Data model holding a single int, idx.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class ExploredWorldAreaResponseVo : JsonModel
	{
		public int idx;

		public ExploredWorldAreaResponseVo()
		{
		}
	}
}
