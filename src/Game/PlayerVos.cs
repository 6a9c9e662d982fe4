/*
 * Value objects of the player's own data: the property list (p/v pairs loaded into the resources),
 * the bag update push, the inbox, item rewards, task goals, the ping reply, and reply parts no
 * caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PlayerPropertiesResponseVo : JsonModel
    {
        public Array pvs;

        public PlayerPropertiesResponseVo()
        {
            m_ArrayDict.Add("pvs", typeof(PropertyDefVo));
        }
    }

    class PropertyDefVo : JsonModel
    {
        public string p;
        public string v;
    }

    class SCBagUpdateVo : JsonModel
    {
        public Array deleted;
        public Array updated;

        public SCBagUpdateVo()
        {
            m_ArrayDict.Add("deleted", typeof(int));
            m_ArrayDict.Add("updated", typeof(DisplayItemVo));
        }
    }

    class OpenInBoxResponseVo : JsonModel
    {
        public Array emails;

        public OpenInBoxResponseVo()
        {
            m_ArrayDict.Add("emails", typeof(DispEmailVo));
        }
    }

    // 奖励物品：名称=数量
    class DisplayItemDefVo : JsonModel
    {
        public string name;
        public int num;
    }

    class DisplayGoalVo : JsonModel
    {
        public int req;
        public int got;
    }

    class PingResponseVo : JsonModel
    {
        public string clientTime;
        public string serverTime;
    }

    class TalkToTaskNpcResponseVo : JsonModel
    {
    }

    class ChargeInfoResponseVo : JsonModel
    {
    }

    class TreasureRepositoryVo : JsonModel
    {
    }

    class DisplayBossRankVo : JsonModel
    {
    }

    class EffectVo : JsonModel
    {
    }
}
