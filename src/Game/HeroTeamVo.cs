/*
 * Describes a hero team as a chief value and an array of HeroSlotVo entries, registered through
 * m_ArrayDict. Clone makes a copy of the slots, IsSameTeam compares against an AttackFormationVo,
 * and GetHeroNames turns the slots into names through the player's hero data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroTeamVo : JsonModel
    {
        public const int MaxHeroCount = 5;

        public int chief;
        public Array heros;

        /// <summary>
        /// Seven preset slots, which is more than MaxHeroCount.
        /// </summary>
        public static HeroSlotVo[] DefaultHeroSlots = new HeroSlotVo[] {
            new HeroSlotVo(-2, 0, 0),
            new HeroSlotVo(-3, -1, 0),
            new HeroSlotVo(-3, 1, 0),
            new HeroSlotVo(-4, 0, 0),
            new HeroSlotVo(-5, -1, 0),
            new HeroSlotVo(-5, 1, 0),
            new HeroSlotVo(-6, 0, 0)
        };

        public HeroTeamVo()
            : base()
        {
            this.m_ArrayDict.Add("heros", typeof(HeroSlotVo));
        }

        /// <summary>
        /// Copies chief and clones every slot. A null or empty heros array leaves the copy's heros
        /// null, so an empty array does not survive a round trip.
        /// </summary>
        public HeroTeamVo Clone()
        {
            HeroTeamVo newitem = new HeroTeamVo();
            newitem.chief = this.chief;

            if(heros != null && heros.Length > 0)
            {
                List<HeroSlotVo> vos = new List<HeroSlotVo>();
                foreach(Object heroObj in heros)
                {
                    HeroSlotVo posVo = heroObj as HeroSlotVo;
                    vos.Add(posVo.Clone());
                }
                newitem.heros = vos.ToArray();
            }

            return newitem;
        }

        /// <summary>
        /// this.heros must not be null. The teams match when the chief and the slot count are equal
        /// and every slot of respVo matches some slot here through IsSameSlot, in any order.
        /// Example: slots [A, B] and [B, A] count as the same team.
        /// </summary>
        public bool IsSameTeam(AttackFormationVo respVo)
        {
            if(respVo == null || respVo.heros == null || respVo.heros.Length != this.heros.Length || respVo.chief != this.chief)
            {
                return false;
            }

            bool areEqual = true;
            foreach(Object heroObj in respVo.heros)
            {
                HeroSlotVo posVo = heroObj as HeroSlotVo;
                bool flag = false;
                foreach(Object thisHeroObj in this.heros)
                {
                    HeroSlotVo thisposVo = thisHeroObj as HeroSlotVo;
                    if(posVo.IsSameSlot(thisposVo))
                    {
                        flag = true;
                        break;
                    }
                }

                if(!flag)
                {
                    areEqual = false;
                    break;
                }
            }

            return areEqual;
        }

        /// <summary>
        /// Each slot's index is looked up in the player's hero list. The names come out in slot
        /// order, joined with ", ".
        /// </summary>
        public string GetHeroNames(GameClient _user)
        {
            List<string> vs = new List<string>(); 
            foreach (Object heroObj in this.heros)
            {
                HeroSlotVo posVo = heroObj as HeroSlotVo;
                HeroInfo heroVo = _user.Player.DataManager.FindById(posVo.index);

                vs.Add(heroVo.nm);
            }

            return string.Join(", ", vs.ToArray());
        }
    }
}
