/*
 * Automates the expedition on a timer. When enabled, each tick loops over stations. In each pass
 * it opens earned boxes, builds a formation from the saved or strongest heroes, tops up troops and
 * morale at shop stations, fights the next battle and flips reward cards. A lost battle, or too
 * few living heroes, triggers a restart while attempts remain. Timeouts, errors and lack of food
 * reschedule the timer and leave the loop. The loop runs on the timer thread, sleeps between
 * requests, and sees SetAutoRun(false) only at the end of a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;
using System.Threading;

namespace KingAssist
{
    /// <summary>
    /// 西域远征任务
    /// </summary>
    class LongMarchAutoRunner: TimerTask
    {
        /// <summary>
        /// Set only by SetAutoRun. Tick checks it before starting, and the loop checks it after
        /// each pass.
        /// </summary>
        private bool bAutoXiyu;
        /// <summary>
        /// When this is null, the strongest heroes are picked on every pass. Otherwise it is cloned
        /// on every pass, so changes made for one battle never alter it.
        /// </summary>
        public TeamInfo SavedFormation;
        /// <summary>
        /// Carries a lost battle into the next pass, where it forces a restart.
        /// </summary>
        private bool m_isFailed;
        /// <summary>
        /// Keyed by hero index. Only heroes listed here are resupplied. Those still alive are also
        /// the reserves PrepareFormation adds, in the dictionary's enumeration order.
        /// </summary>
        public Dictionary<int, LongMarchSupplyOption> m_SupplyDict = new Dictionary<int, LongMarchSupplyOption>();

        /// <summary>
        /// Values below 5 flip that many cards one at a time. A value of 5 or more flips all cards
        /// in one request.
        /// </summary>
        public int CardFlipCount = 2;

        public LongMarchAutoRunner(GameAssistant User)
            : base(User)
        {
        }

        private GameAssistant User
        {
            get
            {
                return m_User as GameAssistant;
            }
        }

        public override void Tick()
        {
            if (bAutoXiyu)
            {
                RunLongMarch();
            }
        }

        private void RunLongMarch()
        {
            // Below level 45, the pass returns before any request is sent.
            if (User.Player.Resources.LEVEL < 45)
            {
                User.m_Logger.LogImportant("玩家等级需45级以上才能西域远征");
                return;
            }

            try
            {
                // The loop ends only through break, return or an exception. The catch below
                // reports the exception and ends the pass.
                while (true)
                {
                    // 查询英雄是否已经出征
                    HeroStatusList heroStatusVo = User.longMarchApi.getHeroStatus();

                    // 查询状态
                    StationLimitInfo myStatusVo = User.longMarchApi.getMyStatus();
                    // Without station data the tick stops. The timer is not rearmed here.
                    if (myStatusVo.stations == null || myStatusVo.stations.Length == 0)
                    {
                        User.m_Logger.LogImportant("获取西域信息出错");
                        return;
                    }

                    // 宝箱
                    OpenBoxes(myStatusVo);

                    // 购买次数
                    User.longMarchApi.getBuyResetTimes();

                    // 阵型
                    TeamInfo fightZhengxingVo = null;
                    if (SavedFormation == null)
                    {
                        fightZhengxingVo = User.PickHeroesByPower(int.MaxValue);
                    }
                    else
                    {
                        fightZhengxingVo = SavedFormation.Clone();
                    }

                    // 兵力
                    fightZhengxingVo = PrepareFormation(fightZhengxingVo, heroStatusVo);
                    // This branch runs when fewer than three living heroes remain or the last
                    // battle was lost. It restarts while leftTimes is non-zero and stops when
                    // leftTimes is 0.
                    if (fightZhengxingVo == null || m_isFailed)
                    {
                        if (myStatusVo.leftTimes == 0)
                        {
                            User.ShowMessage("西域次数已用完");
                            break;
                        }

                        myStatusVo = User.longMarchApi.restart();
                        User.ShowMessage("重新开始西域");
                        m_isFailed = false;
                        continue;
                    }

                    // 市场
                    LongMarchCityConfig lmcConfig = User.Config.getLongMarchCityConfig(myStatusVo.curStation);
                    // Only stations whose city config has a shop open it and trigger resupply.
                    if (lmcConfig != null && lmcConfig.hasShop)
                    {
                        User.longMarchApi.openShop();
                        SupplyHeroes(fightZhengxingVo, heroStatusVo);
                    }

                    // 下一场战斗
                    CampaignStatus enemy = User.longMarchApi.challengeNext();
                    // This is set on the clone, so SavedFormation keeps its own chief.
                    fightZhengxingVo.chief = -1;  // 指定使用副帅技能

                    User.ShowMessage(string.Format("开始挑战{0}第<{1}>关", AccountMerger.GetStageName("LONG_MARCH"), myStatusVo.curStation + 1));
                    ResultCode ret = User.MapNavigator.RunBattle("LONG_MARCH", enemy, fightZhengxingVo);
                    // Any result other than Success, TimeOut, Error or NoFood marks the run as
                    // failed. Those three end the pass and leave the flag clear.
                    m_isFailed = ret != ResultCode.Success && ret != ResultCode.TimeOut
                        && ret != ResultCode.Error && ret != ResultCode.NoFood;

                    // 显示翻牌奖励
                    if (ret == ResultCode.Success)
                    {
                        TurnCards();
                    }

                    else if (ret == ResultCode.TimeOut || ret == ResultCode.Error)
                    {
                        User.ShowMessage("300秒后再次尝试");
                        // The pass ends, and the timer reruns Tick after 300 seconds.
                        Change(300 * 1000);
                        break;
                    }
                    else if (ret == ResultCode.NoFood)
                    {
                        User.ShowMessage("1小时后再次尝试");
                        // BattleController returns NoFood when the cached food is below the
                        // battle's cost. The retry waits one hour.
                        Change(1 * 3600 * 1000);
                        break;
                    }

                    Thread.Sleep(500);

                    if (!bAutoXiyu)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                User.ShowMessage("RunLongMarch: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the box of every station at or before curStation whose rwd flag is false, pausing
        /// half a second between requests. Errors are reported and not rethrown, so the main loop
        /// continues.
        /// </summary>
        private void OpenBoxes(StationLimitInfo myStatusVo)
        {
            try
            {
                if ( myStatusVo == null || myStatusVo.stations == null )
                {
                    return;
                }

                foreach ( object obj in myStatusVo.stations )
                {
                    StationInfoVo info= obj as StationInfoVo;
                    if ( info.id <= myStatusVo.curStation && ! info.rwd )
                    {
                        User.longMarchApi.openBox(info.id);
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex)
            {
                User.ShowMessage("OpenBoxes: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the living heroes from the saved formation. If at least five remain, the formation
        /// is returned unchanged. Otherwise living heroes from m_SupplyDict fill it up to five, and
        /// fewer than three yields null. Example: five saved heroes with two dead leave three, and
        /// one living reserve makes four, which are passed to CreateTroopFormation.
        /// </summary>
        private TeamInfo PrepareFormation(TeamInfo saveVo, HeroStatusList heroStatusVo)
        {
            // With no status list, nothing is checked and the formation is returned as is.
            if (heroStatusVo.heros == null)
            {
                return saveVo;
            }
            List<int> hIndexs = new List<int>();

            if (saveVo.heros != null)
            {
                foreach (object obj in saveVo.heros)
                {
                    FormationPosition heroInfo = obj as FormationPosition;
                    if (!heroStatusVo.IsHeroDead(heroInfo.index))
                    {
                        hIndexs.Add(heroInfo.index);
                    }
                }
            }

            if (hIndexs.Count >= 5)
            {
                return saveVo;
            }

            // find next hero
            foreach (int hero in m_SupplyDict.Keys)
            {
                if ( hIndexs.Count >= 5 )
                {
                    break;
                }

                if ( ! hIndexs.Contains(hero) && ! heroStatusVo.IsHeroDead(hero))
                {
                    hIndexs.Add(hero);
                }
            }

            if (hIndexs.Count < 3)
            {
                return null;
            }

            return User.CreateTroopFormation(hIndexs);
        }

        /// <summary>
        /// 补充兵力
        /// </summary>
        private void SupplyHeroes(TeamInfo saveVo, HeroStatusList heroStatusVo)
        {
            foreach (object obj in saveVo.heros)
            {
                FormationPosition heroInfo = obj as FormationPosition;
                if (!m_SupplyDict.ContainsKey(heroInfo.index))
                {
                    continue;
                }

                HeroStatusVo heroHp = heroStatusVo.GetHeroStatusVo(heroInfo.index);
                if (heroHp == null)
                {
                    continue;
                }

                LongMarchSupplyOption heroSupply = m_SupplyDict[heroInfo.index];
                
                HeroVo hero = User.Player.Heroes.FindById(heroInfo.index);
                // The troop percentage uses integer division. Example: hp 450 of mxHp 1000 gives
                // 45, which is resupplied if AddHpLimit is 45 or more.
                if (heroSupply.AddHpLimit > 0 && (heroHp.hp * 100 / hero.mxHp) <= heroSupply.AddHpLimit )
                {
                    LongMarchShopConfig lmsConfig = User.Config.getLongMarchShopConfig(2);
                    // Shop item 2 is troops and item 3 is morale. The coin check uses the cached
                    // XIYU_COIN, and a shortfall stops resupply for all remaining heroes.
                    if (User.Player.Resources.XIYU_COIN < lmsConfig.price)
                    {
                        User.ShowMessage("西域币不足，不再恢复兵力");
                        break;
                    }
                    User.ShowMessage(string.Format("给英雄<{0}>恢复兵力", hero.nm));
                    User.longMarchApi.buy(2, heroInfo.index);
                    System.Threading.Thread.Sleep(500);
                }

                if (heroSupply.AddMorLimit > 0 && heroHp.mor <= heroSupply.AddMorLimit)
                {
                    LongMarchShopConfig lmsConfig = User.Config.getLongMarchShopConfig(3);
                    if (User.Player.Resources.XIYU_COIN < lmsConfig.price)
                    {
                        User.ShowMessage("西域币不足，不再恢复士气");
                        break;
                    }
                    User.ShowMessage(string.Format("给英雄<{0}>恢复士气", hero.nm));
                    User.longMarchApi.buy(3, heroInfo.index);
                    System.Threading.Thread.Sleep(500);
                }
            }

        }

        /// <summary>
        /// Enabling schedules the first tick after 50 ms. Disabling disarms the timer, but a pass
        /// already running finishes its current iteration before it sees the flag.
        /// </summary>
        public void SetAutoRun(bool bAuto)
        {
            bAutoXiyu = bAuto;
            if (bAutoXiyu)
            {
                User.ShowMessage("开启自动西域远征");
                Change(50);
            }
            else
            {
                Change(Timeout.Infinite);
                User.ShowMessage("关闭自动西域远征");
            }
        }

        /// <summary>
        /// Reward cards are fetched first. The pause gives the server time before the flips are
        /// sent.
        /// </summary>
        private void TurnCards()
        {
            User.researchApi.getTurnCardRewards();
            System.Threading.Thread.Sleep(700);
            if (CardFlipCount < 5)
            {
                for (int i = 0; i < CardFlipCount; i++)
                {
                    User.researchApi.turnCard("ONE");
                    System.Threading.Thread.Sleep(300);
                }
            }
            else
            {
                User.researchApi.turnCard("ALL");
            }
        }
    }
}
