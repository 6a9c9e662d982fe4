/*
 * Runs two timer-driven automations for GameAssistant. AutoTrialsTask plays the enabled hero
 * trials (英雄试炼) for the server's weekday and can buy extra attempts with gold. AutoRogueTask
 * completes what remains of the daily bandit-clearing (剿匪) task, fighting at most one battle by
 * hand and then sweeping. Both are armed by SetAuto and do their work in Tick, which checks
 * m_bAuto so that turning the task off stops further runs. Each pass decides whether to re-arm the
 * one-shot timer, and the task stays idle until something calls Change again.
 * AutoRogueTask has moved to AutoRogueAction.cs, joined to GameClient; this file is not built.
 */
namespace KingAssist {
    using KingAssist.FrameWork;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Collections.Generic;
    using KingAssist.Config;
    using KingAssist.Game;
    
    class AutoTrialsTask:TimerTask {

        /// <summary>
        /// 自动英雄试炼
        /// </summary>

        #region 成员属性
        bool m_bAuto = false;
        /// <summary>
        /// Settings per trial; only entries with bEnable set are played, and each entry selects
        /// configs by its ShilianName and DifficultLevel.
        /// </summary>
        public Dictionary<string, ShilianSettingItemInfo> m_SettingDict = new Dictionary<string, ShilianSettingItemInfo>();
        /// <summary>
        /// When set, a lost battle asks ParentUI to lower that trial's difficulty, which only
        /// happens if ParentUI is also assigned.
        /// </summary>
        public bool m_LowDifficultIfFailed = false;
        public IShilianCampUI ParentUI = null;
        /// <summary>
        /// Target number of gold purchases per trial type; 0 turns buying off.
        /// </summary>
        public int GoldBuyTimes = 0;
        #endregion

        public AutoTrialsTask(GameAssistant User)
            : base(User)
        {
        }

        private GameAssistant User
        {
            get { return this.m_User as GameAssistant; }
        }

        #region IProcess 成员
        public override void Tick()
        {
            if (this.m_bAuto == true)
            {
                DoAutoShilian();
            }
        }

        #endregion

        public void SetAuto(bool bAuto)
        {//开启自动英雄试炼
            this.m_bAuto = bAuto;
            if (this.m_bAuto == true)
            {
                this.User.ShowMessage("开启自动英雄试炼");
                // The first pass starts after 50 ms, and later passes depend on DoAutoShilian
                // re-arming the timer.
                this.Change(50);
            }
            else
            {
                this.Change(-1);
                this.User.ShowMessage("关闭自动英雄试炼");
            }
        }

