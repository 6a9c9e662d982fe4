/*
 * Data model with cond, DialogId, hero and side fields, and no array registrations.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class ScenarioSegmentVo : JsonModel
	{
		public string cond;

		public int DialogId;

		public string hero;

		public string side;

		public ScenarioSegmentVo()
		{
		}
	}
}
