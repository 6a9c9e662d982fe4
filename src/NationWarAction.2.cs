/*
 * Runs automatic city battles on a timer during the nation-war window. Each tick first tries the
 * enabled defense rules and then the enabled attack rules. Every rule filters and sorts the
 * contested cities, then SendTroopsToCities sends formations from that side's slot queue into the
 * first city the rule accepts. Any city that gains a troop goes into fightingCities and sets
 * PausePersonalWar. The two server-push handlers remove a city when its battle ends, schedule a
 * tick one second later, and clear PausePersonalWar once no city is left. After the city pass, a
 * tick can also send formations to the corps reserve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist
{
    #region 国战功能管理器
    /// <summary>
    /// 国战功能管理器
    /// </summary>
    class NationWarAction : TimerTask
    {
        /// <summary>
        /// 是否开启自动城战
        /// </summary>
        private bool autoEnabled;

        /// <summary>
        /// 定时执行自动城战
        /// </summary>
        public override void Tick()
        {
            // With auto mode off the tick returns before any Change call, so it sets no new
            // schedule; SetAutoMode(true) starts the timer again.
            if (!autoEnabled)
                return;

            try
            {
                TimeSpan ts;
                // IsNationWarTime also fills ts. Outside the window, ts becomes the delay until
                // the next tick.
                if (User.IsNationWarTime(out ts))
                {
                    // Defense rules run before attack rules. A rule only takes part when its
                    // sda16275053 flag is set. This break ends only this loop, so the attack loop
                    // below still runs even after a defense send.
                    foreach (CityRule rule in rightSideRules.Values)
                    {
                        // The loop stops at the first rule that sends, or as soon as auto mode has
                        // been switched off during a send.
                        if (rule.sda16275053 && (SendTroopsToCities(rule.CheckCallback, "RIGHT") || !autoEnabled))
                            break;
                    }
                    foreach (CityRule rule in leftSideRules.Values)
                    {
                        if (rule.sda16275053 && (SendTroopsToCities(rule.CheckCallback, "LEFT") || !autoEnabled))
                            break;
                    }
                    // Inside the window the next tick is set to the soonest upcoming corps-war
                    // start that GetNextRefreshTime works out.
                    Change(GetNextRefreshTime());
                }
                else
                {
                    // Outside the window the tick waits the full remaining time, cast to whole
                    // milliseconds.
                    Change((int)ts.TotalMilliseconds);
                }

                // Reserve troops go out when corps reinforcement is checked, the
                // qwe16279468(false) value is below the number of active attack slots, and corps
                // war is not paused. This check runs both inside and outside the war window.
                if (chkSendTroopToCorp
                    && User.Player.m_NationWarInfo.qwe16279468(false) < GetSideCount("LEFT")
                    && !User.PauseCorpWar)
                {
                    SendCorpsReserveTroops();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so a failing tick does not reach the timer
                // caller.
                User.iou16277955("NationWarAction.Work: " + ex.Message);
            }
        }

        /// <summary>
        /// 开启或关闭自动城战
        /// </summary>
        /// <param name="bAuto"></param>
        public void SetAutoMode(bool bAuto)
        {
            autoEnabled = bAuto;
            if (autoEnabled)
            {
                User.iou16277955("开启自动城战");
                TimeSpan ts;
                // Outside the window only a message is logged. The wait is rebuilt from its hours,
                // minutes and seconds so that it prints with no fraction.
                if (!User.IsNationWarTime(out ts))
                {
                    ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
                    User.iou16277955(string.Format("当前不是国战时间，自动城战将在{0}以后开始", ts));
                }
                // The first tick comes half a second later in both cases; Tick itself decides
                // whether it is war time.
                Change(500);
            }
            else
            {
                // Passes -1 as the delay when switching off. Tick also returns at once while
                // autoEnabled is false.
                Change(-1);
                User.iou16277955("关闭自动城战");
            }
        }


        /// <summary>
        /// 尝试派兵
        /// </summary>
        /// <param name="nDelay"></param>
        public void TrySendNationWarTroops(int nDelay)
        {
            // Lets other code move the next tick to nDelay milliseconds. That tick still obeys
            // autoEnabled and the war-window check.
            Change(nDelay);
        }


        /// <summary>
        /// 获取下次执行时间
        /// </summary>
        public int GetNextRefreshTime()
        {
            // Starts at 1800 seconds, the longest wait. Only a smaller positive countdown replaces
            // it.
            int dur = 1800;
            int nServerTime = User.Player.GetServerSecondTime();
            int nInterval;
            // Uses the same city filter as SendTroopsToCities: it skips cloud- or road-disabled
            // cities, cities with no situation data, idle cities, and city 129.
            foreach (CityInfo ct in User.Player.yut16245756.m_CityDict.Values)
            {
                if (ct.openStatus == OpenStatus.OPEN_DISABLE_CLOUD)
                    continue;
                if (ct.openStatus == OpenStatus.OPEN_DISABLE_ROAD)
                    continue;
                if (ct.citySituationVo == null)
                    continue;
                if (ct.citySituationVo.st == "IDLE")
                    continue;
                if (ct.id == 129)
                    continue;

                // While corps war is paused, only city 1 can shorten the wait.
                if ((!User.PauseCorpWar || ct.id == 1))
                {
                    //军团攻防
                    if (ct.citySituationVo.HaveCorpWar())
                    {
                        // Seconds until the corps war starts, minus CorpWarBuffSecond, so the tick
                        // wakes that long before the start. Example: startT is now + 1000 and the
                        // buffer is 600, giving 400, which beats 1800.
                        nInterval = ct.citySituationVo.startT - nServerTime - CorpWarBuffSecond;
                        if (nInterval > 0 && nInterval < dur)
                            dur = nInterval;
                    }
                }
            }
            // One second is added and the total is converted to milliseconds. The example above
            // gives 401000; with no candidate city the result is 1801000.
            return (dur + 1) * 1000;
        }

        /// <summary>
        /// 国战自动派兵
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="side"></param>
        private bool SendTroopsToCities(CityRule.CheckNationWarHandler callback, string side)
        {
            bool bSent = false;

            try
            {
                List<CityInfo> cities = new List<CityInfo>();
                int nServerTime = User.Player.GetServerSecondTime();
                // Builds the candidate list. A city must be open, must have non-idle situation
                // data, must not be city 129, and must have a corps war.
                foreach (CityInfo ct in User.Player.yut16245756.m_CityDict.Values)
                {
                    if (ct.openStatus == OpenStatus.OPEN_DISABLE_CLOUD || ct.openStatus == OpenStatus.OPEN_DISABLE_ROAD)
                        continue;

                    CitySituationVo vo = ct.citySituationVo;
                    if (vo == null || vo.st == "IDLE" || ct.id == 129)
                        continue;

                    // With corps war paused, a city other than 1 stays in only when its start is
                    // at most CorpWarBuffSecond away or already past. Example: a start 300 s away
                    // with a 600 s buffer is kept; one 900 s away is skipped.
                    if (User.PauseCorpWar && vo.startT - nServerTime > CorpWarBuffSecond && ct.id != 1)
                        continue;

                    if (vo.HaveCorpWar())
                        cities.Add(ct);
                }

                if (cities.Count == 0)
                    return false;

                // NationWarCityComparer sets the order in which cities are offered to the rule.
                cities.Sort(new NationWarCityComparer());
                foreach (CityInfo ct in cities)
                {
                    // The rule callback picks the target. Cities it rejects get no retreats and no
                    // troops.
                    if (!callback(ct))
                        continue;

                    //撤回其他城池中已无战事的部队
                    List<MyTroopsInfoVo> troops = User.Player.m_NationWarInfo.tyu16280217();
                    // Troops in the target city, in city 1 or in any city already in
                    // fightingCities are never retreated here.
                    foreach (MyTroopsInfoVo troop in troops)
                    {
                        if (troop.city == ct.id || troop.city == 1 || fightingCities.Contains(troop.city))
                            continue;

                        CityInfo troopCity = User.Player.yut16245756.GetCityInfoByID(troop.city);
                        // A troop elsewhere is retreated if its city is unknown or has no situation data, if the city is
                        // idle with no start time, or, with TimeFirst on, if its battle starts
                        // more than 1200 s after the target's. Example: target at t=1000 and troop
                        // city at t=2300 gives 1300 > 1200, so it is retreated.
                        if (troopCity == null || troopCity.citySituationVo == null
                            || (troopCity.citySituationVo.st == "IDLE" && troopCity.citySituationVo.startT <= 0)
                            || (TimeFirst && troopCity.citySituationVo.startT - ct.citySituationVo.startT > 1200))
                        {
                            User.RetreatTroop(troop);
                            // Waits half a second between retreat calls.
                            Thread.Sleep(500);
                        }
                    }

                    int nBattleCount = User.Player.m_NationWarInfo.qwe16279468(false);
                    // If the count already reaches the side's active slot count, the loop stops
                    // before entering any war.
                    bSent = nBattleCount >= GetSideCount(side);
                    if (bSent)
                        break;

                    // nBefore is kept to check later whether any send in this city landed.
                    int nBefore = nBattleCount;
                    // stats.RightDefenseLevel - 10 becomes the minimum hero level, so a defense
                    // level of 60 admits heroes of level 50 and up. warInfo.disp lets SendTroops
                    // skip heroes already listed in this city.
                    BattleStatsVo stats = User.worldApi.CitySituationDetail(ct.id);
                    NationalWarInfoVo warInfo = User.nationalWarApi.enterWar(ct.id);

                    // Sorting works on a copy, so iou16285115 never reorders the public slot
                    // arrays.
                    List<WarSlot> slots = new List<WarSlot>();
                    if (side == "LEFT")
                        slots.AddRange(leftSlots);
                    else
                        slots.AddRange(rightSlots);
                    slots.Sort(new iou16285115());

                    foreach (WarSlot slot in slots)
                    {
                        // JoinOption 0 means the slot is off. Option 1 sends a null formation,
                        // which makes SendTroops auto-pick heroes. Any other value sends the
                        // slot's FightZhenxing.
                        if (slot.JoinOption == 0)
                            continue;

                        SendTroops(slot.JoinOption == 1 ? null : slot.FightZhenxing,
                            ct, side, stats.RightDefenseLevel - 10, warInfo.disp);
                        // Waits 1.5 s after each send before checking the count again.
                        Thread.Sleep(1500);

                        bSent = User.Player.m_NationWarInfo.qwe16279468(false) >= GetSideCount(side);
                        if (bSent)
                            break;
                    }

                    // leaveWar pairs with the enterWar above and runs whether or not a send
                    // landed. An exception skips it.
                    User.nationalWarApi.leaveWar(ct.id);

                    nBattleCount = User.Player.m_NationWarInfo.qwe16279468(false);
                    // A changed count means a troop landed. The city is recorded once in
                    // fightingCities, personal war is paused, and no more cities are tried. The
                    // push handlers undo both when the battle ends.
                    if (nBefore != nBattleCount)
                    {
                        if (!fightingCities.Contains(ct.id))
                            fightingCities.Add(ct.id);
                        bSent = true;
                        User.PausePersonalWar = true;
                        break;
                    }

                    if (bSent || !autoEnabled)
                        break;
                }
            }
            catch (Exception ex)
            {
                User.iou16277955("SendTroopsToCities: " + ex.Message);
            }
            // True when a troop landed, or when the count had already reached the slot count;
            // otherwise false.
            return bSent;
        }


        /// <summary>
        /// 进攻方派兵队列
        /// </summary>
        public WarSlot[] leftSlots = new WarSlot[] { new WarSlot(1), new WarSlot(0), new WarSlot(0), new WarSlot(0) };


        /// <summary>
        /// 防守方派兵队列
        /// </summary>
        public WarSlot[] rightSlots = new WarSlot[] { new WarSlot(1), new WarSlot(0), new WarSlot(0), new WarSlot(0) };

        /// <summary>
        ///  是否向自己军团派遣增援部队
        /// </summary>
        public bool chkSendTroopToCorp = true;

        /// <summary>
        /// 左边回调方法列表
        /// </summary>
        public Dictionary<string, CityRule> leftSideRules;


        /// <summary>
        /// 右边回调方法列表
        /// </summary>
        public Dictionary<string, CityRule> rightSideRules;

        /// <summary>
        /// 攻击白名单
        /// </summary>
        public List<string> LeftCityBlackList = new List<string>();


        /// <summary>
        /// 防守白名单
        /// </summary>
        public List<string> RightCityWhiteList = new List<string>();

        /// <summary>
        /// 进攻时不攻击的军团名单
        /// </summary>
        public List<string> LeftCorpWhiteList = new List<string>();

        /// <summary>
        /// 防守军团白名单
        /// </summary>
        public List<string> RightAttackCorpBlackList = new List<string>();

        /// <summary>
        /// Turns on the 1200-second rule in SendTroopsToCities, which retreats troops whose battle
        /// starts much later than the target's.
        /// </summary>
        public bool TimeFirst = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="User"></param>
        public NationWarAction(GameAssistant User)
            : base(User)
        {
            //进攻条件判断
            leftSideRules = new Dictionary<string, CityRule>();
            // The only attack rule. It accepts cities that the player's corps is attacking.
            leftSideRules.Add("chkAttachWithCorp", new CityRule(false, new CityRule.CheckNationWarHandler(IsAttackedByMyCorps)));

            //防守条件判断
            rightSideRules = new Dictionary<string, CityRule>();
            // Three defense rules, keyed by string. Only the first is built with true as its first
            // CityRule argument.
            rightSideRules.Add("chkDefMyCorpFromNPC", new CityRule(true, new CityRule.CheckNationWarHandler(IsMyCityAttackedByNPC)));
            rightSideRules.Add("chkDefOtherCorpFromNPC", new CityRule(false, new CityRule.CheckNationWarHandler(IsOtherCityAttackedByNPC)));
            rightSideRules.Add("chkDefFromOtherCorp", new CityRule(false, new CityRule.CheckNationWarHandler(IsMyCityAttackedByCorps)));

            // These server pushes are how cities leave fightingCities.
            User.AddActionHandler("SCNationalWarResult", OnSCNationalWarResult);
            User.AddActionHandler("SCCitySituation", OnSCCitySituation);
        }

        /// <summary>
        /// 服务器推送城池变化事件处理
        /// </summary>
        /// <param name="result"></param>
        private void OnSCCitySituation(string result)
        {
            try
            {
                SCCitySituationVo vo = new SCCitySituationVo();
                vo.Parse(result);
                // The pushed city is found by vo.st.id.
                CityInfo ct = this.User.Player.yut16245756.GetCityInfoByID(vo.st.id);
                // Only a tracked city that is idle again causes a tick one second later, so the
                // freed formations can be sent again.
                if (ct != null && this.fightingCities.Contains(ct.id) && vo.st.st == "IDLE")
                {
                    this.fightingCities.Remove(ct.id);
                    this.Change(1000);
                    string msg = string.Format("<{0}>城战结束", ct.name);
                    this.User.iou16277955(msg);
                }
                // This check runs on every push, so PausePersonalWar is cleared even for an
                // untracked city, as long as nothing is tracked.
                if (this.fightingCities.Count == 0)
                {
                    User.PausePersonalWar = false;
                }
            }
            catch (Exception ex)
            {
                User.iou16277955("OnSCCitySituation : " + ex.Message);
            }
        }

        /// <summary>
        /// 服务器推送城池国战信息
        /// </summary>
        /// <param name="result"></param>
        private void OnSCNationalWarResult(string result)
        {
            try
            {
                SCNationalWarResultVo vo = new SCNationalWarResultVo();
                vo.Parse(result);
                // Here the city is looked up from vo.city through ert16284959, and the end message
                // also shows vo.city.
                CityInfo ct = this.User.Player.yut16245756.ert16284959(vo.city);
                if (ct != null && this.fightingCities.Contains(ct.id))
                {
                    this.fightingCities.Remove(ct.id);
                    this.Change(1000);
                    string msg = string.Format("<{0}>城战结束，", vo.city);
                    // A winSide of "LEFT" means the attacker won; any other value is reported as a
                    // defender win.
                    if (vo.winSide == "LEFT")
                    {
                        msg += string.Format("进攻方<{0}>获得胜利", vo.attCorps);
                    }
                    else
                    {
                        msg += string.Format("防守方<{0}>获得胜利", vo.defCorps);
                    }
                    this.User.iou16277955(msg);
                }
                if (this.fightingCities.Count == 0)
                {
                    User.PausePersonalWar = false;
                }
            }
            catch (Exception ex)
            {
                User.iou16277955("OnSCNationalWarResult : " + ex.Message);
            }
        }

        /// <summary>
        /// 军团攻防CD时间检查
        /// </summary>
        public int CorpWarBuffSecond = 600;

        /// <summary>
        /// 已派兵且城战未结束的城池
        /// </summary>
        private List<int> fightingCities = new List<int>();

        /// <summary>
        /// 用户对象
        /// </summary>
        GameAssistant User
        {
            get
            {
                // The cast uses as, so the result is null if m_User is not a GameAssistant.
                return m_User as GameAssistant;
            }
        }

        /// <summary>
        /// 获取两边参战人数
        /// </summary>
        /// <param name="side"></param>
        private int GetSideCount(string side)
        {
            // Counts the slots whose JoinOption is not 0. This is the target that the
            // qwe16279468(false) value is compared with.
            int nCount = 0;
            if (side == "LEFT")
            {
                foreach (WarSlot ar in leftSlots)
                {
                    if (ar.JoinOption != 0)
                        nCount++;
                }
            }
            else
            {
                foreach (WarSlot ar in rightSlots)
                {
                    if (ar.JoinOption != 0)
                        nCount++;
                }
            }
            return nCount;
        }

        /// <summary>
        /// 是否我军团城池被NPC攻击
        /// </summary>
        /// <param name="ctInfo"></param>
        /// <returns></returns>
        private bool IsMyCityAttackedByNPC(CityInfo ctInfo)
        {
            CitySituationVo vo = ctInfo.citySituationVo;
            // A city whose name is in RightCityWhiteList is never defended by this rule.
            if (RightCityWhiteList.Contains(ctInfo.name))
                return false;

            // Requires an NPC attack on a city owned by the player's corps; false when
            // ewq16285568.ewq16265335 is null.
            return vo.IsNPCAttach()
                && User.Player.ewq16285568.ewq16265335 != null
                && vo.owner == User.Player.ewq16285568.ewq16265335.corpsName;
        }

        /// <summary>
        /// 是否其他军团城池被NPC攻击
        /// </summary>
        /// <param name="ctInfo"></param>
        /// <returns></returns>
        private bool IsOtherCityAttackedByNPC(CityInfo ctInfo)
        {
            CitySituationVo vo = ctInfo.citySituationVo;
            if (RightCityWhiteList.Contains(ctInfo.name))
                return false;

            // The complement of the rule above. It also accepts any NPC-attacked city when the
            // player has no corps data.
            return vo.IsNPCAttach()
                && (User.Player.ewq16285568.ewq16265335 == null || vo.owner != User.Player.ewq16285568.ewq16265335.corpsName);
        }

        /// <summary>
        /// 是否防守被别其他军团攻略城池
        /// </summary>
        /// <param name="ctInfo"></param>
        /// <returns></returns>
        private bool IsMyCityAttackedByCorps(CityInfo ctInfo)
        {
            CitySituationVo vo = ctInfo.citySituationVo;
            // Skips whitelisted cities, and cities whose attacking corps is in
            // RightAttackCorpBlackList.
            if (RightCityWhiteList.Contains(ctInfo.name)
                || ( !string.IsNullOrEmpty(vo.attCorps) 
                && RightAttackCorpBlackList.Contains(vo.attCorps)))
                return false;

            // Requires a non-NPC attack on a city owned by the player's corps.
            return !vo.IsNPCAttach()
                && User.Player.ewq16285568.ewq16265335 != null
                && vo.owner == User.Player.ewq16285568.ewq16265335.corpsName;
        }

        /// <summary>
        /// 是否我军团正在进攻的城池
        /// </summary>
        /// <param name="ctInfo"></param>
        /// <returns></returns>
        private bool IsAttackedByMyCorps(CityInfo ctInfo)
        {
            CitySituationVo vo = ctInfo.citySituationVo;
            // Skips cities in LeftCityBlackList, and cities owned by a corps in LeftCorpWhiteList.
            if (LeftCityBlackList.Contains(ctInfo.name)
                || (!string.IsNullOrEmpty(vo.owner) && LeftCorpWhiteList.Contains(vo.owner)))
                return false;

            // Accepts a city only when the player's corps is its attacker.
            return User.Player.ewq16285568.ewq16265335 != null
                && vo.attCorps == User.Player.ewq16285568.ewq16265335.corpsName;
        }

        /// <summary>
        /// 派遣部队
        /// </summary>
        /// <param name="zhenInfo">参战阵型，为空时自动挑选武将</param>
        /// <param name="ctInfo">目标城池，为空时派往军团增援</param>
        /// <param name="side">进攻方(LEFT)或者防守方(RIGHT)</param>
        /// <param name="nDefLv">派兵武将等级</param>
        /// <param name="dispVo"></param>
        /// <returns></returns>
        bool SendTroops(FormationInfo zhenInfo, CityInfo ctInfo, string side, int nDefLv, DisplayNationalWarVo dispVo)
        {
            bool rst = false;

            try
            {
                //检查武将是否已经出征
                InMissionHerosResponseVo missionVo = User.nationalWarApi.inMissionHeros("NATIONAL_WAR", side);
                // missionVo lists this side's dead heroes and heroes still out; a hero on either
                // list cannot join.
                TeamInfo team = null;
                if (zhenInfo == null)
                {
                    // The hero list is locked while it is scanned, shutting out other code that
                    // locks the same list.
                    lock (User.Player.das16256068.tyu16245819)
                    {
                        List<int> heroIds = new List<int>();
                        // Takes the first five eligible heroes in list order and stops there.
                        for (int i = 0; i < User.Player.das16256068.tyu16245819.Count && heroIds.Count < 5; i++)
                        {
                            HeroVo hero = User.Player.das16256068.tyu16245819[i];
                            if (hero.lv >= nDefLv
                                && !missionVo.IsInDeadList(hero.idx)
                                && !missionVo.IsInAliveList(hero.idx)
                                && (dispVo == null || !dispVo.IsHeroInTroopList(hero.nm)))
                            {
                                heroIds.Add(hero.idx);
                            }
                        }

                        // Exactly five heroes are needed. With fewer, nothing is sent and false is
                        // returned.
                        if (heroIds.Count < 5)
                        {
                            User.iou16277955("城战没有可以上阵的英雄了");
                            return false;
                        }
                        team = User.CreateTroopFormation(heroIds);
                    }
                }
                else
                {
                    List<int> heroIds = new List<int>();
                    List<int> addedIds = new List<int>();
                    foreach (FormationPosition pos in zhenInfo.PosVoList)
                    {
                        // Each formation position is mapped to a hero through pos.index. Missing
                        // heroes and repeated heroes are skipped.
                        HeroVo hero = User.Player.das16256068.dsa16252074(pos.index);
                        if (hero == null || addedIds.Contains(hero.idx))
                            continue;

                        if (hero.lv >= nDefLv
                            && !missionVo.IsInDeadList(hero.idx)
                            && !missionVo.IsInAliveList(hero.idx)
                            && (dispVo == null || !dispVo.IsHeroInTroopList(hero.nm)))
                        {
                            heroIds.Add(hero.idx);
                            addedIds.Add(hero.idx);
                        }
                    }

                    // With 0–1 eligible heroes, the formation is reported as already added. With
                    // 2–4, one is reported as dead or deployed. Either way nothing is sent.
                    if (heroIds.Count < 2)
                    {
                        User.iou16277955("该阵型已经添加");
                        return false;
                    }
                    if (heroIds.Count < 5)
                    {
                        User.iou16277955("有英雄阵亡或已经上阵，该阵型不添加");
                        return false;
                    }
                    // The request uses the formation's own save request, not heroIds.
                    team = zhenInfo.GetSaveRequest();
                }

                if (team != null)
                {
                    EvalFormationRequestVo evalVo = new EvalFormationRequestVo();
                    evalVo.cpType = "城战";
                    evalVo.heros = team.heros;
                    // The server's evaluated food cost must not exceed current FOOD; if it does,
                    // nothing is sent.
                    ResourceVo cost = User.campaignApi.evalFormation(evalVo);
                    if (cost.food > User.Player.tyu16245663.FOOD)
                    {
                        User.m_Logger.LogImportant("城战粮草不足");
                        return false;
                    }
                    Thread.Sleep(1000);

                    // A null ctInfo selects the corps-reserve path.
                    if (ctInfo != null)
                    {
                        // The side is chosen before sendTroops for this city.
                        User.nationalWarApi.chooseSide(ctInfo.id, side);
                        NewSendTroopRequestVo request = new NewSendTroopRequestVo
                        {
                            type = ctInfo.getWarType(),
                            cityId = ctInfo.id,
                            save = team
                        };
                        SendTroopsResponseVo sendVo = User.nationalWarApi.sendTroops(request);
                        // Success means a non-null troops result. The log line is written only
                        // when hero text is present.
                        if (sendVo.troops != null)
                        {
                            string heroText = sendVo.troops.GetArrangedHeroText();
                            if (!string.IsNullOrEmpty(heroText))
                            {
                                string text = string.Format("成功派遣一支{0}队伍到<{1}>，英雄列表：{2}",
                                    SideEnum.GetSideType(side), ctInfo.name, heroText);
                                User.m_Logger.LogTips(text);
                            }
                            rst = true;
                        }
                    }
                    else
                    {
                        SendCorpsTroopsRequestVo request = new SendCorpsTroopsRequestVo();
                        request.save = team;
                        SendReserveTroopsResponseVo sendVo = User.nationalWarApi.sendCorpsReserveTroops(request);
                        // For the reserve, success means a non-null sent result.
                        if (sendVo.sent != null)
                        {
                            User.m_Logger.LogTips("攻城略地成功派遣一支队伍");
                            rst = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                User.iou16277955("SendTroops" + ex.Message);
            }
            return rst;
        }

        /// <summary>
        /// 派遣军团增援部队
        /// </summary>
        private void SendCorpsReserveTroops()
        {
            try
            {
                // 获取军团信息
                User.corpsApi.GetJoinedCorps();
                Thread.Sleep(1000);
                User.nationalWarApi.getCorpsReserveTroops();

                List<WarSlot> joinOpts = new List<WarSlot>();
                // Only the attack slots feed the reserve. They are sorted as a copy, the same way
                // as in city sends.
                joinOpts.AddRange(leftSlots);
                joinOpts.Sort(new iou16285115());

                foreach (WarSlot ar in joinOpts)
                {
                    if (ar.JoinOption != 0)
                    {
                        // Uses a minimum hero level of 10 with no display info, so only the
                        // mission lists exclude heroes.
                        SendTroops(
                            ar.JoinOption == 1 ? null : ar.FightZhenxing,
                            null, "LEFT", 10, null);
                        Thread.Sleep(1500);

                        // Stops once the count reaches the attack slot count, or when auto mode is
                        // switched off.
                        if (User.Player.m_NationWarInfo.qwe16279468(false) >= GetSideCount("LEFT")
                            || !autoEnabled)
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                User.iou16277955("SendCorpsReserveTroops: " + ex.Message);
            }
        }
    }
    #endregion
}
