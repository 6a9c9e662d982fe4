/*
 * Data model whose constructor registers DisplayOpenHeroVo as the element type under key "heroes"
 * in m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	internal class SCHeroOpenVo : JsonModel
	{
		public System.Array heroes;

		public SCHeroOpenVo()
		{
			m_ArrayDict.Add("heroes", typeof (DisplayOpenHeroVo));
		}
	}
}
