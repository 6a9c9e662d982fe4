/*
 * A task list whose tasks array is registered in m_ArrayDict, so its elements are parsed as
 * DisplayTaskVo.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TaskListVo2:VoBase
    {
        public System.Array tasks;

        public TaskListVo2()
        {
            m_ArrayDict.Add("tasks", typeof(DisplayTaskVo));
        }
    }
}
