/*
 * Runs four estate automations for one GameClient: building upgrades driven by the ScheduledAction
 * tick, and armament production, resource harvesting and hero training each driven by its own
 * one-shot System.Threading.Timer. Each Set method sets a flag and arms or disarms the matching
 * schedule. Each timer callback takes the client's timer mutex, runs its routine only if the flag
 * is still set, discards any exception and releases the mutex. Every routine refreshes estate
 * data, collects finished JC and GJF work, acts, and then re-arms its own timer from
 * server-reported times, so each pass schedules the next.
 */
using System;
using System.Collections.Generic;

using KingAssist.Game;
using KingAssist.FrameWork;
using KingAssist.Config;
using System.Threading;

namespace KingAssist
{
    /// <summary>
    /// Pairs a building with the hero to train there. _AutoTrainHero looks a slot up by the
    /// building's field and skips the slot when it is disabled or has no hero.
    /// </summary>
    class TrainSlot
    {
        public ManorBuilding buildVo;
        public KingAssist.Game.HeroInfo heroVo;
        public bool Enabled = true;
    }

    /// <summary>
    /// One armament the user wants produced. _AutoHarvestGJF matches ItemName against the server's
    /// armament name and sends goldCost with the production request.
    /// </summary>
    class ProduceJunxieItemInfo
    {
        public string ItemName = null;
        public bool Enabled = true;
        public int goldCost = 0;
        public string Tag = null;

        /// <summary>
        /// Joins name, enabled flag and gold cost with '$'. For example, name "A", Enabled true and
        /// goldCost 20 give "A$True$20".
        /// </summary>
        public String GetSetting()
        {
            return String.Format("{0}${1}${2}", ItemName, Enabled, goldCost);
        }

    }

    class AutoManorController : FrameWork.ScheduledAction
    {
        #region 配置

        #region 自动升级建筑

        private bool m_bAutoUpgrade = false;

        #endregion

        #region 自动生产军械
        private bool m_bAutoHarvestGJF = false;

        /// <summary>
        /// Only membership and Enabled affect the choice: each building produces the first armament
        /// in the server's list that has an enabled entry here. An empty list makes _AutoHarvestGJF
        /// log a notice and return without re-arming its timer.
        /// </summary>
        public List<ProduceJunxieItemInfo> ProduceItems = new List<ProduceJunxieItemInfo>();

        #endregion

        #region 自动收获封地
        private bool m_bAutoHarvestManor = false;

        #endregion

        #region 自动训练英雄
        /// <summary>
        /// 自动训练英雄，是否启动
        /// </summary>
        private bool m_bAutoTrainHero = false;
        /// <summary>
        /// 训练英雄设置信息
        /// </summary>
        public Dictionary<int, TrainSlot> TrainSlots = new Dictionary<int, TrainSlot>();
        #endregion

        #endregion

        #region 定时器

        /// <summary>
        /// All three timers are created disarmed and used one-shot, with an Infinite period. Each
        /// routine re-arms its own timer at its end.
        /// </summary>
        protected System.Threading.Timer m_GJFTimer = null;
        protected System.Threading.Timer m_HarvestTimer = null;
        protected System.Threading.Timer m_TrainHeroTimer = null;
        #endregion

        private GameClient User
        {
            // The `as` cast yields null when m_User is not a GameClient.
            get { return m_User as GameClient; }
        }

        public AutoManorController(GameClient User)
            : base(User)
        {
            // Due time and period are both Infinite, so a timer stays idle until its Set method
            // arms it. The state argument is not read by the callbacks.
            m_GJFTimer = new System.Threading.Timer(MyTimerCallback, this, Timeout.Infinite, Timeout.Infinite);
            m_HarvestTimer = new System.Threading.Timer(HarvestTimerCallback, this, Timeout.Infinite, Timeout.Infinite);
            m_TrainHeroTimer = new System.Threading.Timer(TrainTimerCallback, this, Timeout.Infinite, Timeout.Infinite);
        }



        public override void OnTick()
        {
            // The upgrade pass ends by calling Change with the delay until the next upgrade
            // finishes.
            if (m_bAutoUpgrade)
            {
                _AutoUpgradeBuilding();
            }
        }

