/*
 * Data model with a bool autoRefresh and an int named field.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class RefreshArmamentRequestVo : JsonModel
	{
		public bool autoRefresh;

		public int field;

		public RefreshArmamentRequestVo()
		{
		}
	}
}
