/*
 * War encounter model holding opening and closing dialog text and a scenario. Its enemies and
 * waitings arrays are both registered as HeroInfo elements. TotalPower sums power over enemies
 * only; waitings are not counted.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class WarEncounterVo : JsonModel
    {
        public string beginDlg;
        public string endDlg;
        public Array enemies;
        public WarScenarioVo scenario;
        public Array waitings;

        public WarEncounterVo()
        {
            m_ArrayDict.Add("enemies", typeof(HeroInfo));
            m_ArrayDict.Add("waitings", typeof(HeroInfo));
        }


        /// <summary>
        /// 战场敌方全体武将的总战斗力
        /// </summary>
        public int TotalPower 
        {
            get
            {
                // Returns 0 when enemies is null, and an empty array also sums to 0.
                if (enemies != null)
                {
                    int power = 0;
                    HeroInfo hero;
                    foreach (Object h in enemies)
                    {
                        hero = h as HeroInfo;
                        // Example: enemies with power 1200 and 800 give a TotalPower of 2000.
                        power += hero.power;
                    }
                    return power;
                }
                return 0;
            }
        }
    }
}
