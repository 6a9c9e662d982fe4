/*
 * CampaignFighter runs one staged battle from setup to result. It reads the attack formation and
 * the next enemies, picks or reuses a formation, checks food and saves the formation. It then
 * repeatedly asks to fight and waits for an SCWarReport message. The report arrives on another
 * thread through OnWarReport, which parses it into the shared m_Report and signals m_ReportEvent,
 * and Process blocks on that event for up to 120 seconds. A Mutex lets only one battle use the
 * shared report at a time.
 */
using System;
using KingAssist.FrameWork;
using System.Threading;

namespace KingAssist.Game
{
    class CampaignFighter
    {
        /// <summary>
        /// A Mutex has thread affinity. It is acquired and released within Process on the same
        /// thread.
        /// </summary>
        protected Mutex BattleMutex;

        /// <summary>
        /// This report object is reused across rounds and battles, which is why its state is reset
        /// before each fight.
        /// </summary>
        private BattleReportVo m_Report;
        private ResponseHandlers.ResponseCallback m_ReportHandler;
        /// <summary>
        /// An AutoResetEvent releases one wait per Set and then resets itself.
        /// </summary>
        private AutoResetEvent m_ReportEvent;

        private GameClient m_User;

        public CampaignFighter(GameClient _user)
        {
            m_User = _user;
            m_Report = new BattleReportVo();
            m_ReportHandler = new ResponseHandlers.ResponseCallback(OnWarReport);
            m_ReportEvent = new AutoResetEvent(false);
            BattleMutex = new Mutex();
        }

        /// <summary>
        /// This is called from the message-handling side. The report is parsed before Set so that
        /// the waiting thread sees the new status.
        /// </summary>
        private void OnWarReport(string result)
        {
            m_Report.Parse(result);
            m_ReportEvent.Set();
        }

        public RequestResult Process(string stageType, FightResponseVo entVo, HeroTeamVo fightZhengxingVo)
        {
            RequestResult ret = RequestResult.Success;

            try
            {
                BattleMutex.WaitOne();

                // 获取当前活动名称
                string stageName = GameUtils.GetActivityTypeName(stageType);

                // 获取进攻阵型信息
                AttackFormationVo attZhengxingVo = m_User.campaignMessage.getAttFormation(stageType);

                // 进入战场
                WarEncounterVo enemy = m_User.campaignMessage.nextEnemies();
                System.Threading.Thread.Sleep(1000);

                HeroTeamVo fightZhengxing = null;
                bool bAdjust = false; // 是否可以调整武将
                // 如果是第一次战斗
                if (fightZhengxingVo == null)
                {
                    // 在选择推图阵型
                    int totalPower = enemy.TotalPower;

                    // 延长远征 中 推图武力
                    if (entVo != null && entVo.TotalPower > totalPower)
                    {
                        totalPower = entVo.TotalPower;
                    }

                    // 找最强的阵型
                    fightZhengxing = m_User.PickHeroesByPower(totalPower);
                    bAdjust = true;
                }
                else
                {
                    fightZhengxing = fightZhengxingVo;
                }

                // 调整阵型
                int needFoodNum = attZhengxingVo.costFd;
                // Food is re-evaluated only when the chosen formation differs from the server's.
                // If an auto-picked formation evaluates to 0 food, the strongest heroes are tried
                // instead.
                if (fightZhengxing != null && !fightZhengxing.IsSameTeam(attZhengxingVo))
                {
                    FoodPowerInfoVo clientMarchVo = m_User.campaignMessage.evalMarchFormation(fightZhengxing);
                    // 调整武将分布
                    if (clientMarchVo.food == 0)
                    {
                        if (bAdjust)
                        {
                            fightZhengxing = m_User.PickHeroesByPower(int.MaxValue);
                            clientMarchVo = m_User.campaignMessage.evalMarchFormation(fightZhengxing);
                        }
                    }
                    m_User.LogInfo(string.Format( "上阵英雄: {1}", stageName, fightZhengxing.GetHeroNames(m_User) ) );
                    // The cost comes from the evaluation. When the formation is unchanged, the
                    // server's costFd stands.
                    needFoodNum = clientMarchVo.food;
                }
                else
                {
                    m_User.LogInfo(stageName + "上阵英雄无变化");
                }

                // 判断粮草是否足够
                if ( needFoodNum > m_User.Player.Resource.FOOD )
                {
                    m_User.m_Logger.LogImportant(stageName + "粮草不足");
                    m_User.campaignMessage.quitCampaign();
                    return RequestResult.NoFood;
                }

                m_User.campaignMessage.saveFormation(fightZhengxing);


                while (true)
                {

                    // The handler is registered before fightNext so that the report cannot arrive
                    // unhandled. It is removed after every round.
                    m_User.RegisterHandler("SCWarReport", m_ReportHandler);
                    if (m_Report.status != null)
                    {
                        // Resetting the state keeps a STARTED or PASS value from an earlier round
                        // from being read again.
                        m_Report.status.state = "PREPARE";
                    }
                    // If fightNext returns false, there is no wait. The state is still PREPARE, so
                    // the loop breaks and the PASS check below turns the result into Error.
                    if (m_User.campaignMessage.fightNext())
                    {
                        if (!m_ReportEvent.WaitOne(120000, false))
                        {
                            m_User.LogInfo(stageName + "等待超时");
                            m_User.UnregisterHandler("SCWarReport");
                            ret = RequestResult.TimeOut;
                            break; // 跳出循环
                        }
                    }


                    m_User.UnregisterHandler("SCWarReport");

                    if (m_Report.status == null)
                    {
                        m_User.m_Logger.LogImportant(string.Format("{0}战场异常", stageName));
                        m_User.campaignMessage.quitCampaign();
                        ret = RequestResult.Error;
                        break; // 跳出循环
                    }

                    if (m_Report.status.state == "FAIL")
                    {
                        m_User.m_Logger.LogImportant(string.Format("{0}战斗失败", stageName));
                        ret = RequestResult.Failed;
                        break; // 跳出循环
                    }

                    // STARTED means more enemies follow. After the pauses, the next round is
                    // fought with the same handler setup.
                    if (m_Report.status.state == "STARTED")
                    {
                        Thread.Sleep(2000);
                        m_User.campaignMessage.nextEnemies();
                        Thread.Sleep(5000);
                        // 继续战斗
                        continue;
                    }
     
                    // 战斗完成，退出循环
                    break;
                }

                // Only a final PASS state counts as success. Any other state quits the campaign
                // and returns Error.
                if (ret == RequestResult.Success)
                {
                    if (m_Report.status.state == "PASS")
                    {
                        m_User.m_Logger.LogTips(string.Format("{0}战斗成功", stageName));
                        ret = RequestResult.Success;
                    }
                    else
                    {
                        m_User.m_Logger.LogImportant(string.Format("{0}出错了", stageName));
                        m_User.campaignMessage.quitCampaign();
                        ret = RequestResult.Error;
                    }
                }

            }
            catch (Exception)
            {
                ret = RequestResult.Error;
            }
            finally
            {
                // The mutex is also released on the early NoFood return, because finally runs for
                // returns inside try.
                BattleMutex.ReleaseMutex();
            }


            return ret;
        }
    }
}
