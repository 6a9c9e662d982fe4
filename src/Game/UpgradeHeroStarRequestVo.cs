/*
 * Wraps one integer index, which Encode writes as {"index":3} when index is 3.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 UpgradeHeroStarRequestVo
///<para>
/// index {int};
///</para>
///</summary>
    class UpgradeHeroStarRequestVo : JsonModel
    {
        public int index;
        
        public UpgradeHeroStarRequestVo()
            : base()
        {
        }
    }
}
