/*
 * Request body that selects a corps industry by cityId, together with a type string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CorpsIndustryRequestVo : JsonModel
    {
        /// <summary>
        /// 军团产业的id
        /// </summary>
        public int cityId;

        /// <summary>
        /// 类型
        /// </summary>
        public string type;	
    }
}