        #region 定时器

        public void MyTimerCallback(Object state)
        {
            // The leave call sits in finally, so the mutex is released even when the routine
            // throws. The exception is logged, and because a routine re-arms only at its end, a
            // throwing pass re-arms the timer here for another try in one hour.
            User.EnterTimerMutex();
            try
            {
                // The flag is checked again here, so a re-arm made by a pass that was running when
                // the feature was switched off ends in a no-op.
                if (m_bAutoHarvestGJF)
                {
                    _AutoHarvestGJF();
                }
            }
            catch (Exception ex)
            {
                User.m_Logger.LogImportant("自动生产军械出错：" + ex.Message);
                m_GJFTimer.Change(60 * 60 * 1000, Timeout.Infinite);
            }
            finally
            {
                User.LeaveTimerMutex();
            }
        }

        /// <summary>
        /// 自动收获封地
        /// </summary>
        /// <param name="state"></param>
        public void HarvestTimerCallback(Object state)
        {
            User.EnterTimerMutex();
            try
            {
                if (m_bAutoHarvestManor)
                {
                    _AutoHarvestManor();
                }
            }
            catch (Exception ex)
            {
                User.m_Logger.LogImportant("自动收获封地出错：" + ex.Message);
                m_HarvestTimer.Change(60 * 60 * 1000, Timeout.Infinite);
            }
            finally
            {
                User.LeaveTimerMutex();
            }
        }

        /// <summary>
        /// 训练英雄
        /// </summary>
        /// <param name="state"></param>
        public void TrainTimerCallback(Object state)
        {
            User.EnterTimerMutex();
            try
            {
                if (m_bAutoTrainHero)
                {
                    _AutoTrainHero();
                }
            }
            catch (Exception ex)
            {
                User.m_Logger.LogImportant("训练英雄出错：" + ex.Message);
                m_TrainHeroTimer.Change(60 * 60 * 1000, Timeout.Infinite);
            }
            finally
            {
                User.LeaveTimerMutex();
            }
        }

        #endregion

        public void SetAutoUpgrade(bool bAuto)
        {
            // Setting the value it already has does not log. If upgrading is already on, the next
            // tick is moved to 500 ms, so a repeated enable triggers a prompt pass.
            if (m_bAutoUpgrade == bAuto)
            {
                if (m_bAutoUpgrade)
                {
                    base.Change(500);
                }

                return;
            }

            m_bAutoUpgrade = bAuto;
            if (m_bAutoUpgrade)
            {
                User.LogInfo("开启自动升级建筑");
                // Switching on schedules a pass in 50 ms. Switching off passes -1, the same value
                // _AutoUpgradeBuilding passes when no building is upgrading.
                Change(50);
            }
            else
            {
                User.LogInfo("关闭自动升级建筑");
                Change(-1);
            }
        }

