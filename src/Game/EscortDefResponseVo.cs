/*
 * Escort defence reply with heroes to display, parsed as SimpleDisplayHeroVo, and the ids of
 * heroes already used, parsed as integers. IsUsedHero scans usedHeroId for an exact match and
 * stops at the first one it finds. A null array or no match returns false; for example, 7 checked
 * against [3, 7] returns true.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class EscortDefResponseVo : JsonModel
    {
        public Array displayHero;
        public Array usedHeroId;
        public static object keyTypeMap;

        public EscortDefResponseVo()
        {
            this.m_ArrayDict.Add("displayHero", typeof(SimpleDisplayHeroVo));
            this.m_ArrayDict.Add("usedHeroId", typeof(int));
        }

        public bool IsUsedHero(int heroId)
        {
            bool flag = false;
            if (this.usedHeroId != null)
            {
                foreach (int num in this.usedHeroId)
                {
                    if (num == heroId)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
    }
}
