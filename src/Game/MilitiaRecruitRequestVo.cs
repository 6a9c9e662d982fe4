/*
 * Request body naming the recruit type as a string.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class MilitiaRecruitRequestVo : JsonModel
    {
        public string recruitType;
    }
}
