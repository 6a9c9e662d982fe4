/*
 * Parsed result of Task.finishTask, which TaskMessage.finishTask returns to its callers.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class FinishTaskResponseVo : JsonModel
    {
        /// <summary>
        /// 任务Id
        /// </summary>
        public int taskId;
    }
}
