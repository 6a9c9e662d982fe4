/*
 * Describes a battle stage: the opening and closing dialog, the scenario, and the enemies and
 * waitings arrays, both parsed as HeroVo.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class WarStageVo : VoBase
    {
        public string beginDlg;
        public string endDlg;
        public System.Array enemies;
        public WarScenarioVo scenario;
        public System.Array waitings;

        public WarStageVo()
        {
            m_ArrayDict.Add("enemies", typeof(HeroVo));
            m_ArrayDict.Add("waitings", typeof(HeroVo));
        }

        /// <summary>
        /// Sums the power of enemies only, not waitings, and returns 0 when enemies is null.
        /// BattleController uses it to size a first-battle formation.
        /// </summary>
        public int TotalPower
        {
            get
            {
                if (enemies != null)
                {
                    int Power = 0;
                    foreach (var obj in enemies)
                    {
                        HeroVo enemy = obj as HeroVo;
                        Power += enemy.power;
                    }
                    return Power;
                }
                return 0;
            }

        }
    }
}
