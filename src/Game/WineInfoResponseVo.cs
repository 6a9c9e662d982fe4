/*
 * Data model for wine info. It registers DisplayWineHeroVo under key "whs" in m_ArrayDict, and
 * wineTms defaults to 999.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class WineInfoResponseVo : JsonModel
	{
		public int wineTms = 999;
		public int maxTms;
		public int NextTime;
		public System.Array WineHeroes;
		public int wineConsume;
		public DisplayRewardPackageVo reConsume;

		public WineInfoResponseVo()
		{
			m_ArrayDict.Add("whs", typeof (DisplayWineHeroVo));
		}
	}
}
