/*
 * Data model holding a single int, gotNum.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class SCUpdateCityTaskTraceVo : JsonModel
	{
		public int gotNum;

		public SCUpdateCityTaskTraceVo()
		{
		}
	}
}
