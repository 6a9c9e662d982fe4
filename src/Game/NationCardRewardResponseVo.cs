/*
 * Reward reply holding a chest type and a rewards array parsed as DisplayRewardPackageVo entries,
 * a type registered in the constructor.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class NationCardRewardResponseVo : JsonModel
    {
        public string chestType;
        public Array rewards;

        public NationCardRewardResponseVo()
        {
            this.m_ArrayDict.Add("rewards", typeof(DisplayRewardPackageVo));
        }
    }
}
