/*
 * Hero status list with lookups by hero index; heros is parsed as HeroStatusVo entries. IsHeroDead
 * returns true only when the first hero whose idx matches has hp exactly 0. A null list, no match
 * or a nonzero hp all give false, so a missing hero never counts as dead. GetHeroStatusVo returns
 * that same first match, or null when the list is null or no idx matches.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class HeroListResponseVo : JsonModel
    {
        public Array heros;

        public HeroListResponseVo()
        {
            this.m_ArrayDict.Add("heros", typeof(HeroStatusVo));
        }

        public bool IsHeroDead(int heroIdx)
        {
            if (this.heros == null)
            {
                return false;
            }
            bool flag = false;
            foreach (HeroStatusVo vo in this.heros)
            {
                if (vo.idx == heroIdx)
                {
                    if (vo.hp != 0)
                    {
                        break;
                    }
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public HeroStatusVo GetHeroStatusVo(int heroIdx)
        {
            if (this.heros == null)
            {
                return null;
            }
            HeroStatusVo vo = null;
            foreach (HeroStatusVo vo2 in this.heros)
            {
                if (vo2.idx == heroIdx)
                {
                    vo = vo2;
                    break;
                }
            }
            return vo;
        }
    }
}
