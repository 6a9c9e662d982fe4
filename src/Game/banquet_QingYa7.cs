/*
 * Models for server requests and replies, all derived from JsonModel. Models with Array fields
 * register each array's element type in m_ArrayDict in their constructors. DisplayRewardPackageVo
 * adds helpers that turn a reward reply into display text, and InMissionHerosResponseVo adds
 * lookups that check whether a hero index appears among the living or the dead.
 */
using System;
using System.Collections.Generic;
using System.Text;

using KingAssist.FrameWork;

namespace KingAssist.Game
{
    //建造处回应
    class RemoveBuildingResponseVo : JsonModel
    {
        public int field;
    }

    class DecreeHeroVo : JsonModel
    {
        public int heroIdx = 0;
        public int pos;
        public bool open;

        /// <summary>
        /// Clears heroIdx only; pos and open keep their values.
        /// </summary>
        public void ResetData()
        {
            heroIdx = 0;
        }
    }



    class RefreshShopRequestVo : JsonModel
    {
        public bool auto;
        public String type;
    }

    class RankPlayerHeroItemVo : JsonModel
    {
        public int allPower;
        public String nickName;
        public int playerLevel;
        public int rankNo;
    }

    class IndustryBuildingVo : JsonModel
    {
        public bool canBuy;
        public int capacity;
        public int industryId;
        public int members;
        public int num;
        public String type;
    }

    class MessageRequestVo : JsonModel
    {
        public String channel;
        public String message;
    }

    class LoginRewardResponseVo : JsonModel
    {
        public int curDays;
        public Array loginDays;
        public Array rewardDays;

        /// <summary>
        /// Both day lists are registered as arrays of int.
        /// </summary>
        public LoginRewardResponseVo()
        {
            m_ArrayDict.Add("loginDays", typeof(int));
            m_ArrayDict.Add("rewardDays", typeof(int));
        }
    }

    class MakeTreasureRequestVo : JsonModel
    {
        public int no;
        public int num;
    }

    class GiftHeroRequestVo : JsonModel
    {
        public int heroIndex;
        public int treasureNo;
    }

    class HeroDataVo : JsonModel
    {
        public String army;
        public String color;
        public int dropRate;
        public String id;
        public int level;
        public bool recruitable;
        public String skill;
        public int skillLevel;
        public int star;
        public Array starFirstLevelAttrs;
        public HeroDataVo()
        {
            m_ArrayDict.Add("starFirstLevelAttrs", typeof(HeroAttrMapVo));
        }
    }

    class HeroTaskVo : JsonModel
    {
        public int finishTm;
        public int gold;
        public string hero;
        public int startTm;
    }

    class RandomArmamentVo : JsonModel
    {
        public int armamentAmount;
        public int exp;
        public Array randomarmament;
        public int times;

        public RandomArmamentVo()
        {
            m_ArrayDict.Add("randomarmament", typeof(ArmamentItemVo));
        }
    }

    class DisplayRewardPackageVo : JsonModel
    {
        /// <summary>
        /// resources is keyed by names such as GOLD or FOOD and is read by GetResourceString. The
        /// helpers only read these fields.
        /// </summary>
        public Dictionary<String, Object> corpsRes;
        public Array heros;
        public Array itemDefs;
        public Dictionary<String, Object> resources;

        public DisplayRewardPackageVo()
        {
            m_ArrayDict.Add("heros", typeof(String));
            m_ArrayDict.Add("itemDefs", typeof(DisplayItemDefVo));
        }

        /// <summary>
        /// 资源奖励的显示文字
        /// </summary>
        public String GetResourceString()
        {
            // Pairs each resource key with its display label. Output follows this table's order,
            // not the reply's, and keys not listed here are omitted. For example, EXP 100 and GOLD
            // 5 give "经验X100 黄金X5 " with a trailing space.
            string[,] resourceNames = new string[,]
            {
                { "EXP", "经验" },
                { "EXPLOIT", "功勋" },
                { "FOOD", "粮草" },
                { "GOLD", "黄金" },
                { "IRON", "精铁" },
                { "SILVER", "银两" },
                { "ARENA_COIN", "竞技币" },
                { "HP", "体力" }
            };

            StringBuilder text = new StringBuilder();
            // A null resources map yields an empty string.
            if (resources != null)
            {
                for (int i = 0; i < resourceNames.GetLength(0); i++)
                {
                    String key = resourceNames[i, 0];
                    if (resources.ContainsKey(key))
                    {
                        text.Append(String.Format("{0}X{1} ", resourceNames[i, 1], resources[key].ToString()));
                    }
                }
            }

            return text.ToString();
        }

        /// <summary>
        /// 物品奖励的显示文字
        /// </summary>
        public String GetitemDefString()
        {
            StringBuilder text = new StringBuilder();
            if (itemDefs != null)
            {
                DisplayItemDefVo itemDef;
                // Each item renders as [nameXnum] with no separator between items. A null itemDefs
                // yields an empty string.
                foreach (Object item in itemDefs)
                {
                    itemDef = item as DisplayItemDefVo;
                    text.Append(String.Format("[{0}X{1}]", itemDef.name, itemDef.num));
                }
            }

            return text.ToString();
        }
    }

    class CorpsQueryResponseVo : JsonModel
    {
        public int currentPage;
        public Array items;
        public int totalPage;

        public CorpsQueryResponseVo()
        {
            m_ArrayDict.Add("items", typeof(CorpsQueryItemVo));
        }
    }

    class PlayerRankVo : JsonModel
    {
        public int kl;
        public int r;
    }

    class InMissionHerosResponseVo : JsonModel
    {
        public Array alives;
        public Array deads;

        /// <summary>
        /// Both lists hold hero indices registered as int, which the lookups below unbox one by
        /// one.
        /// </summary>
        public InMissionHerosResponseVo()
        {
            m_ArrayDict.Add("alives", typeof(int));
            m_ArrayDict.Add("deads", typeof(int));
        }

        /// <summary>
        /// 判断英雄是否死亡
        /// </summary>
        /// <param name="hereIdx"></param>
        /// <returns></returns>
        public bool IsInDeadList(int hereIdx)
        {
            // A linear scan that returns false when deads is missing or the index is not in it.
            if (deads == null)
            {
                return false;
            }

            bool bHeroDead = false;

            int nFindIndex;
            foreach (Object fIdx in deads)
            {
                nFindIndex = (int)fIdx;
                if (nFindIndex == hereIdx)
                {
                    bHeroDead = true;
                    break;
                }
            }

            return bHeroDead;
        }

        /// <summary>
        /// 判断英雄是否生存中
        /// </summary>
        public bool IsInAliveList(int hereIdx)
        {
            // Mirrors IsInDeadList over alives, returning false for a missing list or an absent
            // index.
            if (alives == null)
            {
                return false;
            }

            bool bHeroAlive = false;

            int nFindIndex;
            foreach (Object fIdx in alives)
            {
                nFindIndex = (int)fIdx;
                if (nFindIndex == hereIdx)
                {
                    bHeroAlive = true;
                    break;
                }
            }

            return bHeroAlive;
        }
    }

}
