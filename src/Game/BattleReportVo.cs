/*
 * A battle result message. The constructor registers HeroAddExpResultVo as the element type for
 * the heroExp array.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class BattleReportVo : JsonModel
    {
        public Array heroExp;
        public TrainMilitiaReportVo miliReport;
        public CampaignPassReportVo passReport;
        public AddExpResultDataVo playerExp;
        public CampaignStatusVo status;

        public BattleReportVo()
        {
            m_ArrayDict.Add("heroExp", typeof(HeroAddExpResultVo));
        }
    }
}
