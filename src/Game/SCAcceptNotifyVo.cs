/*
 * Data model holding a single string, name.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class SCAcceptNotifyVo : JsonModel
	{
		public string name;

		public SCAcceptNotifyVo()
		{
		}
	}
}
