/*
 * Data model with cityId, type and Way fields and an empty constructor.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class WatchWarRequestVo : JsonModel
	{
		public int cityId;
		public String type;
		public int Way;

		public WatchWarRequestVo()
		{
		}
	}
}
