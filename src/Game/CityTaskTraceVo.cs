/*
 * Data model with city, TaskId, left and step fields.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class CityTaskTraceVo : JsonModel
	{
		public string city;

		public int TaskId;

		public int left;

		public int step;

		public CityTaskTraceVo()
		{
		}
	}
}
