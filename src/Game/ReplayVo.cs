/*
 * Battle replay data for two sides, marked by the l and r prefixes: each side's heroes and team,
 * plus round records and the script and report text. The constructor registers the element types
 * of the three arrays so they parse as HeroInfo and WarRoundVo.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ReplayVo : JsonModel
    {
        public ReplayVo()
        {
            this.m_ArrayDict.Add("lheros", typeof(HeroInfo));
            this.m_ArrayDict.Add("rheros", typeof(HeroInfo));
            this.m_ArrayDict.Add("roundArr", typeof(WarRoundVo));
        }

        public Array lheros;

        public TeamInfoVo lteam;

        public Array rheros;

        public TeamInfoVo rteam;

        public string script;

        public string warReport;

        public Array roundArr;
    }
}
