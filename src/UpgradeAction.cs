/*
 * Auto-levelling to 30 after the guide (ResumeAutomation / OnGuideCompleted start it). Each tick
 * opens the next city stage the player's level allows (the "OPEN_CITY" battle through the
 * campaign fighter) or, with none left, explores the next world area when its level and food are
 * met, and then upgrades the main heroes. Finished tasks of the task trace are claimed by
 * TaskTraceRefresher as the trace updates arrive. Stop pauses after the current tick; at level 30
 * the action finishes. Both end in GameClient.OnAutoUpgradeFinished.
 */
using System;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 自动升级到30级
    /// </summary>
    class UpgradeAction : ScheduledAction
    {
        public const int TARGET_LEVEL = 30;

        private ActionStatus m_Status = ActionStatus.Ready;

        public UpgradeAction(GameClient User)
            : base(User)
        {
        }

        private GameClient User
        {
            get { return m_User as GameClient; }
        }

        public ActionStatus WorkStatus
        {
            get { return m_Status; }
        }

        public void Start()
        {
            m_Status = ActionStatus.Doing;
            User.TopForm.m_AssistPage.BeginInvoke(new GameClient.VoidHandler(User.TopForm.m_AssistPage.UpdateAutoUpgradeUI));
            Change(0);
        }

        // 暂停：当前一轮结束后停下
        public void Stop()
        {
            if (m_Status == ActionStatus.Doing)
            {
                m_Status = ActionStatus.Paused;
                Change(0);
            }
        }

        public override void OnTick()
        {
            if (m_Status == ActionStatus.Paused)
            {
                m_Status = ActionStatus.Idle;
                User.OnAutoUpgradeFinished();
                return;
            }
            if (m_Status != ActionStatus.Doing)
            {
                return;
            }

            int nextTick = 60000;
            try
            {
                if (User.Player.Resource.LEVEL >= TARGET_LEVEL)
                {
                    m_Status = ActionStatus.Finished;
                    User.OnAutoUpgradeFinished();
                    return;
                }

                // 开城
                CityInfo city = FindCityToOpen();
                if (city != null)
                {
                    User.GotoCity(city.id, true);
                    CityLevelVo req = new CityLevelVo();
                    req.cityId = city.id;
                    req.level = city.openProgress + 1;
                    if (User.configUpdater.Process("OPEN_CITY", User.worldMessage.DoAttackCity(req), null) == RequestResult.Success)
                    {
                        nextTick = 3000;
                    }
                }
                else
                {
                    // 探索新区域
                    worldexploreConfig explore = User.Config.GetWorldExploreConfig(User.Player.m_curChapter + 1);
                    if (explore != null && User.Player.Resource.LEVEL >= explore.needlv && User.Player.Resource.FOOD >= explore.needfood)
                    {
                        User.worldMessage.ExploreWorldArea();
                        nextTick = 3000;
                    }
                }

                // 升级主将
                User.UpgradeMainHeroes(User.Player.Resource.LEVEL, "初级经验书");
                User.UpgradeHeroesIfReady();
            }
            finally
            {
                if (m_Status == ActionStatus.Doing)
                {
                    Change(nextTick);
                }
                else if (m_Status == ActionStatus.Paused)
                {
                    Change(0);
                }
            }
        }

        // 已探索区域中可以开放、且等级已够的城市
        private CityInfo FindCityToOpen()
        {
            foreach (CityInfo city in User.Player.Map.m_CityDict.Values)
            {
                if (city.openStatus == CityMap.OPEN_ENABLE
                    && city.openCityConfigs != null
                    && city.openProgress < city.openCityConfigs.Count
                    && city.openCityConfigs[city.openProgress].openLevel <= User.Player.Resource.LEVEL)
                {
                    return city;
                }
            }
            return null;
        }
    }
}
