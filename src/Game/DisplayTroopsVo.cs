/*
 * Describes a displayed troop, with its hero list registered as SimpleDisplayHeroVo elements. Two
 * helpers read that list: one joins the hero names and one checks whether a name appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DisplayTroopsVo : JsonModel
    {
        public string army;
        public int ckl;
        public string clr;
        public string cpnm;
        public string flag;
        public Array heros;
        public string hnm;
        public int hp;
        public int id;
        public int lv;
        public int mhp;
        public string nm;
        public int phs;
        public int pos;
        public int power;
        public string pw;
        public string role;
        public string side;
        public string state;
        public int way;

        public DisplayTroopsVo()
            : base()
        {
            this.m_ArrayDict.Add("heros", typeof(SimpleDisplayHeroVo));
        }

        /// <summary>
        /// Gives the hero names in array order joined with ", ", for example "A, B". Returns an
        /// empty string when heros is null or empty.
        /// </summary>
        public string GetArrangedHeroText()
        {
            List<string> heroLsRtn = new List<string>();
            if(this.heros != null)
            {
                foreach(Object heroVoObj in this.heros)
                {
                    SimpleDisplayHeroVo vo = heroVoObj as SimpleDisplayHeroVo;
                    heroLsRtn.Add(vo.nm);
                }
            }

            if(heroLsRtn.Count > 0)
            {
                return string.Join(", ", heroLsRtn.ToArray());
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive match on nm. Returns false when heros is null.
        /// </summary>
        public bool IsHeroInTroopList(string heroName)
        {
            bool isAlsoPatrol = false;

            if (this.heros != null)
            {
                foreach (Object heroVoObj in this.heros)
                {
                    SimpleDisplayHeroVo thevo = heroVoObj as SimpleDisplayHeroVo;

                    if (heroName == thevo.nm)
                    {
                        isAlsoPatrol = true;
                        break;
                    }
                }
            }

            return isAlsoPatrol;
        }
    }
}
