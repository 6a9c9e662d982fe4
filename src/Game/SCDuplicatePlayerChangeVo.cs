/*
 * Message carrying an index and a join flag, built on JsonModel.
 */
using KingAssist.FrameWork;


namespace KingAssist.Game
{
    class SCDuplicatePlayerChangeVo : JsonModel
    {
        public int index;
        public bool join;

        public SCDuplicatePlayerChangeVo()
            : base()
        {
        }
    }
}
