/*
 * Game data object whose tasks array is registered as DisplayTaskVo items.
 */
using System;

namespace KingAssist.Game
{
	internal class TaskListVo : KingAssist.FrameWork.JsonModel
	{
		public TaskListVo()
		{
			this.m_ArrayDict.Add("tasks", typeof(DisplayTaskVo));
		}

		public Array tasks;
	}
}
