/*
 * Request type carrying a page number and page size for a list.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TeamListRequestVo : JsonModel
    {
        public int currentPage;
        public int pageSize;

        public TeamListRequestVo()
            : base()
        {
        }
    }
}
