/*
 * Automates hero feasts for one GameClient. Each scheduled tick runs the free common feast, the
 * free gold feast and, from player level 36, the free inn wine action, then schedules itself for
 * the shortest remaining wait. DoJiuyan runs one common feast, free when its timer allows and paid
 * otherwise. DoJiuyanTask repeats it for a task's outstanding count, and DoAllJiuyan sends paid
 * feasts for every full batch of 10 烈酒; both hold the client's timer mutex.
 */
using System;
using System.Collections.Generic;

using KingAssist.FrameWork;
using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
    class FeastAutomation : KingAssist.FrameWork.ScheduledAction
    {
        public FeastAutomation(GameClient User) : base(User) { }

        private GameClient User
        {
            get { return m_User as GameClient; }
        }
        /// <summary>
        /// Starts as true. SetAutoFeast(true) schedules the first tick in 50 ms.
        /// </summary>
        private bool m_bAutoHeroFeast = true;

        public override void OnTick()
        {
            if (m_bAutoHeroFeast)
            {
                _AutoHeroFeast();
            }
        }

        public void SetAutoFeast(bool bAuto)
        {
            m_bAutoHeroFeast = bAuto;
            if (m_bAutoHeroFeast)
            {
                User.LogInfo("开启自动免费酒宴和客栈煮酒");
                Change(50);
            }
            else
            {
                Change(-1);
                User.LogInfo("关闭自动免费酒宴和客栈煮酒");
            }
        }

        private void _AutoHeroFeast()
        {
            try
            {
                KingAssist.Game.RefreshTimesVo feastInfo = User.heroMessage.GetFeastInfo();

                // flag records that a feast was attempted, whether it succeeded or failed, so the
                // timers are read again before scheduling.
                bool flag = false;

                if (feastInfo.commonLeftSeconds == 0)
                {
                    KingAssist.Game.FeastHeroRequestVo request = new KingAssist.Game.FeastHeroRequestVo();
                    request.free = true;
                    // A commonLeftSeconds of 0 makes this send the free COMMON_FIVE feast.
                    request.type = "COMMON_FIVE";

                    if (User.heroMessage.FeastHero(request))
                    {
                        User.m_Logger.LogTips("成功完成一次免费酒宴");

                        System.Threading.Thread.Sleep(500);
                    }
                    else
                    {
                        User.m_Logger.LogImportant("免费酒宴失败");
                    }

                    flag = true;
                }

                if (feastInfo.goldLeftSeconds == 0)
                {
                    KingAssist.Game.FeastHeroRequestVo request = new KingAssist.Game.FeastHeroRequestVo();
                    request.free = true;
                    // Once goldLeftSeconds reaches 0, a GOLD_ONE feast is also sent as free.
                    request.type = "GOLD_ONE";

                    if (User.heroMessage.FeastHero(request))
                    {
                        User.m_Logger.LogTips("成功完成一次免费盛宴");

                        System.Threading.Thread.Sleep(500);
                    }
                    else
                    {
                        User.m_Logger.LogImportant("免费盛宴失败");
                    }

                    flag = true;
                }

                if (flag)
                {
                    feastInfo = User.heroMessage.GetFeastInfo();
                }
                KingAssist.Game.WineInfoResponseVo wine = null;
                // The wine step runs only at LEVEL 36 or above. wineHero is called when wineTms is
                // 0, and after a success the info is read again so NextTime is current.
                if (User.Player.Resource.LEVEL >= 36)
                {
                    wine = User.heroMessage.getWineInfo();
                    if (wine.wineTms == 0)
                    {
                        if (User.heroMessage.wineHero())
                        {
                            User.m_Logger.LogTips("成功完成一次客栈免费煮酒论英雄");

                            System.Threading.Thread.Sleep(500);

                            wine = User.heroMessage.getWineInfo();
                        }
                        else
                        {
                            User.m_Logger.LogImportant("客栈免费煮酒论英雄失败");
                        }
                    }
                }

                // The next tick, in seconds, is the smaller feast wait, lowered to wine.NextTime
                // when wine info was read. For example, common 1800, gold 7200 and NextTime 600
                // give 600, so Change receives 601000 ms.
                int delaySecond = Math.Min(feastInfo.commonLeftSeconds, feastInfo.goldLeftSeconds);

                if (wine != null && delaySecond > wine.NextTime)
                {
                    delaySecond = wine.NextTime;
                }

                TimeSpan t = new TimeSpan(0, 0, delaySecond + 1);
                User.LogInfo(String.Format("下次免费酒宴将在{0}以后进行", t));
                {
                    int delay = (delaySecond + 1) * 1000;
                    base.Change(delay);
                }
            }
            catch (Exception E)
            {
                // On any exception, the error is logged and the next tick comes after a minute.
                User.LogInfo("_AutoHeroFeast: " + E.Message);
                base.Change(60 * 1000);
            }
        }

        /// <summary>
        /// 酒宴
        /// </summary>
        public void DoJiuyan()
        {
            try
            {
                KingAssist.Game.RefreshTimesVo feastInfo = User.heroMessage.GetFeastInfo();
                KingAssist.Game.FeastHeroRequestVo request = new KingAssist.Game.FeastHeroRequestVo();
                // The feast is free when the common timer is ready and paid otherwise. Either way,
                // fewer than 10 烈酒 in stock stops it before any request is sent.
                if (feastInfo.commonLeftSeconds == 0)
                {
                    request.free = true;
                }
                else
                {
                    request.free = false;
                }
                request.type = "COMMON_FIVE";
                int count = User.Player.GetItemCount("烈酒");
                if (count < 10)
                {
                    User.LogInfo(String.Format("烈酒不足"));
                    return;
                }

                if (User.heroMessage.FeastHero(request))
                {
                    User.m_Logger.LogTips("成功完成一次酒宴");
                }
                else
                {
                    User.m_Logger.LogImportant("酒宴失败");
                }

            }
            catch (Exception E)
            {
                User.LogInfo("DoJiuyan: " + E.Message);
            }
        }

        public void DoJiuyanTask()
        {
            // The mutex is released in finally, including on the early return.
            User.EnterTimerMutex();
            try
            {
                // Uses the first task config found for 酒宴. A missing or FIN task is logged as
                // done. Otherwise DoJiuyan runs goal.req - goal.got times; for example, req 5 and
                // got 2 give 3 feasts.
                List<KingAssist.Config.PlayerTaskConfig> list = User.Config.GetIndustryInfosByType("酒宴");
                if (list == null || list.Count == 0)
                {
                    return;
                }
                KingAssist.Game.DisplayTaskVo Task = User.Player.GetTaskVoById(list[0].id);
                if (Task != null && Task.status != "FIN")
                {
                    int count = Task.goal.req - Task.goal.got;
                    if (count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            this.DoJiuyan();
                        }
                    }
                }
                else
                {
                    User.LogInfo("今日酒宴任务已完成");
                }
            }
            catch (Exception E)
            {
                User.LogInfo("DoJiuyanTask: " + E.Message);
            }
            finally
            {
                User.LeaveTimerMutex();
            }
        }

        public void DoAllJiuyan()
        {
            User.EnterTimerMutex();
            try
            {
                KingAssist.Game.RefreshTimesVo feastInfo = User.heroMessage.GetFeastInfo();
                int count = User.Player.GetItemCount("烈酒");
                if (count < 10)
                {
                    User.LogInfo(String.Format("烈酒不足"));
                    return;
                }
                // One paid COMMON_FIVE is sent per 10 in stock, so 37 gives 3. The first failure
                // stops the loop.
                int times = count / 10;
                for (int i = 0; i < times; i++)
                {
                    KingAssist.Game.FeastHeroRequestVo request = new KingAssist.Game.FeastHeroRequestVo();
                    request.free = false;
                    request.type = "COMMON_FIVE";
                    if (User.heroMessage.FeastHero(request))
                    {
                        User.m_Logger.LogTips("成功完成一次酒宴");
                    }
                    else
                    {
                        User.m_Logger.LogImportant("酒宴失败");
                        break;
                    }
                }
            }
            catch (Exception E)
            {
                User.LogInfo("DoJiuyan: " + E.Message);
            }
            finally
            {
                User.LeaveTimerMutex();
            }
        }
    }
}
