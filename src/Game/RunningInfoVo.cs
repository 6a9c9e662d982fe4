/*
 * Running task info: a task id, start and end times, and a looted count, plus a static keyTypeMap.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class RunningInfoVo : JsonModel
    {
        public int endTime;
        public static object keyTypeMap;
        public int lootedCount;
        public int startTime;
        public int taskId;
    }
}
