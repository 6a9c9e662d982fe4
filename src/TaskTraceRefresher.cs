/*
 * Scheduled action that collects rewards for finished tasks. OnTick copies the ids of tasks whose
 * status is FIN while holding the TaskVoList lock. It then calls finishTask for each id outside
 * the lock and logs the tasks whose reply carries a matching taskId. Finally it removes every
 * collected id from TaskVoList. Start uses a short delay when no tick is running and a longer one
 * while one is.
 */
using System.Collections.Generic;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    class TaskTraceRefresher : ScheduledAction
    {
        bool m_bWorking;

        public TaskTraceRefresher(GameClient User)
            : base(User)
        {
            m_bWorking = false;
        }

        GameClient User
        {
            get
            {
                return m_User as GameClient;
            }
        }

        public void Start()
        {
            if (!m_bWorking)
            {
                // Short delay when idle, longer delay while a tick is still in progress.
                Change(100);
            }
            else
            {
                Change(1000);
            }
        }

        public override void OnTick()
        {
            m_bWorking = true;

            // The ids are copied so that the network calls run without holding the lock.
            List<int> list = new List<int>();

            #region 寻找可以领取的任务

            lock (User.Player.TaskVoList)
            {
                foreach (DisplayTaskVo item in User.Player.TaskVoList.Values)
                {
                    if (item.status == "FIN")
                    {
                        list.Add(item.id);
                    }
                }
            }

            #endregion

            #region 逐一领取

            foreach (int id in list)
            {
                FinishTaskResponseVo responseVo = User.m_MessageTask.finishTask(id);
                if (responseVo.taskId == id)
                {
                    // The task's type and name for the log line come from the config lookup by the
                    // same id.
                    PlayerTaskConfig config = User.Config.GetIndustryInfoById(id);
                    User.LogInfo(string.Format("{0}任务：{1}完成，自动领取奖励", config.mainType, config.name));
                }
            }

            #endregion

            #region 去掉已经领取成功的任务

            lock (User.Player.TaskVoList)
            {
                // Every collected id is removed, including ones whose reply did not carry a
                // matching taskId.
                foreach (int id in list)
                {
                    User.Player.TaskVoList.Remove(id);
                }
            }
            // Cleared only at the end of the pass; if an earlier call throws, it stays true and
            // Start keeps using the longer delay.
            m_bWorking = false;

            #endregion
        }
    }
}
