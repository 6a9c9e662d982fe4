/*
 * AutoRogueAction completes what remains of the daily bandit-clearing (剿匪) task in one chosen
 * city: it travels there, fights at most one battle by hand and then sweeps the rest. It is armed
 * by SetAutoEnabled and does its work in OnTick, which checks m_bAuto so that turning the task off
 * stops further runs; SweepRogue runs the same work at once for the world map's rogue dialog.
 */
namespace KingAssist {
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using KingAssist.Config;
    using KingAssist.Game;
    
    /// <summary>
    /// Clears bandits in the chosen city until the daily 剿匪 task's goal is met; OnTick does a single
    /// pass and never re-arms the timer itself.
    /// </summary>
    class AutoRogueAction:ScheduledAction {

        #region 成员属性
        bool m_bAuto = false;          
        /// <summary>
        /// Team passed to every battle; cityId must be positive and must name an opened city.
        /// </summary>
        public HeroTeamVo selectedTeam;
        public int cityId;
        #endregion

        public AutoRogueAction(GameClient User)
            : base(User)
        {        
        }

        private GameClient User
        {
            get { return this.m_User as GameClient; }
        }
        #region IProcess 成员
        public override void OnTick()
        {
            if (!this.m_bAuto)
                return;
            try{
                // Below level 26 the pass ends without any message.
                if (User.Player.Resource.LEVEL < 26)
                    return;//未开启此功能
                if (this.cityId <= 0){
                    User.m_Logger.LogImportant("请选择需要剿匪的城市");
                    return;
                }
                CityInfo city = User.Player.Map.GetCityInfoByID(this.cityId);
                if (city.openStatus == CityMap.OPEN_DISABLE_CLOUD || city.openStatus == CityMap.OPEN_DISABLE_ROAD){
                    User.m_Logger.LogImportant("该城市尚未开启！");
                    return;
                }
                List<PlayerTaskConfig> infos = User.Config.GetIndustryInfosByType("每日剿匪");
                if (infos == null || infos.Count == 0)
                    return;//未开启此功能
                // Only the first matching task config is used.
                DisplayTaskVo dt = User.Player.GetTaskVoById(infos[0].id);
                // A missing task record falls to the else branch and is reported as finished, the
                // same as status FIN.
                if (dt != null && dt.status != "FIN")//未开始或进行中
                {
                    // The number of remaining battles; for example, req 5 and got 2 gives 3.
                    int nFinishTimes = dt.goal.req - dt.goal.got;
                    if (nFinishTimes > 0)
                        DoRogue(this.cityId, nFinishTimes, this.selectedTeam);
                }
                else
                    User.LogInfo("今日剿匪任务已完成");
            }catch(Exception e) {
                User.LogInfo("AutoRogue: " + e.Message);
            }
        }

        public void SetAutoEnabled(bool bAuto)
        {
            this.m_bAuto = bAuto;
            if (this.m_bAuto == true)
            {
                User.LogInfo("开启自动剿匪任务");
                // Runs one pass after 500 ms.
                this.Change(500);
            }
            else
            {
                this.Change(-1);
                User.LogInfo("关闭自动剿匪任务");
            }
        }
        #endregion

        public void SweepRogue(int nCicyId, int nBattleTimes, HeroTeamVo saveVo) {
            try {
                // Takes the owner's timer mutex so a manual run does not overlap timer-driven
                // passes; DoRogue catches its own exceptions, so the leave call runs after it.
                this.User.EnterTimerMutex();
                this.DoRogue(nCicyId, nBattleTimes, saveVo);
                this.User.LeaveTimerMutex();
            }catch { }
        }
        
        // 剿匪
        private void DoRogue(int nCicyId, int nBattleTimes, HeroTeamVo saveVo) {
            try {
                // The player is moved only when standing in another city, and that city's
                // situation is fetched first.
                if (User.Player.m_CurCityID != nCicyId) {
                    // 拉取一次城池信息
                    User.worldMessage.CitySituationDetail(nCicyId);
                    // 跳转城池
                    User.GotoCity(nCicyId, true);
                }

                RogueInfoResponseVo rogueVo = User.m_MessageRogue.takeRogueInfo(nCicyId);
                // Sweep availability is checked on NORMAL first; ELITE is only considered once a
                // sweep is possible.
                string rogueType = "NORMAL"; // ELITE 精英 NORMAL 普通
                // If NORMAL cannot be swept yet, one battle is fought by hand and counts toward
                // the total. The info is then fetched again to see whether sweeping is now
                // possible.
                if (!rogueVo.CanSweep(rogueType)) {
                    // 打普通剿匪
                    FightResponseVo configtype = User.m_MessageRogue.startRogueKill(nCicyId, rogueType);
                    CityInfo currCity = User.Player.Map.GetCityInfoByID(nCicyId);
                    User.m_Logger.LogTips(string.Format("开始<{0}>城剿匪", currCity.name));
                    // 开始剿匪战斗
                    RequestResult eEndState = User.configUpdater.Process("CITY_ROGUE", configtype, saveVo);
                    // A manual battle that does not end Okay stops the run, and no sweep follows.
                    if (eEndState != RequestResult.Success)
                        return;
                    System.Threading.Thread.Sleep(1000);
                    nBattleTimes--;
                    rogueVo = User.m_MessageRogue.takeRogueInfo(nCicyId);
                }

                // For example, 3 battles needed with NORMAL not sweepable gives one fight and then
                // a sweep of 2. If sweeping is still unavailable after the fight, nothing more
                // happens this pass.
                if (nBattleTimes > 0 && rogueVo.CanSweep(rogueType)) {
                    // 扫荡
                    if (rogueVo.CanSweep("ELITE")) {
                        rogueType = "ELITE";
                    }
                    // All remaining battles go into a single sweep call, and success is judged
                    // only by whether any rewards came back.
                    RogueGangKillResponseVo sweepVo = User.m_MessageRogue.startRogueGangKill(nCicyId, rogueType, nBattleTimes);
                    if (sweepVo.rewards != null && sweepVo.rewards.Length > 0) {
                        User.m_Logger.LogTips(string.Format("完成{0}次{1}剿匪扫荡", nBattleTimes, GameUtils.GetRogueTypeName(rogueType)));
                    } else {
                        User.m_Logger.LogImportant("本次剿匪扫荡失败");
                    }
                }
            } catch (Exception e) {
                User.LogInfo("DoRogue: " + e.Message);
            }
        }
    }
}
