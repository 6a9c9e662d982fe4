/*
 * Claims rewards for finished tasks on a timer. Each tick collects the ids of tasks whose status
 * is FIN from the player's shared DisplayTasks dictionary, sends a finishTask request for each,
 * announces the ones the server confirms, and then removes every collected id. The dictionary is
 * locked only while it is scanned and while ids are removed, so the network calls run without
 * holding the lock.
 */
using System.Collections.Generic;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    class TaskAutoClaimer: TimerTask
    {
        /// <summary>
        /// This is true only while Tick runs. Start reads it to choose the delay: 100 ms when idle,
        /// 1000 ms when a tick is in progress.
        /// </summary>
        private bool m_bWorking;

        public TaskAutoClaimer(GameAssistant User)
            : base(User)
        {
            m_bWorking = false;
        }

        private GameAssistant User
        {
            get
            {
                return m_User as GameAssistant;
            }
        }

        public void Start()
        {
            if (!m_bWorking)
            {
                Change(100);
            }
            else
            {
                Change(1000);
            }
        }

        public override void Tick()
        {
            m_bWorking = true;

            // The ids are copied into a local list so that the requests can be sent outside the
            // lock.
            List<int> finTasksInPlayer = new List<int>();
            lock (User.Player.DisplayTasks)
            {
                foreach (DisplayTaskVo task in User.Player.DisplayTasks.Values)
                {
                    if (task.status == "FIN")
                    {
                        finTasksInPlayer.Add(task.id);
                    }
                }
            }

            foreach (int id in finTasksInPlayer)
            {
                FinishTaskResponseVo finTaskResposeVo = User.m_MessageTask.finishTask(id);
                // The reward message is shown only when the reply echoes the requested id. A reply
                // for another id passes silently.
                if (finTaskResposeVo.taskId == id)
                {
                    TaskConfig taskvo = User.Config.GetTaskConfig(id);
                    User.ShowMessage(string.Format("{0}任务：{1}完成，自动领取奖励", taskvo.mainType, taskvo.name));
                }
            }

            lock (User.Player.DisplayTasks)
            {
                // Every collected id is removed whether or not its reply matched.
                foreach (int id in finTasksInPlayer)
                {
                    User.Player.DisplayTasks.Remove(id);
                }
            }
            m_bWorking = false;
        }
    }
}
