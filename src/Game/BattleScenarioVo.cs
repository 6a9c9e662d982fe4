/*
 * Holds one battle's dialog text, scenario and unit arrays; m_ArrayDict maps both enemies and
 * waitings to BattleUnitVo.
 */
using System;

namespace KingAssist.Game
{
	internal class BattleScenarioVo : KingAssist.FrameWork.GameDataBase
	{
		public BattleScenarioVo()
		{
			this.m_ArrayDict.Add("enemies", typeof(BattleUnitVo));
			this.m_ArrayDict.Add("waitings", typeof(BattleUnitVo));
		}

		/// <summary>
		/// Sums power over enemies and returns 0 when enemies is null. Example: enemies of power
		/// 300 and 450 give 750.
		/// </summary>
		public int TotalPower
		{
			get
			{
				int result;
				if (this.enemies != null)
				{
					int num = 0;
					foreach (object obj in this.enemies)
					{
						BattleUnitVo unit = obj as BattleUnitVo;
						num += unit.power;
					}
					result = num;
				}
				else
				{
					result = 0;
				}
				return result;
			}
		}

		public string beginDlg;

		public string endDlg;

		public Array enemies;

		public WarScenarioVo scenario;

		public Array waitings;
	}
}
