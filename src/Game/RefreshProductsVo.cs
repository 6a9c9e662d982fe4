/*
 * Request JSON model with an industryId and an auto flag.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class RefreshProductsVo : JsonModel
    {
        public bool auto;
        public int industryId;
    }
}
