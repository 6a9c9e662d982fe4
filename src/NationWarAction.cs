/*
 * Runs automatic city wars on a timer. On each tick during war hours, it tries the enabled defence
 * filters (RightChecks) and then the enabled attack filters (LeftChecks), handing each to
 * TrySendTroops. TrySendTroops picks a contested city, recalls troops from elsewhere and fills the
 * side's slots through DeployTroop. Outside war hours the timer is reset to fire when war hours
 * begin. Cities that received troops are kept in m_WarCityIds, and PausePersonalWar stays set
 * until war-result or city-situation messages empty that list. After the war pass, the reserve may
 * also be filled from the left slots by SendTroopsToCorpsReserve.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    /// <summary>
    /// 国战行为类，自动国战
    /// </summary>
    class NationWarAction : ScheduledAction
    {
        // 是否自动国战
        bool m_bAutoWar = false;

        // 选中的优先攻击类型
        public Dictionary<string, NationWarCheckFilter> LeftChecks; // 左侧攻击类型
        /// <summary>
        /// Defence filters keyed by option name. Each holds an enabled flag and a predicate on a
        /// city. OnTick tries the enabled ones in turn and stops at the first that yields a
        /// deployment.
        /// </summary>
        public Dictionary<string, NationWarCheckFilter> RightChecks; // 右侧防守类型

        // 左侧和右侧的典藏库和自定义阵型
        public NorthMarchSlot[] LeftSlots = new NorthMarchSlot[] {
            new NorthMarchSlot(1), new NorthMarchSlot(0), new NorthMarchSlot(0), new NorthMarchSlot(0)
        };

        /// <summary>
        /// Four formation slots per side. GetActiveSlotCount counts those with JoinOption not 0 as
        /// the side's troop target. JoinOption 1 builds an automatic five-hero troop, and other
        /// non-zero values use the slot's FightZhenxing. The first slot is constructed with 1 and
        /// the rest with 0.
        /// </summary>
        public NorthMarchSlot[] RightSlots = new NorthMarchSlot[] {
            new NorthMarchSlot(1), new NorthMarchSlot(0), new NorthMarchSlot(0), new NorthMarchSlot(0)
        };

        /// <summary>
        /// When true, OnTick also tops up the reserve after the war pass. This happens only while
        /// the GetTroopsCount(false) count is below the active left slot count and PauseCorpWar is off.
        /// </summary>
        public bool chkSendTroopToCorp = true;

        // 左侧自动防守城市白名单
        public List<string> LeftCityWhiteList = new List<string>();
        // 右侧自动攻打的白名单
        public List<string> RightCityWhiteList = new List<string>();

        /// <summary>
        /// Owner corps names whose cities IsMyCorpsAttacking refuses to join.
        /// </summary>
        public List<string> LeftCorpWhiteList = new List<string>();

        /// <summary>
        /// Attacking corps names that IsMyCorpsCityAttackedByCorps will not defend against.
        /// </summary>
        public List<string> RightCorpWhiteList = new List<string>();

        // 剩余时间
        public bool TimeFirst = true;
        /// <summary>
        /// Lead time in seconds. GetNextRefreshTime wakes this long before a corps war's startT,
        /// and while PauseCorpWar is set TrySendTroops drops cities whose war starts further ahead
        /// than this. With 600, a war at server second 10000 makes the timer aim for second 9400.
        /// </summary>
        public int CorpWarBuffSecond = 600;

        /// <summary>
        /// Ids of cities where this action sent troops and whose war has not yet been reported
        /// over. While the list is non-empty, PausePersonalWar stays true. TrySendTroops never
        /// recalls troops standing in these cities.
        /// </summary>
        private List<int> m_WarCityIds = new List<int>();

        /// <summary>
        /// Registers the filters with their default flags, so that only defending the player's own
        /// corps cities from NPCs starts enabled. Also subscribes to the two server messages that
        /// end tracking of a city war.
        /// </summary>
        public NationWarAction(GameClient User)
            : base(User)
        {
            LeftChecks = new Dictionary<string, NationWarCheckFilter>();
            LeftChecks.Add("chkAttachWithCorp", new NationWarCheckFilter(false, new NationWarCheckFilter.CheckNationWarHandler(IsMyCorpsAttacking)));

            RightChecks = new Dictionary<string, NationWarCheckFilter>();
            RightChecks.Add("chkDefMyCorpFromNPC", new NationWarCheckFilter(true, new NationWarCheckFilter.CheckNationWarHandler(IsMyCorpsCityAttackedByNpc)));
            RightChecks.Add("chkDefOtherCorpFromNPC", new NationWarCheckFilter(false, new NationWarCheckFilter.CheckNationWarHandler(IsOtherCityAttackedByNpc)));
            RightChecks.Add("chkDefFromOtherCorp", new NationWarCheckFilter(false, new NationWarCheckFilter.CheckNationWarHandler(IsMyCorpsCityAttackedByCorps)));

            // 城战战报自动撤退
            User.RegisterHandler("SCNationalWarResult", new ResponseHandlers.ResponseCallback(OnSCNationalWarResult));
            // Both handlers do the same cleanup, so either message can close a tracked war.
            User.RegisterHandler("SCCitySituation", new ResponseHandlers.ResponseCallback(OnSCCitySituation));
        }

        /// <summary>
        /// Treats a city-situation message that shows a tracked city idle as the end of its war. The
        /// id is dropped, the next tick is pulled to one second, and the end is logged.
        /// </summary>
        void OnSCCitySituation(string result)
        {
            try
            {
                SCCitySituationVo vo = new SCCitySituationVo();
                vo.Parse(result);

                // Looks the city up by the id carried in vo.st. An unknown id gives null and only
                // the pause check below runs.
                CityInfo cityInfo = User.Player.Map.GetCityInfoByID(vo.st.id);
                if (cityInfo != null && m_WarCityIds.Contains(cityInfo.id) && vo.st.st == "IDLE")
                {
                    m_WarCityIds.Remove(cityInfo.id);

                    // 战争结束，开始刷新稍微加快
                    this.Change(1000);

                    string sLog = string.Format("<{0}>城战结束", cityInfo.name);
                    User.LogInfo(sLog);
                }

                // This check runs even for messages about untracked cities, so PausePersonalWar is
                // cleared whenever nothing is tracked.
                if (m_WarCityIds.Count == 0)
                {
                    User.PausePersonalWar = false;
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("OnSCCitySituation : " + ex.Message);
            }
        }

        /// <summary>
        /// Looks the city up by name rather than id, then does the same cleanup as
        /// OnSCCitySituation.
        /// </summary>
        void OnSCNationalWarResult(string result)
        {
            try
            {
                SCNationalWarResultVo vo = new SCNationalWarResultVo();
                vo.Parse(result);

                CityInfo cityInfo = User.Player.Map.GetCityByName(vo.city);
                if (cityInfo != null && m_WarCityIds.Contains(cityInfo.id))
                {
                    m_WarCityIds.Remove(cityInfo.id);

                    // 战争结束，开始刷新稍微加快
                    this.Change(1000);

                    string sLog = string.Format("<{0}>城战结束，", vo.city);
                    // A winSide of LEFT credits attCorps. Any other value, including an empty one,
                    // credits defCorps.
                    if (vo.winSide == "LEFT")
                    {
                        sLog += string.Format("进攻方<{0}>获得胜利", vo.attCorps);
                    }
                    else
                    {
                        sLog += string.Format("防守方<{0}>获得胜利", vo.defCorps);
                    }

                    User.LogInfo(sLog);
                }

                if (m_WarCityIds.Count == 0)
                {
                    User.PausePersonalWar = false;
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("OnSCNationalWarResult : " + ex.Message);
            }
        }

        // User
        private GameClient User
        {
            get
            {
                // The owner is cast with as, so a non-GameClient owner yields null here.
                return m_User as GameClient;
            }
        }

        // 策略动作，子类重载
        public override void OnTick()
        {
            // The flag is checked on every tick, so a timer that still fires after auto war is
            // switched off does nothing.
            if (!m_bAutoWar) return;

            try
            {
                // The do-while(false) block runs exactly once and only scopes ts.
                do
                {
                    System.TimeSpan ts;
                    // Outside war hours, ts holds the wait until war hours begin and is used as
                    // the next delay.
                    if (User.IsNationWarTime(out ts))
                    {
                        // 右侧守城
                        foreach (NationWarCheckFilter atype in RightChecks.Values)
                        {
                            if (atype.ShouldCheck == false) continue;

                            // Defence runs before attack. Within a side, the first filter that
                            // sends troops or finds the side full ends that side's pass. Switching
                            // auto war off mid-loop stops it too.
                            if (TrySendTroops(atype.CheckCallback, "RIGHT"))
                                break;

                            if (!m_bAutoWar) break;
                        }

                        // 左侧攻城
                        foreach (NationWarCheckFilter atype in LeftChecks.Values)
                        {
                            if (atype.ShouldCheck == false) continue;

                            if (TrySendTroops(atype.CheckCallback, "LEFT"))
                                break;

                            if (!m_bAutoWar) break;
                        }

                        // The next tick comes at the earliest war lead time, or after about 1801 s
                        // when no nearer war is found.
                        Change(this.GetNextRefreshTime());
                    }
                    else
                    {
                        Change((int)ts.TotalMilliseconds);
                    }
                }
                while (false);

                // 检查典藏库城战
                if (chkSendTroopToCorp && User.Player.m_NationWarInfo.GetTroopsCount(false) < GetActiveSlotCount("LEFT") && !User.PauseCorpWar)
                {
                    // Reserve filling runs on every enabled tick, inside or outside war hours. It
                    // runs after the war pass, so city wars take heroes first.
                    SendTroopsToCorpsReserve();
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("NationWarAction.Work: " + ex.Message);
            }
        }

        // 触发国战策略
        public void SetAutoWar(bool bAuto)
        {
            // Enabling schedules the first tick after 500 ms, even outside war hours; that tick
            // then reschedules itself to the war start. Disabling passes -1 to Change.
            m_bAutoWar = bAuto;

            if (m_bAutoWar)
            {
                User.LogInfo("开启自动城战");

                System.TimeSpan ts;
                if (!User.IsNationWarTime(out ts))
                {
                    // Rebuilds ts from hours, minutes and seconds only, so days and fractions of a
                    // second drop out of the log text. For example, 1 day 2:03:04.5 is shown as
                    // 02:03:04.
                    ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
                    User.LogInfo(string.Format("当前不是国战时间，自动城战将在{0}以后开始", ts));
                }
                Change(500);
            }
            else
            {
                // 暂停
                Change(-1);
                User.LogInfo("关闭自动城战");
            }
        }

        // 触发一次国战部署检查
        public void TrySendNationWarTroops(int nDelay)
        {
            // Only reschedules the timer. The tick still returns at once while auto war is off.
            this.Change(nDelay);
        }

        /// <summary>
        /// Returns milliseconds until the next tick. It takes the smallest positive value of startT
        /// minus now minus CorpWarBuffSecond over corps wars on selectable cities, caps it at 1800
        /// s, and adds one second. Example: a war 700 s away with a 600 s buffer gives 100, so
        /// 101000 ms. With no such war the result is 1801000 ms.
        /// </summary>
        public int GetNextRefreshTime()
        {
            int nServerTime = this.User.Player.GetServerSecondTime();
            int nNextRefreshSecond = 1800;

            foreach (CityInfo cityInfo in User.Player.Map.m_CityDict.Values)
            {
                // 不可选城市跳过
                if (cityInfo.openStatus == CityMap.OPEN_DISABLE_CLOUD || cityInfo.openStatus == CityMap.OPEN_DISABLE_ROAD)
                    continue;

                // 无战争跳过
                CitySituationVo vo = cityInfo.citySituationVo;
                // Cities with no situation data or in IDLE state have no war to wait for.
                if (vo == null || vo.st == "IDLE")
                    continue;

                // 洛阳不可选
                if (cityInfo.id == 129)
                    continue;

                // 洛阳优先打
                if (User.PauseCorpWar && cityInfo.id != 1)
                    continue;

                // When PauseCorpWar is set, every city other than id 1 is skipped here regardless
                // of its start time. City id 129 is always skipped.
                if (vo.HaveCorpWar())
                {
                    // 战争开始时先提前访问
                    int nTickTime = vo.startT - nServerTime - CorpWarBuffSecond;
                    // Wars already under way, or starting within the buffer, give a non-positive
                    // value and do not shorten the wait.
                    if (nTickTime > 0 && nTickTime < nNextRefreshSecond)
                        nNextRefreshSecond = nTickTime;
                }
            }

            return (nNextRefreshSecond + 1) * 1000;
        }

        // 尝试派军，true派军成功
        private bool TrySendTroops(NationWarCheckFilter.CheckNationWarHandler callback, string side)
        {
            // Returns true when the side already has as many troops out as active slots, or when
            // this call sent at least one troop. Candidate cities are sorted, and for the first
            // accepted by the filter it does the following. It recalls troops standing elsewhere,
            // enters the war, deploys slots until full, and leaves. It then tracks the city if the
            // out count changed.
            bool bRet = false;

            try
            {
                // 收集可配阵的城市
                List<CityInfo> citysList = new List<CityInfo>();
                int nServerTime = this.User.Player.GetServerSecondTime();

                foreach (CityInfo cityInfo in User.Player.Map.m_CityDict.Values)
                {
                    // 不可选城市跳过
                    if (cityInfo.openStatus == CityMap.OPEN_DISABLE_CLOUD || cityInfo.openStatus == CityMap.OPEN_DISABLE_ROAD)
                        continue;

                    // 无战争跳过
                    CitySituationVo vo = cityInfo.citySituationVo;
                    if (vo == null || vo.st == "IDLE")
                        continue;

                    // 洛阳不可选
                    if (cityInfo.id == 129)
                        continue;

                    // 洛阳优先打
                    if (User.PauseCorpWar && vo.startT - nServerTime > CorpWarBuffSecond && cityInfo.id != 1)
                        continue;

                    // Candidates are cities with a corps war that passed the checks above. When
                    // PauseCorpWar is set, that means only city id 1 or wars starting within
                    // CorpWarBuffSecond seconds.
                    if (vo.HaveCorpWar())
                    {
                        citysList.Add(cityInfo);
                    }
                }

                // 没有可以配阵的城池
                if (citysList.Count == 0) return bRet;

                // 排优先级的城市
                NationWarCityComparer cityCmp = new NationWarCityComparer();
                // NationWarCityComparer fixes which accepted city is tried first. The loop ends at
                // the first city that gains a troop.
                citysList.Sort(cityCmp);

                foreach (CityInfo ctInfo in citysList)
                {
                    // 选中的攻防类型检查
                    if (false == callback(ctInfo))
                        continue;

                    // 查询可以带回的队伍
                    List<MyTroopsInfoVo> outList = User.Player.m_NationWarInfo.GetHasTroopCity();
                    foreach (MyTroopsInfoVo troopInfo in outList)
                    {
                        // 跳过正在攻防的城市
                        if (troopInfo.city == ctInfo.id || troopInfo.city == 1) continue;
                        if (m_WarCityIds.Contains(troopInfo.city)) continue;

                        CityInfo cityInfo = User.Player.Map.GetCityInfoByID(troopInfo.city);
                        if (cityInfo == null || cityInfo.citySituationVo == null || (cityInfo.citySituationVo.st == "IDLE" && cityInfo.citySituationVo.startT <= 0)
                            || (TimeFirst && cityInfo.citySituationVo.startT - ctInfo.citySituationVo.startT > 1200))
                        {
                            User.RetreatTroop(troopInfo);
                            // Half a second separates successive recall requests.
                            Thread.Sleep(500);
                        }
                    }

                    // 兵力上限的不要计算，可以安排出征
                    int nOutCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
                    // A side that is already full returns true without entering the war.
                    bRet = (nOutCount >= GetActiveSlotCount(side));
                    if (bRet) break;

                    // 记录初始城战部队数量
                    int nInitOutCount = nOutCount;

                    // rightDefenseLevel - 10 becomes the minimum hero level, so 60 admits heroes
                    // of level 50 and up. enterVo.disp lets DeployTroop skip heroes already named
                    // in this war. enterWar is paired with the leaveWar call after deployment.
                    BattleStatsVo defInfoVo = User.worldMessage.CitySituationDetail(ctInfo.id);
                    NationalWarEnterResponseVo enterVo = User.corpsMessage.enterWar(ctInfo.id);

                    List<NorthMarchSlot> FormationOptions = new List<NorthMarchSlot>();
                    if (side == "LEFT")
                        FormationOptions.AddRange(this.LeftSlots);
                    else
                        FormationOptions.AddRange(this.RightSlots);

                    // Sorting a copy applies NorthMarchSlotComparer order without reordering the
                    // public slot arrays.
                    FormationOptions.Sort(new NorthMarchSlotComparer());

                    // 派军补满队伍
                    foreach (NorthMarchSlot option in FormationOptions)
                    {
                        if (option.JoinOption == 0)
                            continue;

                        // JoinOption 1 passes null, so DeployTroop assembles five free heroes
                        // itself.
                        DeployTroop(option.JoinOption == 1 ? null : option.FightZhenxing, ctInfo, side, defInfoVo.rightDefenseLevel - 10, enterVo.disp);

                        // The out count is reread after a 1.5 s pause, and filling stops once it
                        // reaches the side's active slot count.
                        System.Threading.Thread.Sleep(1500);
                        bRet = (User.Player.m_NationWarInfo.GetTroopsCount(false) >= GetActiveSlotCount(side));
                        if (bRet) break;
                    }

                    // 离开城战
                    User.corpsMessage.leaveWar(ctInfo.id);

                    // A change in the out count since entry marks this city as tracked, sets
                    // PausePersonalWar and ends the city loop with true.
                    nOutCount = User.Player.m_NationWarInfo.GetTroopsCount(false);

                    // 本次执行成功派军打了该城战
                    if (nInitOutCount != nOutCount)
                    {
                        if (!m_WarCityIds.Contains(ctInfo.id))
                            m_WarCityIds.Add(ctInfo.id);

                        // 这个城战命令已经执行了
                        bRet = true;

                        // 出军
                        User.PausePersonalWar = true;

                        break;
                    }
                    else
                    {
                        // With no new troop, the next city is tried unless the side was already
                        // full or auto war was turned off.
                        if (bRet || !m_bAutoWar) break;
                    }
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("TrySendTroops: " + ex.Message);
            }

            return bRet;
        }

        // 典藏库派军到典籍库
        private void SendTroopsToCorpsReserve()
        {
            // Fills the reserve from the left slots only, in comparer order. It passes no city, a
            // minimum hero level of 10 and no display list. It stops once the GetTroopsCount(false)
            // count reaches the active left slot count or auto war is off.
            try
            {
                // 先要获取已经上阵的城战英雄
                User.corpsJoinMessage.GetJoinedCorps();
                // GetJoinedCorps is followed by a one-second pause before the reserve query.
                System.Threading.Thread.Sleep(1000);

                // 查询典藏库城战
                User.corpsMessage.getCorpsReserveTroops();

                List<NorthMarchSlot> cmmanderDict = new List<NorthMarchSlot>();
                cmmanderDict.AddRange(this.LeftSlots);
                cmmanderDict.Sort(new NorthMarchSlotComparer());

                // 派军补满队伍
                foreach (NorthMarchSlot option in cmmanderDict)
                {
                    if (option.JoinOption == 0)
                        continue;

                    DeployTroop(option.JoinOption == 1 ? null : option.FightZhenxing, null, "LEFT", 10, null);

                    System.Threading.Thread.Sleep(1500);
                    if (User.Player.m_NationWarInfo.GetTroopsCount(false) >= GetActiveSlotCount("LEFT") || !m_bAutoWar) break;
                }

            }
            catch (Exception ex)
            {
                User.LogInfo("SendTroopsToCorpsReserve: " + ex.Message);
            }
        }

        /// <summary>
        /// Counts slots whose JoinOption is not 0. LEFT reads LeftSlots, and any other string reads
        /// RightSlots.
        /// </summary>
        private int GetActiveSlotCount(string side)
        {
            int count = 0;
            if (side == "LEFT")
            {
                foreach (NorthMarchSlot option in this.LeftSlots)
                {
                    if (option.JoinOption != 0)
                        count++;
                }
            }
            else
            {
                foreach (NorthMarchSlot option in this.RightSlots)
                {
                    if (option.JoinOption != 0)
                        count++;
                }
            }

            return count;
        }

        // 城战NPC占领的军团城池
        private bool IsMyCorpsCityAttackedByNpc(CityInfo ctInfo)
        {
            // True for an NPC attack on a city whose owner equals the corpsName from
            // Corps.JoinedCorps. It is false when that entry is null or the city name is in
            // RightCityWhiteList.
            CitySituationVo vo = ctInfo.citySituationVo;

            if (RightCityWhiteList.Contains(ctInfo.name))
                return false;

            return vo.IsNPCAttach() && User.Player.Corps.JoinedCorps != null && vo.owner == User.Player.Corps.JoinedCorps.corpsName;
        }

        // 城战NPC占领的其他军团城池
        private bool IsOtherCityAttackedByNpc(CityInfo ctInfo)
        {
            // The NPC-attack counterpart of the previous check. It is true when the owner differs
            // from the player's corps name, or when the player has no corps entry.
            CitySituationVo vo = ctInfo.citySituationVo;

            if (RightCityWhiteList.Contains(ctInfo.name))
                return false;

            return vo.IsNPCAttach() && (User.Player.Corps.JoinedCorps == null || vo.owner != User.Player.Corps.JoinedCorps.corpsName);
        }

        // 其它军团攻打军团城池
        private bool IsMyCorpsCityAttackedByCorps(CityInfo ctInfo)
        {
            // True for a non-NPC attack on a city owned by the player's corps. Cities in
            // RightCityWhiteList are excluded, and so are attackers in RightCorpWhiteList when
            // attCorps is non-empty.
            CitySituationVo vo = ctInfo.citySituationVo;

            if (RightCityWhiteList.Contains(ctInfo.name) || (!string.IsNullOrEmpty(vo.attCorps) && RightCorpWhiteList.Contains(vo.attCorps)))
                return false;

            return !vo.IsNPCAttach() && User.Player.Corps.JoinedCorps != null && vo.owner == User.Player.Corps.JoinedCorps.corpsName;
        }

        // 本军团进攻的城池
        private bool IsMyCorpsAttacking(CityInfo ctInfo)
        {
            // True when attCorps equals the player's corps name. It is excluded when the city is
            // in LeftCityWhiteList, or when its non-empty owner is in LeftCorpWhiteList.
            CitySituationVo vo = ctInfo.citySituationVo;

            if (LeftCityWhiteList.Contains(ctInfo.name) || (!string.IsNullOrEmpty(vo.owner) && LeftCorpWhiteList.Contains(vo.owner)))
                return false;

            return User.Player.Corps.JoinedCorps != null && vo.attCorps == User.Player.Corps.JoinedCorps.corpsName;
        }

        // 派军安排
        private bool DeployTroop(Formation zhenInfo, CityInfo ctInfo, string side, int nDefLv, DisplayNationalWarVo dispVo)
        {
            // Sends one troop to ctInfo on the given side, or to the reserve when ctInfo is null.
            // Each hero must be at least nDefLv, absent from this side's dead and alive lists, and
            // not named in dispVo's troop list. Returns true only when the response carries
            // troops, or sent for the reserve. Too few heroes, too little food or an exception
            // give false.
            bool bRet = false;

            try
            {
                // 英雄的死亡和已经上阵列表
                InMissionHerosResponseVo Usedvo = User.corpsMessage.inMissionHeros("NATIONAL_WAR", side);

                HeroTeamVo Zhendetail = null;

                // 典藏库
                if (zhenInfo == null)
                {
                    // Scans the hero list under a lock on it and takes the first five qualifying
                    // heroes in list order. Fewer than five logs a message and sends nothing.
                    lock (User.Player.DataManager.Heroes)
                    {
                        int i = 0;
                        List<int> idxs = new List<int>();

                        while (i < User.Player.DataManager.Heroes.Count)
                        {
                            HeroInfo vo = User.Player.DataManager.Heroes[i];
                            if (vo.lv >= nDefLv
                                && !Usedvo.IsInDeadList(vo.idx) && !Usedvo.IsInAliveList(vo.idx)
                                && (dispVo == null || !dispVo.IsHeroInTroopList(vo.nm)))
                            {
                                idxs.Add(vo.idx);
                            }

                            i++;
                            if (idxs.Count == HeroTeamVo.MaxHeroCount)
                                break;
                        }

                        if (idxs.Count < HeroTeamVo.MaxHeroCount)
                        {
                            User.LogInfo("城战没有可以上阵的英雄了");
                            return bRet;
                        }
                        else
                        {
                            Zhendetail = User.BuildTroopFromHeroes(idxs);
                        }
                    }
                }
                else
                {
                    // 自定义阵型
                    List<int> heroIdList = new List<int>();
                    List<int> addedIdList = new List<int>();

                    // Each position's hero is resolved through FindById. Unknown heroes and
                    // repeats are dropped, and the rest must pass the same level, dead, alive and
                    // display checks.
                    foreach (HeroSlotVo hero in zhenInfo.PosVoList)
                    {
                        HeroInfo heroVo = User.Player.DataManager.FindById(hero.index);
                        if (heroVo != null && !addedIdList.Contains(heroVo.idx))
                        {
                            if (heroVo.lv >= nDefLv && !Usedvo.IsInDeadList(heroVo.idx) && !Usedvo.IsInAliveList(heroVo.idx)
                                && (dispVo == null || !dispVo.IsHeroInTroopList(heroVo.nm)))
                            {
                                heroIdList.Add(heroVo.idx);
                                addedIdList.Add(heroVo.idx);
                            }
                        }
                    }

                    // Zero or one usable hero logs one message, and two to four logs another. Only
                    // five or more continue, and then the formation's own GetSaveRequest is sent
                    // rather than the filtered ids.
                    if (heroIdList.Count < 2)
                    {
                        User.LogInfo("该阵型已经添加");
                        return bRet;
                    }

                    if (heroIdList.Count < HeroTeamVo.MaxHeroCount)
                    {
                        User.LogInfo("有英雄阵亡或已经上阵，该阵型不添加");
                        return bRet;
                    }

                    Zhendetail = zhenInfo.GetSaveRequest();
                }

                if (Zhendetail != null)
                {
                    EvalFormationRequestVo request = new EvalFormationRequestVo();
                    request.cpType = "城战";
                    request.heros = Zhendetail.heros;

                    // The server's food estimate for this lineup must not exceed Resource.FOOD,
                    // or nothing is sent.
                    FoodPowerInfoVo detail = User.campaignMessage.evalFormation(request);
                    if (detail.food > User.Player.Resource.FOOD)
                    {
                        User.m_Logger.LogImportant("城战粮草不足");
                        return false;
                    }

                    System.Threading.Thread.Sleep(1000);

                    // 派军到城市
                    if (ctInfo != null)
                    {
                        // The side is chosen first, then the troop is sent with the city's
                        // getWarType() value as its type.
                        User.corpsMessage.chooseSide(ctInfo.id, side);

                        SendTroopRequestVo requestVo = null;
                        requestVo = new NewSendTroopRequestVo();
                        (requestVo as NewSendTroopRequestVo).type = ctInfo.getWarType();
                        requestVo.cityId = ctInfo.id;
                        requestVo.save = Zhendetail;
                        SendTroopsResponseVo responseVo = User.corpsMessage.sendTroops(requestVo);
                        // A non-null troops object counts as success. The tip is logged only when
                        // it lists heroes.
                        if (responseVo.troops != null)
                        {
                            string sHeroList = responseVo.troops.GetArrangedHeroText();
                            if (!string.IsNullOrEmpty(sHeroList))
                            {
                                string sTip = string.Format("成功派遣一支{0}队伍到<{1}>，英雄列表：{2}", SideEnum.GetSideType(side), ctInfo.name, sHeroList);
                                User.m_Logger.LogTips(sTip);
                            }
                            bRet = true;
                        }
                    }
                    // 派军到典藏库
                    else
                    {
                        SendCorpsTroopsRequestVo request2 = new SendCorpsTroopsRequestVo();
                        request2.save = Zhendetail;
                        SendReserveTroopsResponseVo responseVo = User.corpsMessage.sendCorpsReserveTroops(request2);
                        // A non-null sent field counts as a successful reserve deployment.
                        if (responseVo.sent != null)
                        {
                            User.m_Logger.LogTips("攻城略地成功派遣一支队伍");
                            bRet = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("DeployTroop" + ex.Message);
            }

            return bRet;
        }
    }
}
