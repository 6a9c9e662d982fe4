/*
 * Request body that names which feature slot of which hero to update; featureIdx is documented as
 * 1 to 3.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class UpdateArmyFeatureRequestVo : JsonModel
    {
        /// <summary>
        /// 特性Id(1-3)
        /// </summary>
        public int featureIdx;
        /// <summary>
        /// 英雄序号
        /// </summary>
        public int heroIdx;	
    }
}
