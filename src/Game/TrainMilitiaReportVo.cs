/*
 * Training report: experience gained and the level before and after.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class TrainMilitiaReportVo : JsonModel
    {
        public int exp;
        public int fromLevel;
        public int toLevel;
    }
}
