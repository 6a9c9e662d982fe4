/*
 * Ranking row model: playerId, nickName, level, corps, flag, rankNo and zhanji.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    #region 星耀杯


    class ZhanjiItemVo : JsonModel
    {
        public string corps;
        public string flag;
        public int level;
        public string nickName;
        public long playerId;
        public int rankNo;
        public int zhanji;
    }



    #endregion
}
