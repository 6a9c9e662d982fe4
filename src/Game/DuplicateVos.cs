/*
 * Value objects of the team duplicates (奉旨讨伐): the duplicate list and its entries, a team and
 * its players, the hero-change push, the team list and the hero-in-battle request.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DuplicateListResponse : JsonModel
    {
        public int refreshTimes;
        public Array items;

        public DuplicateListResponse()
        {
            m_ArrayDict.Add("items", typeof(DuplicateItemVo));
        }
    }

    class DuplicateItemVo : JsonModel
    {
        public int duplicateId;
        public bool completed;
        public bool doubleReward;
    }

    class DuplicateTeamResponse : JsonModel
    {
        public int teamId;
        public int duplicateId;
        public Array players;

        public DuplicateTeamResponse()
        {
            m_ArrayDict.Add("players", typeof(DuplicatePlayerVo));
        }
    }

    class DuplicatePlayerVo : JsonModel
    {
        public int index;
        public string name;
        public bool ready;
    }

    class SCDuplicateHeroChangeVo : JsonModel
    {
        public DuplicatePlayerVo player;
    }

    class TeamListResponseVo : JsonModel
    {
        public Array teams;

        public TeamListResponseVo()
        {
            m_ArrayDict.Add("teams", typeof(DuplicateTeamInfoVo));
        }
    }

    class HeroInBattleRequestVo : JsonModel
    {
        public Array heroIdx;
        public int teamId;
    }
}
