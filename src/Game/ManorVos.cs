/*
 * Value objects of the manor (封地): the full estate reply merged by ManorBuildingManager, the
 * manor hero push, and the armament and hero-activity request with its armament list entries.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ManorProduceResponseVo : JsonModel
    {
        public Array fields;
        public Array buildings;
        public Array incpercent;
        public int num;

        public ManorProduceResponseVo()
        {
            m_ArrayDict.Add("fields", typeof(int));
            m_ArrayDict.Add("buildings", typeof(DisplayManorBuildingVo));
            m_ArrayDict.Add("incpercent", typeof(ProduceBuildingIncPercentVo));
        }
    }

    class SCManorHeroVo : JsonModel
    {
        public int field;
        public int heroIndex;
        public int type;
    }

    // 工匠坊生产军械、校场训练英雄
    class ArmamentUpgradeRequestVo : JsonModel
    {
        public string armament;
        public int costGold;
        public int field;
        public int heroIndex;
    }

    class ArmamentItemVo : JsonModel
    {
        public string name;
    }
}
