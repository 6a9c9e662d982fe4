/*
 * Maps national-war city replies: preparation status, a fight with its replay and troop info, a
 * city entry, and energy figures.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCPrepareVo : KingAssist.FrameWork.JsonModel
    {
        public NationalWarStatusVo status;
	}

    class SCFightVo : KingAssist.FrameWork.JsonModel
    {
        public int endTm;
        public ReplayVo replay;
        /// <summary>
        /// TroopsA and TroopsB are both TroopsFightInfoVo, one for each side of the fight.
        /// </summary>
        public TroopsFightInfoVo TroopsA;
        public TroopsFightInfoVo TroopsB;
        public int way;
    }

    class SCEnterCityVo : KingAssist.FrameWork.JsonModel
    {
        public int cityId;
        public long playerId;
    }

    class SCEnergyInfoVo : KingAssist.FrameWork.JsonModel
    {
        public int consume;
        public int max;
        public long recover;
        public int times;
        public int value;
    }
}
