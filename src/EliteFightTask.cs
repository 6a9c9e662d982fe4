/*
 * Fights the chosen elite stage (讨伐群雄) when auto-run is on. SetAutoRun schedules a tick 500 ms
 * later, and OnTick fights the stage up to FightTimes times through CampaignMessage.eliteFight and
 * the battle runner. When the free daily fights run out it buys more with gold (黄金讨伐) while
 * HuangjinBuy is set and the server's bought count is below HuangjinBuyTimes. It does not
 * reschedule itself.
 */
using System;
using System.Threading;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    internal class EliteFightTask : ScheduledAction
    {
        /// <summary>
        /// 关卡 (the stage) and 章节 (the chapter holding it in fb1..fb5); both come from the page.
        /// </summary>
        public EliteFBOneConfig CampaignConfig;
        public FightBaseConfig StageConfig;
        /// <summary>
        /// Formation for every fight; null lets the battle runner pick the strongest heroes.
        /// </summary>
        public HeroTeamVo Context;
        public string FightDifficult = EliteDifficultEnum.NORMAL;
        public int FightTimes = 5;
        public bool HuangjinBuy;
        /// <summary>
        /// Target for the server-reported daily purchase count eliteBuyTimes.
        /// </summary>
        public int HuangjinBuyTimes = 3;

        private bool m_bAuto;

        public EliteFightTask(GameClient User) : base(User)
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
                DoEliteFight();
            }
        }

        public void SetAutoRun(bool bAuto)
        {
            m_bAuto = bAuto;
            if (m_bAuto)
            {
                User.LogInfo("开启自动讨伐群雄");
                Change(500);
            }
            else
            {
                Change(-1);
                User.LogInfo("关闭自动讨伐群雄");
            }
        }

        private void DoEliteFight()
        {
            try
            {
                if (CampaignConfig == null || StageConfig == null)
                {
                    User.m_Logger.LogImportant("请选择讨伐群雄的章节和关卡");
                    return;
                }
                int nStage = StageConfig.GetFbIndex(CampaignConfig.fbid);

                DailyTimesVo times = User.campaignMessage.getLeftTimes();
                for (int i = 0; i < FightTimes && m_bAuto; i++)
                {
                    if (times.elite <= 0)
                    {
                        // 免费次数用完后才用黄金购买
                        if (!HuangjinBuy || times.eliteBuyTimes >= HuangjinBuyTimes || times.eliteCanBuyTimes <= 0)
                        {
                            User.LogInfo("今日讨伐群雄次数已用完");
                            break;
                        }
                        times = User.campaignMessage.eliteBuyTime();
                        if (times.elite <= 0)
                        {
                            User.m_Logger.LogImportant("黄金购买讨伐次数失败");
                            break;
                        }
                        User.LogInfo(string.Format("黄金购买第{0}次讨伐", times.eliteBuyTimes));
                    }

                    User.LogInfo(string.Format("开始讨伐群雄<{0}>{1}", CampaignConfig.name, FightDifficult));
                    FightResponseVo rsp = User.campaignMessage.eliteFight(StageConfig.id, nStage, FightDifficult);
                    if (User.configUpdater.Process("ELITE", rsp, Context) != RequestResult.Success)
                    {
                        break;
                    }
                    Thread.Sleep(1000);
                    times = User.campaignMessage.getLeftTimes();
                }
            }
            catch (Exception e)
            {
                User.LogInfo("EliteFight: " + e.Message);
            }
        }
    }
}
