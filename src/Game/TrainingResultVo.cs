/*
 * Carries a training result: exp gained, hero index, minutes, used and total times, plus an
 * increase array. The constructor registers TrainIncreaseExpVo as that array's element type in
 * m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 官衙修炼完成响应
    /// </summary>
    [Serializable]
    class TrainingResultVo : VoBase
    {
        public int gainExp;
        public int heroIndex;
        public Array increase;
        public int totalTimes;
        public int trainMinute;
        public int usedTimes;

        public TrainingResultVo()
        {
            //force data type
            //父类添加obj
            this.m_ArrayDict.Add("increase", typeof(TrainIncreaseExpVo));
        }
    }
}
