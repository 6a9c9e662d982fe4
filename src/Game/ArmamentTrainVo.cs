/*
 * Holds armament-training state parsed through FrameWork.VoBase, with its constructor pairing the
 * armaments array with ArmamentItemVo.
 */
using System;

namespace KingAssist.Game
{
    class ArmamentTrainVo : FrameWork.VoBase
    {
        public Array armaments;
        public int freeRefreshTime;
        public int heroIndex;
        public int heroIntl;
        public bool inTrain;
        public int produceCost;
        public int refreshCost;
        public string selectedArmament;
        public int totalTimes;
        public int trainMinute;
        public int usedTimes;

        public ArmamentTrainVo()
        {
            m_ArrayDict.Add("armaments", typeof(ArmamentItemVo));
        }
    }
}