        private void DoAutoShilian()
        {
            try {
                TrialsInfoResponseVo vo = User.campaignApi.getTrialsInfo();
                // The reply of this call is not read here.
                User.campaignApi.getLeftTimes();

                bool bFailed = false;
                bool hasTimesToPlay = false;
                bool didBuy = false;
                foreach (ShilianSettingItemInfo item in this.m_SettingDict.Values) {
                    if (item.bEnable == false)
                        continue;

                    // Configs are chosen by the weekday reported by the server, plus role level,
                    // trial name and difficulty.
                    List<TrialsConfigInfo> list = this.User.Config.GetTrialsConfigs(vo.weekday, User.Player.RoleInfo.LEVEL, item.ShilianName, item.DifficultLevel);
                    bool breakedFlag = false;
                    foreach (TrialsConfigInfo ci in list){
                        // 对每一个试炼进行判定
                        int nLefttimesSeq = vo.GetLeftTimes(ci.TrialsTypeEnum);
                        for(int i=0; i<nLefttimesSeq; i++){
                            hasTimesToPlay = true;
                            // 刷新一次试炼信息
                            User.campaignApi.getTrialsInfo();

                            // The fight request returns the battle status that StartBattle needs,
                            // and the heroes are picked to fit this trial's army limit.
                            CampaignStatus corpsbattleconfigtype = User.campaignApi.trialsFight(ci.id,ci.TrialsTypeEnum);

                            TeamInfo battleBeforeSet = User.PickHeroesByArmy(ci.limitArmy);
                            User.ShowMessage(string.Format("开始英雄试炼<{0}>，难度等级<{1}>",
                                ci.name, item.DifficultLevel));
                            // 发起战役
                            ResultCode ret = User.MapNavigator.StartBattle("TRIALS", corpsbattleconfigtype, battleBeforeSet);
                            if (ret == ResultCode.TimeOut || ret == ResultCode.Error)//执行超时或错误
                            {
                                User.ShowMessage("300秒后再次尝试");
                                // A timeout or error ends the whole pass, gold purchases included,
                                // and retries in 300000 ms (300 s).
                                Change(300000);
                                breakedFlag = true;
                                return;
                            }
                            else if (ret == ResultCode.Okay)
                            {
                            }
                            else{
                                // 遇到自动下调难度问题
                                if (m_LowDifficultIfFailed && ParentUI != null && ret == ResultCode.Failed){
                                    //判断是否需要下调难度（根据UI所述）
                                    if(item.DifficultLevel != "容易"){
                                        ParentUI.OnLowDifficultLevel(item.ShilianName);
                                        bFailed = true; //退出当前循环
                                    }
                                }
                                breakedFlag = true;
                            }
                            // The pause follows every fight, before the next attempt or the break
                            // checks.
                            System.Threading.Thread.Sleep(3000);//战斗完毕，停顿3秒
                            // breakedFlag is reset for each setting, so a break ends only the
                            // current setting, while turning m_bAuto off leaves every loop.
                            if(this.m_bAuto == false || breakedFlag)
                                break;
                        }
                        if(this.m_bAuto == false || breakedFlag)
                            break;

                    }
                    if(this.m_bAuto == false)
                        break;
                }
                
                if (bFailed == true)
                {//战斗失败，调整一次配置
                    User.ShowMessage("战斗失败，3秒钟后将降低难度重新尝试");
                    // The quick retry lets the next pass read the settings after ParentUI has had
                    // the chance to change them; gold buying is skipped on this pass.
                    Change(3000);
                }
                else if(GoldBuyTimes>0){
                    // Fetched again so the left and bought counts reflect the battles just played.
                    vo = User.campaignApi.getTrialsInfo();
                    foreach (ShilianSettingItemInfo item in this.m_SettingDict.Values)
                    {
                        if (item.bEnable == false)
                            continue;
                        //判断是否需要增加购买次数（使用黄金）
                        List<TrialsConfigInfo> list = this.User.Config.GetTrialsConfigs(vo.weekday, User.Player.RoleInfo.LEVEL, item.ShilianName, item.DifficultLevel);
                        foreach (TrialsConfigInfo ci in list){
                            int nLeftTimes = vo.GetLeftTimes(ci.TrialsTypeEnum);
                            int nBuyTimes = vo.GetBuyTimes(ci.TrialsTypeEnum);
                            if (nLeftTimes <= 0 && nBuyTimes < GoldBuyTimes){
                                // Buys up to the target. For example, with GoldBuyTimes 3 and 1
                                // already bought, k runs 1 and 2, which makes two purchases. The
                                // first failed purchase stops buying for this trial type.
                                for (int k = nBuyTimes; k < GoldBuyTimes; k++)//循环直到购买结束,或者购买失败
                                {
                                    if (User.campaignApi.trialsBuyTimes(ci.TrialsTypeEnum)){
                                        string strTitle = string.Format("成功黄金购买一次<{0}>", ci.name);
                                        User.m_Logger.LogTips(strTitle);
                                        didBuy = true;
                                    }
                                    else{
                                        string strTitle = string.Format("黄金购买<{0}>失败", ci.name);
                                        User.m_Logger.LogImportant(strTitle);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if(didBuy)
                        Change(1000);
                }
                // This message also appears when every setting is disabled, because then nothing
                // counts as playable.
                if (!hasTimesToPlay && !didBuy)
                {
                    User.ShowMessage("英雄试炼今日次数已用光");
                }
            }catch(Exception e) {
                User.ShowMessage("DoAutoShilian: " + e.Message);
            }
        }
     
    }
}