        public void SetAutoProduce(bool bAuto)
        {
            // Unlike SetAutoUpgrade, this always logs and re-arms. Calling it while production is
            // already on restarts the cycle in 50 ms.
            m_bAutoHarvestGJF = bAuto;
            if (m_bAutoHarvestGJF)
            {
                User.LogInfo("开启自动生产军械");
                m_GJFTimer.Change(50, Timeout.Infinite);
            }
            else
            {
                User.LogInfo("关闭自动生产军械");
                m_GJFTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void SetAutoHarvest(bool bAuto)
        {
            // Switching on starts a harvest in 50 ms. Later harvests are spaced one hour apart by
            // _AutoHarvestManor itself.
            m_bAutoHarvestManor = bAuto;
            if (m_bAutoHarvestManor)
            {
                User.LogInfo("开启自动收获封地");
                m_HarvestTimer.Change(50, Timeout.Infinite);
            }
            else
            {
                User.LogInfo("关闭自动收获封地");
                m_HarvestTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

        }

        public void SetAutoTrain(bool bAuto)
        {
            // Switching on starts a training pass in 50 ms. Later passes are timed from the
            // training durations reported by the server.
            m_bAutoTrainHero = bAuto;
            if (m_bAutoTrainHero)
            {
                User.LogInfo("开启训练英雄");
                m_TrainHeroTimer.Change(50, Timeout.Infinite);
            }
            else
            {
                User.LogInfo("关闭训练英雄");
                m_TrainHeroTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

        }

        #region 主要逻辑实现

        /// <summary>
        /// 自动升级建筑
        /// </summary>
        private void _AutoUpgradeBuilding()
        {
            // Estate data is refreshed first, so the queue count and the building list read below
            // are current.
            User.manorMessage.getManorInfo();

            Thread.Sleep(1000);


            // Finished JC and GJF activities are collected before any upgrade is queued.
            _HavestJCGJF();

            Thread.Sleep(500);

            ManorBuilding vo;
            // Upgrades keep being queued while GetUpgradingBuildingCount() is below queueNum. Each pass refreshes
            // estate data so the comparison sees the new queue. The loop stops early when no
            // building qualifies or an upgrade does not start.
            while (User.Player.GetUpgradingBuildingCount() < User.Player.Buildings.queueNum)
            {
                vo = _GetNextUpgradeBuilding();
                if (vo == null)
                {
                    User.LogInfo("没有可以升级的建筑");
                    break;
                }

                User.manorMessage.upgradeBuilding(vo.field);
                // The building is looked up again by field after the request. A positive
                // levelSeconds counts as a started upgrade; otherwise the attempt is logged as
                // failed and queuing stops.
                vo = User.Player.Buildings.GetBuildingByField(vo.field);

                if (vo.levelSeconds > 0)
                {
                    User.LogInfo(String.Format("开始升级{0}至{1}级", vo.BuildingName, vo.level + 1));
                }
                else
                {
                    User.LogInfo(String.Format("升级{0}失败", vo.BuildingName));
                    break;
                }

                Thread.Sleep(1500);
                User.manorMessage.getManorInfo();
                Thread.Sleep(1000);
            }

            //开启计时器
            int delay = -1;
            // The next tick comes from the earliest running upgrade. delay starts at -1 and takes
            // remain + 500 for the smallest positive remaining time. For example, remaining times
            // of 30000 and 12000 ms give 30500 and then 12500.
            Int64 now = User.Player.GetServerTime();
            int remain;
            foreach (ManorBuilding build in User.Player.Buildings.buildingVos)
            {
                remain = (int)(build.LevelEndTime - now);
                if (remain > 0)
                {
                    if (remain < delay || delay == -1)
                    {
                        delay = remain + 500;
                    }
                }
            }
            if (delay != -1)
            {
                // The value is for the log only. The delay in ms is truncated to whole seconds, so
                // 12500 shows as 00:00:12.
                TimeSpan date = new TimeSpan(0, 0, delay / 1000);
                User.LogInfo(String.Format("下次将在{0}以后升级建筑", date));
            }
            // With no upgrade running, delay is still -1 here, the same value SetAutoUpgrade
            // passes when switching off.
            Change(delay);
        }

        /// <summary>
        /// 获取下一个需要升级的建筑
        /// </summary>
        /// <returns></returns>
        ManorBuilding _GetNextUpgradeBuilding()
        {
            // The office building from GetOfficeBuildingVo is checked first. It is returned when
            // it is below upTargetLevel and its LevelEndTime is strictly earlier than now.
            ManorBuilding vo = this.User.Player.Buildings.GetOfficeBuildingVo();

            Int64 now = User.Player.GetServerTime();
            if (vo.upTargetLevel > vo.level && vo.LevelEndTime < now)
            {
                return vo;
            }

            ManorBuilding ret = null;

            foreach (ManorBuilding build in this.User.Player.Buildings.buildingVos)
            {
                // GJF buildings that hold products are never chosen here.
                if (build.type == "GJF" && build.products > 0)
                {
                    continue;
                }

                // Other buildings qualify only if they are below target, not upgrading
                // (LevelEndTime <= now) and lower in level than the office. The first match in
                // buildingVos order wins. For example, with the office at level 5, a level-4
                // building with target 6 can be returned, but a level-5 one never is.
                if (build.upTargetLevel > build.level && build.LevelEndTime <= now && build.level < vo.level)
                {
                    ret = build;
                    break;
                }
            }

            return ret;
        }

        #region 自动生产军械代码

        /// <summary>
        /// 自动生产军械
        /// </summary>
        private void _AutoHarvestGJF()
        {
            // This return leaves m_GJFTimer unarmed, so production stays off until SetAutoProduce
            // is called again.
            if (ProduceItems.Count == 0)
            {
                User.m_Logger.LogImportant("你没有选择需要自动生产的军械，请先将需要生产的军械添加到右边的列表中");
                return;
            }

            User.manorMessage.getManorInfo();

            _HavestJCGJF();

            // Counted in seconds. It starts at 999999 and drops to the smallest freeRefreshTime of
            // any GJF building, busy or not.
            int nextTimer = 999999;

            ArmamentTrainInfoVo gjfVo;
            ArmamentItemVo armamentVo;

            foreach (ManorBuilding build in User.Player.Buildings.buildingVos)
            {
                if (build.type != "GJF")
                {
                    continue;
                }

                // One query is sent per GJF building. Its freeRefreshTime counts toward the timer
                // before the busy check below.
                gjfVo = User.manorMessage.produceArmamentInfo(build.field);
                if (nextTimer > gjfVo.freeRefreshTime)
                {
                    nextTimer = gjfVo.freeRefreshTime;
                }

                if (gjfVo.inTrain)   //“正在制作中”，不能再次制作。
                {
                    continue;
                }

                // Offered armaments are walked in server order. The first one with an enabled,
                // same-named ProduceJunxieItemInfo is requested. After that one request, whether
                // it succeeds or is refused, the loop moves on to the next building.
                foreach (Object oarm in gjfVo.armaments)
                {
                    armamentVo = oarm as ArmamentItemVo;

                    ProduceJunxieItemInfo findArmament = null;
                    foreach (ProduceJunxieItemInfo ArmamentItem in this.ProduceItems)
                    {
                        if (ArmamentItem.Enabled && ArmamentItem.ItemName == armamentVo.name)
                        {
                            findArmament = ArmamentItem;
                            break;
                        }

                    }

                    if (findArmament != null)
                    {
                        ArmamentUpgradeRequestVo request = new ArmamentUpgradeRequestVo();
                        request.armament = armamentVo.name;
                        request.costGold = findArmament.goldCost;
                        request.field = build.field;

                        // Picks the free hero with the highest intl. Heroes keyed in HeroesByIndex
                        // are skipped, and the strict comparison keeps the earliest hero on a tie.
                        // If no free hero has intl above 0, heroIndex keeps the request's initial
                        // value.
                        int heroLeadership = 0;

                        //寻找统帅最高的未被占用的英雄。
                        lock (User.Player.DataManager.Heroes)
                        {
                            // The hero list is locked for the whole scan.
                            foreach (HeroInfo hero in User.Player.DataManager.Heroes)
                            {
                                if (User.Player.Buildings.HeroesByIndex.ContainsKey(hero.idx))
                                {
                                    continue;
                                }

                                if (heroLeadership < hero.intl)
                                {
                                    request.heroIndex = hero.idx;
                                    heroLeadership = hero.intl;
                                }
                            }
                        }

                        // A refused request ends this building's armament loop without logging
                        // anything.
                        if (!User.manorMessage.doHeroActivity(request))
                        {
                            break;
                        }

                        // Looks up the armament's display name for the log. Gold spent is appended
                        // only when costGold is above 0.
                        KingAssist.Config.ItemConfig armamentConfig =
                            User.Config.getItemByItemID(request.armament);

                        String text = String.Format("工匠坊开始生产{0}", armamentConfig.showName);
                        if (request.costGold > 0)
                        {
                            text += String.Format("，消耗黄金{0}", request.costGold);
                        }

                        User.LogInfo(text);

                        Thread.Sleep(1000);
                        break;
                    }
                }
            }

            //开启计时器
            nextTimer = (nextTimer + 1) * 1000;

            // Re-armed to (nextTimer + 1) * 1000 ms. For example, a freeRefreshTime of 300 gives
            // 301000 ms. With no GJF building, nextTimer stays 999999, which is about 11.6 days.
            m_GJFTimer.Change(nextTimer, Timeout.Infinite);
        }

        /// <summary>
        /// 收获精铁厂，工匠坊
        /// </summary>
        private void _HavestJCGJF()
        {
            foreach (ManorBuilding build in User.Player.Buildings.buildingVos)
            {
                if (build.type == "GJF" || build.type == "JC")
                {
                    // A building is collected only when a hero is assigned (heroIndex > 0) and
                    // leftSeconds is exactly 0. Idle buildings and running ones are left alone.
                    if (build.heroIndex > 0 && build.leftSeconds == 0)
                    {
                        User.manorMessage.harvestActivity(build.field);

                        String name = Game.BuildingNames.getBuildNameByType(build.type);
                        User.LogInfo("收获" + name);

                        Thread.Sleep(500);
                    }
                }
            }
        }

        #endregion

        #region 自动收获封地代码

        private void _AutoHarvestManor()
        {
            User.LogInfo("开始收获封地");

            // The JufuPage decree setting is switched for the harvest and restored afterwards. The
            // restore runs only when _HarvestProducts returns normally.
            User.TopForm.m_AssistPage.JufuPage.UpdateHavestDecreeSetting();

            User.manorMessage.getManorInfo();

            _HarvestProducts();

            User.TopForm.m_AssistPage.JufuPage.RestoreDecreeSetting();

            // 每小时收获一次
            m_HarvestTimer.Change(60 * 60 * 1000, Timeout.Infinite);
            // The one-hour re-arm above is made even if the feature was switched off during this
            // pass. The callback's flag check then makes the next run a no-op.
            User.LogInfo("下次收获将在1小时后进行");
        }

        /// <summary>
        /// 收货（银库，农田，商铺，铁匠铺
        /// </summary>
        private void _HarvestProducts()
        {
            // Each resource family has its own full flag. Once one building would push stock past
            // the cap, the rest of that family is skipped for this pass, even buildings holding
            // less.
            Boolean bFull1 = false;     //全部将银库收获满
            Boolean bFull2 = false; //全部将粮仓收获满
            Boolean bFull3 = false;//全部将精铁库收获满
            String name;

            foreach (ManorBuilding build in this.User.Player.Buildings.buildingVos)
            {
                // SP and MH buildings fill silver, NT and MC fill food, and LTC fills iron.
                // Buildings with no products are passed over.
                if (build.type == "SP" || build.type == "MH")  //银库 商号
                {
                    if (build.products > 0)
                    {
                        if (bFull1)
                        {
                            continue;
                        }
                        // For example, with SILVER at 900, MAX_SILVER at 1000 and products of 150,
                        // the sum of 1050 exceeds the cap. The building is then logged as skipped
                        // and bFull1 is set.
                        name = Game.BuildingNames.getBuildNameByType(build.type);
                        //收获之前检查资源库容量
                        if (User.Player.Resource.SILVER + build.products > User.Player.Resource.MAX_SILVER)
                        {
                            bFull1 = true;
                            User.m_Logger.LogImportant("银库已满，暂不收获" + name);
                            continue;
                        }

                        User.manorMessage.harvestProduct(build.field);

                        User.m_Logger.LogTips("收获" + name);

                        Thread.Sleep(500);
                        continue;

                    }
                }
                else if (build.type == "NT" || build.type == "MC")   //农田  磨坊
                {
                    if (build.products > 0)
                    {
                        if (bFull2)
                        {
                            continue;
                        }
                        name = Game.BuildingNames.getBuildNameByType(build.type);
                        //收获之前检查资源库容量
                        if (User.Player.Resource.FOOD + build.products > User.Player.Resource.MAX_FOOD)
                        {
                            bFull2 = true;
                            User.m_Logger.LogImportant("粮仓已满，暂不收获" + name);
                            continue;
                        }

                        User.manorMessage.harvestProduct(build.field);

                        User.m_Logger.LogTips("收获" + name);

                        Thread.Sleep(500);
                        continue;
                    }
                }
                else if (build.type == "LTC")//炼铁厂
                {
                    // LTC follows the same capacity rule against IRON and MAX_IRON.
                    if (build.products > 0)
                    {
                        if (bFull3)
                        {
                            continue;
                        }
                        name = Game.BuildingNames.getBuildNameByType(build.type);
                        //收获之前检查资源库容量
                        if (User.Player.Resource.IRON + build.products > User.Player.Resource.MAX_IRON)
                        {
                            bFull3 = true;
                            User.m_Logger.LogImportant("精铁库已满，暂不收获炼铁厂");
                        }
                        else
                        {
                            User.manorMessage.harvestProduct(build.field);
                            User.m_Logger.LogTips("收获" + name);
                            Thread.Sleep(500);
                        }

                        continue;
                    }
                }
            }
        }

        #endregion

        #region 自动训练英雄代码
        /// <summary>
        /// 训练英雄
        /// </summary>
        private void _AutoTrainHero()
        {
            // An empty TrainSlots returns here without re-arming m_TrainHeroTimer.
            if (TrainSlots.Count == 0)
            {
                User.m_Logger.LogImportant("你没有可以训练的英雄");
                return;
            }

            User.manorMessage.getManorInfo();

            _HavestJCGJF();

            // Counted in seconds. It drops to the leftSeconds of JC buildings already training and
            // to trainMinute * 60 of buildings where training just started.
            int nextTimer = 999999;

            foreach (ManorBuilding build in User.Player.Buildings.buildingVos)
            {
                if (build.type != "JC")
                {
                    continue;
                }
                // Upgrading JC buildings are skipped and do not affect the timer.
                if (build.levelSeconds > 0)
                {//校场正在升级中，不训练英雄
                    User.LogInfo("该校场正在升级中");
                    continue;
                }

                KingAssist.Game.HeroTrainingVo trainInfo = this.User.manorMessage.trainHeroInfo(build.field);

                // A heroIndex of 0 or more means a hero is already training here. Only this case,
                // among the skip cases, feeds the timer.
                if (trainInfo.heroIndex >= 0)
                {
                    if (nextTimer > build.leftSeconds)
                    {
                        nextTimer = build.leftSeconds;
                    }
                    User.LogInfo("该校场正在训练中");
                    continue;
                }
                // A building whose usedTimes has reached totalTimes is skipped and leaves the
                // timer untouched.
                if (trainInfo.usedTimes >= trainInfo.totalTimes)
                {
                    User.LogInfo("该校场训练次数已用完");
                    continue;
                }
                // A JC building without a TrainSlots entry keyed by its field is never trained.
                if (TrainSlots.ContainsKey(build.field))
                {
                    if (!TrainSlots[build.field].Enabled)
                    {
                        continue;
                    }
                    if (TrainSlots[build.field].heroVo == null)
                    {
                        continue;
                    }
                    // A hero keyed in HeroesByIndex is logged as busy and is not sent.
                    if (User.Player.Buildings.HeroesByIndex.ContainsKey(TrainSlots[build.field].heroVo.idx))
                    {
                        User.LogInfo(String.Format("英雄<{0}>正在忙碌，无法进行训练", TrainSlots[build.field].heroVo.nm));
                        continue;
                    }

                    // Training reuses the armament request with an empty armament and zero gold.
                    // The result of doHeroActivity is not checked.
                    ArmamentUpgradeRequestVo requestVo = new ArmamentUpgradeRequestVo();
                    requestVo.armament = string.Empty;
                    requestVo.costGold = 0;
                    requestVo.field = build.field;
                    requestVo.heroIndex = TrainSlots[build.field].heroVo.idx;
                    User.manorMessage.doHeroActivity(requestVo);
                    User.LogInfo(String.Format("校场开始训练英雄<{0}>", TrainSlots[build.field].heroVo.nm));
                    Thread.Sleep(1000);

                    // The info is read again after the request. Its trainMinute sets the timer;
                    // for example, 120 minutes gives 7200 s.
                    trainInfo = this.User.manorMessage.trainHeroInfo(build.field);
                    if (nextTimer > trainInfo.trainMinute * 60)
                    {
                        nextTimer = trainInfo.trainMinute * 60;
                    }
                }
            }
            //开启计时器
            nextTimer = (nextTimer + 1) * 1000;
            // Re-armed to (nextTimer + 1) * 1000 ms. If no building is training, nextTimer stays
            // 999999 s.
            m_TrainHeroTimer.Change(nextTimer, Timeout.Infinite);
        }


        #endregion
        #endregion
    }
}
