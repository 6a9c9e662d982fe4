/*
 * Value objects of the campaign battles: the campaign state carried by fight replies and war
 * reports (state is FAIL, PASS, PREPARE or STARTED, see CampaignStatus), the request bodies of
 * getAttFormation and trialsFight, and the parts of a war report and a replay no caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CampaignStatusVo : JsonModel
    {
        public string state;
        public Array allEnemies;

        public CampaignStatusVo()
        {
            m_ArrayDict.Add("allEnemies", typeof(HeroInfo));
        }
    }

    class CampaignPassReportVo : JsonModel
    {
    }

    class MarchRequestVo : JsonModel
    {
        public string march;
    }

    class TrialsRequestVo : JsonModel
    {
        public int camp;
        public string type;
    }

    class TeamInfoVo : JsonModel
    {
    }
}
