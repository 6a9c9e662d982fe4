/*
 * One task: its id, a status string and the goal attached to it.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class DisplayTaskVo : JsonModel
    {
        public string status;
        public DisplayGoalVo goal;
        public int id;
    }
}
