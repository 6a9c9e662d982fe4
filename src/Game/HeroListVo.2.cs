/*
 * Game data object whose heros array is registered as BattleUnitVo items.
 */
using System;

namespace KingAssist.Game
{
	internal class HeroListVo : KingAssist.FrameWork.GameDataBase
	{
		public HeroListVo()
		{
			this.m_ArrayDict.Add("heros", typeof(BattleUnitVo));
		}

		public Array heros;
	}
}
