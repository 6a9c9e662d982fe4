/*
 * Trains the city-defence militia (城防兵) in the corps cities chosen on the daily page when
 * auto-run is on. SetAutoRun schedules a tick 500 ms later; OnTick goes to each target city in
 * turn and fights training battles there (MilitiaMessage.recruit, then the battle runner with
 * savedFormation) while the day's fund-paid training count lasts. It does not reschedule itself.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    internal class MilitiaWork : ScheduledAction
    {
        /// <summary>
        /// Cities trained in, in list order; the page keeps it in step with its target list box.
        /// </summary>
        public List<CityInfoVo> TargetMilitiaCities = new List<CityInfoVo>();
        /// <summary>
        /// Formation for every training battle; null lets the battle runner pick the heroes.
        /// </summary>
        public HeroTeamVo savedFormation;

        private bool m_bAuto;

        public MilitiaWork(GameClient User) : base(User)
        {
        }

        private GameClient User
        {
            get { return m_User as GameClient; }
        }

        public override void OnTick()
        {
            if (m_bAuto)
            {
                DoTrainMilitia();
            }
        }

        public void SetAutoRun(bool bAuto)
        {
            m_bAuto = bAuto;
            if (m_bAuto)
            {
                User.LogInfo("开启自动训练城防兵");
                Change(500);
            }
            else
            {
                Change(-1);
                User.LogInfo("关闭自动训练城防兵");
            }
        }

        private void DoTrainMilitia()
        {
            try
            {
                if (TargetMilitiaCities.Count == 0)
                {
                    User.m_Logger.LogImportant("请选择需要训练城防兵的城市");
                    return;
                }
                foreach (CityInfoVo city in TargetMilitiaCities.ToArray())
                {
                    if (!m_bAuto)
                        break;
                    // 跳转到要训练的城池
                    if (User.Player.m_CurCityID != city.cityId)
                    {
                        User.worldMessage.CitySituationDetail(city.cityId);
                        User.GotoCity(city.cityId, true);
                    }

                    MilitiaRecruitStatusResponseVo status = User.m_MessageMilitia.getRecruitStatus();
                    if (status.fundRecruitTimes <= 0)
                    {
                        User.LogInfo("今日城防兵训练次数已用完");
                        break;
                    }
                    while (m_bAuto && status.fundRecruitTimes > 0)
                    {
                        User.LogInfo(string.Format("开始在<{0}>训练城防兵", city.cityName));
                        FightResponseVo rsp = User.m_MessageMilitia.recruit("FUND");
                        if (User.configUpdater.Process("TRAIN_MILITIA", rsp, savedFormation) != RequestResult.Success)
                        {
                            return;
                        }
                        Thread.Sleep(1000);
                        status = User.m_MessageMilitia.getRecruitStatus();
                    }
                    User.LogInfo(string.Format("<{0}>城防兵{1}级 经验{2}/{3} 人数{4}/{5}", city.cityName,
                        status.level, status.exp, status.mxExp, status.num, status.maxNum));
                }
            }
            catch (Exception e)
            {
                User.LogInfo("TrainMilitia: " + e.Message);
            }
        }
    }
}
