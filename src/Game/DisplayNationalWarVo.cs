/*
 * National war view model holding the player's rank and side, the war status, a reward package,
 * and myTroops. The constructor registers DisplayTroopsVo as the element type for myTroops. Both
 * helpers scan myTroops and stop at the first match. Each returns false when the array is null or
 * empty.
 */
using System;
using KingAssist;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DisplayNationalWarVo : JsonModel
    {
        public PlayerRankVo myPRank;
        public string mySide;
        public Array myTroops;
        public NationalWarStatusVo nwarStatus;
        public DisplayRewardPackageVo rewards;

        public DisplayNationalWarVo()
        {
            m_ArrayDict.Add("myTroops", typeof(DisplayTroopsVo));
        }


        /// <summary>
        /// Delegates to each troop's own IsHeroInTroopList and returns true for the first troop
        /// that holds the hero.
        /// </summary>
        public bool IsHeroInTroopList(string heroName)
        {
            bool find = false;
            if (myTroops != null)
            {
                DisplayTroopsVo troop;
                foreach (Object t in myTroops)
                {
                    // Elements are taken to be DisplayTroopsVo, the type registered for this array
                    // in the constructor.
                    troop = t as DisplayTroopsVo;
                    if (troop.IsHeroInTroopList(heroName))
                    {
                        find = true;
                        break;
                    }
                }
            }
            return find;
        }


        /// <summary>
        /// 主公是否存在部队信息
        /// </summary>
        /// <returns></returns>
        public bool hasCampTroops()
        {
            bool find = false;
            if (myTroops != null)
            {
                DisplayTroopsVo troop;
                foreach (Object t in myTroops)
                {
                    troop = t as DisplayTroopsVo;
                    // A troop counts when its pos is zero or negative; any troop with a positive
                    // pos is skipped.
                    if (troop.pos <= 0)
                    {
                        find = true;
                        break;
                    }
                }
            }
            return find;
        }
    }
}
