/*
 * Two message values: national-war info that wraps a display object, and campaign counters for
 * arena, lmarch and elite with the elite buy limits.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class NationalWarInfoVo : VoBase
    {
        public DisplayNationalWarVo disp;
    }

    class CampaignStatusVo2 : VoBase
    {
        public int arena;
        public int lmarch;
        public int elite;
        public int eliteBuyTimes;
        public int eliteCanBuyTimes;
    }
}
