/*
 * Data model holding two 32-bit integers, food and power.
 */
using System;
using KingAssist.FrameWork;


namespace KingAssist.Game
{
	internal class FoodPowerInfoVo : JsonModel
	{		
		public Int32 food;
		public Int32 power;
		

		public FoodPowerInfoVo()
		{
		}
	}
}
