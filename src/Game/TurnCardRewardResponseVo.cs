/*
 * Response for a card-turn reward. Registering rewards in m_ArrayDict gives the element type,
 * DisplayRewardPackageVo, used to build that array.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TurnCardRewardResponseVo : JsonModel
    {
        public TurnCardRewardResponseVo()
        {
            this.m_ArrayDict.Add("rewards", typeof(DisplayRewardPackageVo));
        }

        public Array rewards;	
    }
}
