/*
 * Maps a reward reply onto a DisplayRewardPackageVo, whose helpers turn it into display text.
 */
using System;

using KingAssist.FrameWork;

namespace KingAssist.Game
{
    #region New Game    2010-12-03

    class TravelRewardResponseVo : KingAssist.FrameWork.JsonModel
    {
        public DisplayRewardPackageVo rewards;


        static public Object keyTypeMap;
    }

    #endregion
}
