/*
 * Turns in every task the player has finished, then drops those tasks from the shared task table.
 * CollectFinishedTasks snapshots the ids of tasks with status FIN while holding the lock on
 * Player.Tasks. It calls finishTask for each id outside the lock, so the table is not locked
 * during those calls, then relocks to remove the ids. m_bWorking is true during a pass, and in
 * that state Start reschedules after 1000 ms instead of 100 ms.
 */
using System.Collections.Generic;

namespace KingAssist
{
	internal class TaskCollector : KingAssist.FrameWork.WorkerBase
	{
		public TaskCollector(UserSession User) : base(User)
		{
			this.m_bWorking = false;
		}

		private UserSession User
		{
			get
			{
				return this.m_User as UserSession;
			}
		}

		public void Start()
		{
			if (!this.m_bWorking)
			{
				this.Change(100);
				return;
			}
			this.Change(1000);
		}

		public override void CollectFinishedTasks()
		{
			this.m_bWorking = true;
			List<int> list = new List<int>();
			lock (this.User.Player.Tasks)
			{
				foreach (KingAssist.Game.DisplayTaskVo displayTaskVo in this.User.Player.Tasks.Values)
				{
					if (displayTaskVo.status == "FIN")
					{
						list.Add(displayTaskVo.id);
					}
				}
			}
			foreach (int num in list)
			{
				KingAssist.Game.FinishTaskResponseVo finishTaskResponseVo = this.User.m_MessageTask.finishTask(num);
				// Only logs when the response echoes the same task id; the task is removed
				// afterwards either way.
				if (finishTaskResponseVo.taskId == num)
				{
					KingAssist.Config.yut8291921 taskConfig = this.User.iou8291421.das8298067(num);
					this.User.weq8318472(string.Format("{0}任务：{1}完成，自动领取奖励", taskConfig.mainType, taskConfig.name));
				}
			}
			lock (this.User.Player.Tasks)
			{
				foreach (int key in list)
				{
					this.User.Player.Tasks.Remove(key);
				}
				this.m_bWorking = false;
			}
		}

		private bool m_bWorking;
	}
}
