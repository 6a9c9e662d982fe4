/*
 * Value objects of the escort (镖行四海), rogue, long march, travel, shop, boss, industry and chat
 * replies: the escort state and enemy list, the escort start push, the shop purchase echo and
 * trade request, the chat push, and the parts no caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    // 运镖状态：status 0 空闲（idleInfo），1 运镖中（runningInfo）
    class EscortInfoResponseVo : JsonModel
    {
        public int id;
        public int status;
        public RunningInfoVo runningInfo;
        public EscortIdleInfoVo idleInfo;
    }

    class EscortIdleInfoVo : JsonModel
    {
        public int remain;          // 今日剩余运镖次数
        public int taskId;
        public int needSilver;
    }

    class EscortEnemyListResponseVo : JsonModel
    {
        public object[] list;

        public EscortEnemyListResponseVo()
        {
            m_ArrayDict.Add("list", typeof(EscortEnemyVo));
        }
    }

    // 镖车出发
    class SCEscortStartVo : JsonModel
    {
        public int id;
        public string name;         // 镖主
        public int countryId;
        public int taskId;
        public int canLootCount;    // 还可被劫的次数
    }

    class BuyShopItemResponseVo : JsonModel
    {
        public string type;
        public int idx;
    }

    class TradeResourceRequestVo : JsonModel
    {
        public string resouce;
    }

    class SCPlayerJsonMessageVo : JsonModel
    {
        public Array Messages;

        public SCPlayerJsonMessageVo()
        {
            m_ArrayDict.Add("Messages", typeof(AbstractChatMessageVo));
        }
    }

    // 剿匪信息：sweepTypes 列出本城已可扫荡的剿匪类型（NORMAL / ELITE）
    class RogueInfoResponseVo : JsonModel
    {
        public Array sweepTypes;

        public RogueInfoResponseVo()
        {
            m_ArrayDict.Add("sweepTypes", typeof(string));
        }

        public bool CanSweep(string rogueType)
        {
            return sweepTypes != null && Array.IndexOf(sweepTypes, rogueType) >= 0;
        }
    }

    // 剿匪扫荡结果：rewards 为空表示扫荡失败
    class RogueGangKillResponseVo : JsonModel
    {
        public Array rewards;

        public RogueGangKillResponseVo()
        {
            m_ArrayDict.Add("rewards", typeof(DisplayRewardPackageVo));
        }
    }

    class longMarchShopResponseVo : JsonModel
    {
    }

    class DisplayTravelStepVo : JsonModel
    {
    }

    class EliteStageInfoVo : JsonModel
    {
    }

    class PersonIndustryTypeVo : JsonModel
    {
    }

    class BossKeyKillInfoVo : JsonModel
    {
    }
}
