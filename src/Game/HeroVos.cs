/*
 * Value objects of the Hero requests: replies carrying one hero, the visit (切磋) info, the request
 * bodies of visits, recruiting and banquets, the wine reply, and the display parts of hero replies
 * no caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SingleHeroResponseVo : JsonModel
    {
        public HeroInfo hero;
    }

    class UpgradeHeroColorResponseVo : JsonModel
    {
        public HeroInfo hero;
    }

    class VisitHeroInfo : JsonModel
    {
        public int cityId;
        public int matchTimes;
        public int toast;
    }

    class VisitHeroInfoRequestVo : JsonModel
    {
        public string heroName;
    }

    class RecruitHeroRequestVo : JsonModel
    {
        public string nm;
    }

    class FeastHeroRequestVo : JsonModel
    {
        public bool free;
        public string type;     // COMMON_FIVE, GOLD_ONE ...
    }

    class WineHeroResponseVo : JsonModel
    {
        public Array items;

        public WineHeroResponseVo()
        {
            m_ArrayDict.Add("items", typeof(DisplayItemDefVo));
        }
    }

    class DisplayFeastHeroVo : JsonModel
    {
    }

    class DisplayWineHeroVo : JsonModel
    {
    }

    class HeroEntityVo : JsonModel
    {
    }

    class HeroAttrMapVo : JsonModel
    {
    }

    class RankHeroItemVo : JsonModel
    {
    }
}
