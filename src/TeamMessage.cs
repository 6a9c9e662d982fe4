/*
 * Automates team dungeon runs. TeamDuplicateLimitInfo holds one filter rule per reward resource:
 * on or off, double reward required, and a level range. It round-trips that rule as a
 * '#'-separated setting string. TeamDuplicateAction keeps one rule per resource and, on each tick
 * in auto mode, joins a listed team or creates its own for a dungeon that passes the rules. Server
 * push handlers reset m_actionStatus and reschedule the action through Change, so both ticks and
 * events drive the state. InitLimitDict must run before ResetMaxLevel or loading settings has any
 * effect.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    /// <summary>
    /// NeedDouble is an int flag: 0 accepts any run, and any other value accepts only double-reward
    /// runs. Both ListViewItemsString and IsRightResource test it against 0.
    /// </summary>
    class TeamDuplicateLimitInfo
    {
        public string ResourceType;
        public bool CheckOn;
        public int NeedDouble;
        public int MinLevel;
        public int MaxLevel;
        public TeamDuplicateLimitInfo(string resType, bool bCheck, int bDouble, int minLevel, int maxLevel)
        {
            ResourceType = resType;
            CheckOn = bCheck;
            NeedDouble = bDouble;
            MinLevel = minLevel;
            MaxLevel = maxLevel;
        }
        /// <summary>
        /// Builds four list columns: the resource, a double-reward label chosen by NeedDouble, then
        /// the minimum and maximum level. CheckOn is not among them.
        /// </summary>
        public string[] ListViewItemsString
        {
            get
            {
                List<string> list = new List<string>();
                list.Add(ResourceType);
                if (NeedDouble == 0)
                {
                    list.Add("无所谓");
                }
                else
                {
                    list.Add("双倍");
                }
                list.Add(MinLevel.ToString());
                list.Add(MaxLevel.ToString());
                return list.ToArray();
            }
        }

        /// <summary>
        /// Expects the five-field form written by GetSettingString, e.g. "X#True#1#0#80" gives
        /// CheckOn true, NeedDouble 1 and levels 0 to 80. Fewer than five fields throws
        /// IndexOutOfRangeException. A field that fails TryParse sets its member to false or 0
        /// instead of keeping the old value.
        /// </summary>
        public void ParseSettingString(string strSetting)
        {
            string[] strSplit = strSetting.Split('#');
            ResourceType = strSplit[0];
            bool.TryParse(strSplit[1],out CheckOn);
            int.TryParse(strSplit[2],out NeedDouble);
            int.TryParse(strSplit[3],out MinLevel);
            int.TryParse(strSplit[4], out MaxLevel);
        }

        public string GetSettingString()
        {
            // The bool is formatted as True or False, which bool.TryParse in ParseSettingString
            // reads back. A '#' inside ResourceType would shift every later field on reload.
            return string.Format("{0}#{1}#{2}#{3}#{4}", ResourceType,CheckOn,NeedDouble,MinLevel,MaxLevel);
        }

    }
    class TeamDuplicateAction : ScheduledAction
    {
        /// <summary>
        /// Nomal means the action is in no team. Joined and Created are set once it joins or forms
        /// a team.
        /// </summary>
        private TeamStatus m_actionStatus = TeamStatus.Nomal;
        private bool m_bAuto = false;
        /// <summary>
        /// Keyed by resource name. The keys must be the ones InitLimitDict adds, because
        /// ResetMaxLevel indexes them directly.
        /// </summary>
        public Dictionary<string, TeamDuplicateLimitInfo> m_ProcessLimitDict = new Dictionary<string, TeamDuplicateLimitInfo>();
        public TeamDuplicateAction(GameClient User)
            : base(User)
        {
            // These handlers run when the server pushes the named messages. Most of them only call
            // Change(50) so the next tick reacts quickly.
            User.RegisterHandler("SCPlayerJsonMessage", OnSCPlayerJsonMessage);
            User.RegisterHandler("SCDuplicateHeroChange", OnSCDuplicateHeroChange);
            User.RegisterHandler("SCDuplicatePlayerChange", OnSCDuplicatePlayerChange);
            User.RegisterHandler("SCDuplicateBattleReplay", OnSCDuplicateBattleReplay);
            User.RegisterHandler("SCDissolutionTeam", OnSCDissolutionTeam);
        }
        /// <summary>
        /// Adds five rules, all switched on, requiring double reward and spanning levels 0 to
        /// nMaxLevel. Calling it twice on one instance throws, because Dictionary.Add rejects
        /// duplicate keys.
        /// </summary>
        public void InitLimitDict(int nMaxLevel)
        {
            m_ProcessLimitDict.Add("虎符", new TeamDuplicateLimitInfo("虎符", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("烈酒", new TeamDuplicateLimitInfo("烈酒", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("拜帖", new TeamDuplicateLimitInfo("拜帖", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("银两", new TeamDuplicateLimitInfo("银两", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("粮草", new TeamDuplicateLimitInfo("粮草", true, 1, 0, nMaxLevel));
        }
        /// <summary>
        /// Throws KeyNotFoundException for any of the five names not yet added by InitLimitDict.
        /// </summary>
        public void ResetMaxLevel(int nMaxLevel)
        {
            m_ProcessLimitDict["虎符"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["烈酒"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["拜帖"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["银两"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["粮草"].MaxLevel = nMaxLevel;
        }
        /// <summary>
        /// Entries are separated by '|'. An entry whose first field is not already a key is
        /// ignored, so loading never adds rules; an empty string yields a single "" entry that is
        /// skipped. A known entry with fewer than five fields throws inside ParseSettingString.
        /// </summary>
        public void LoadLimitDictFromSetting(string strSetting)
        {
            string[] strDetails = strSetting.Split('|');
            foreach (string strSingleSetting in strDetails)
            {
                string[] strSplit = strSingleSetting.Split('#');
                if (m_ProcessLimitDict.ContainsKey(strSplit[0]))
                {
                    m_ProcessLimitDict[strSplit[0]].ParseSettingString(strSingleSetting);
                }
            }
        }

        /// <summary>
        /// The output order is the dictionary's enumeration order. Reloading matches entries by
        /// name, so the order does not matter.
        /// </summary>
        public string GetLimitSettingString()
        {
            List<string> list = new List<string>();
            foreach (TeamDuplicateLimitInfo info in m_ProcessLimitDict.Values)
            {
                list.Add(info.GetSettingString());
            }
            return string.Join("|", list.ToArray());
        }

        private GameClient User
        {
            get { return m_User as GameClient; }
        }
        /// <summary>
        /// With auto mode off, a tick leaves any team still recorded (teamId not 0) and resets the
        /// state. With auto mode on, it advances the team state machine.
        /// </summary>
        public override void OnTick()
        {
            if (m_bAuto == false)
            {
                if (m_actionStatus != TeamStatus.Nomal)
                {
                    int nTeamId = User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.teamId;
                    if (nTeamId != 0)
                    {
                        User.visitMessage.exitTeam(nTeamId);
                    }
                    m_actionStatus = TeamStatus.Nomal;
                }
            }
            else
            {
                ProcessDuplicateTeam();
            }
        }
        public void SetAutoMode(bool bAuto)
        {
            m_bAuto = bAuto;
            // Both branches schedule a tick soon, so turning auto off also runs the leave-team
            // path in OnTick promptly.
            if (m_bAuto)
            {
                User.LogInfo("自动奉旨讨伐开启");
                Change(50);
            }

            else
            {
                Change(50);
                User.LogInfo("自动奉旨讨伐关闭");
            }
        }
        /// <summary>
        /// Reacts only while in no team. If the first chat message has type "DI", a tick is
        /// scheduled early; all other messages are ignored.
        /// </summary>
        private void OnSCPlayerJsonMessage(string result)
        {
            if (m_actionStatus != TeamStatus.Nomal)
            {
                return;
            }
            SCPlayerJsonMessageVo vo = new SCPlayerJsonMessageVo();
            vo.Parse(result);
            if (vo.Messages.Length == 0)
            {
                return;
            }
            AbstractChatMessageVo chat = vo.Messages.GetValue(0) as AbstractChatMessageVo;
            if (chat != null)
            {
                if (chat.MessageType == "DI")
                {
                    Change(50);
                }
            }
        }
        void OnSCDuplicateHeroChange(string result)
        {
            Change(50);
        }
        void OnSCDuplicatePlayerChange(string result)
        {
            // If our own nickname is no longer among the team members, we are out of the team, so
            // the state returns to Nomal before the next tick.
            if (!User.Player.m_DuplicateTeamInfo.ContainPlayer(User.Player.LoginInfo.nickName))
            {
                m_actionStatus = TeamStatus.Nomal;
            }
            Change(50);
        }
        /// <summary>
        /// The team record is cleared here as well as the state. Otherwise OnTick could try to exit
        /// a team that no longer exists.
        /// </summary>
        void OnSCDissolutionTeam(string result)
        {
            User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.ResetTeamInfo();
            m_actionStatus = TeamStatus.Nomal;
            Change(50);
        }

        /// <summary>
        /// A battle replay marks the end of a run. Team info is cleared and the run count is
        /// queried again. The success line is logged only if the count rose above
        /// m_DuplicateTeamInfo.nDoneTimes. At the configured maximum, auto mode is switched off and
        /// no tick is scheduled.
        /// </summary>
        void OnSCDuplicateBattleReplay(string result)
        {
            if (m_actionStatus == TeamStatus.Nomal)
            {
                return;
            }
            User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.ResetTeamInfo();
            m_actionStatus = TeamStatus.Nomal;//组队结束
            int nOldTimes = User.Player.m_DuplicateTeamInfo.nDoneTimes;
            int nNewTimes = User.visitMessage.teamDuplicateFreeTimes();
            if (nNewTimes > nOldTimes)
            {
                User.LogInfo("成功完成一次奉旨讨伐");
            }
            int nMaxTimes = User.Config.GetTeamInstanceTimes();
            if (nNewTimes >= nMaxTimes)
            {
                m_bAuto = false;
                User.LogInfo("今日奉旨讨伐次数已用光");
                return;
            }
            // Otherwise the next attempt is scheduled after a delay of 500, longer than the 50
            // used by the event handlers.
            Change(500);
        }

        /// <summary>
        /// In Nomal it tries to join or create a team. In Created it calls battleStart once every
        /// member is ready. Joined and Fighting do nothing here, and the push handlers bring the
        /// state back to Nomal.
        /// </summary>
        private void ProcessDuplicateTeam()
        {
            switch (m_actionStatus)
            {
                case TeamStatus.Nomal:
                    TryCreateOrJoinTeam();
                    break;
                case TeamStatus.Created:
                    if (User.Player.m_DuplicateTeamInfo.IsAllPlayerReady())
                    {
                        User.visitMessage.battleStart();
                    }
                    break;
            }
        }

        private void TryCreateOrJoinTeam()
        {
            int nFinishedTimes = User.visitMessage.teamDuplicateFreeTimes();
            int nMaxTimes = User.Config.GetTeamInstanceTimes();
            User.Player.m_DuplicateTeamInfo.refreshTimes = 999;

            // Stops automation before any team request once today's count has reached the
            // configured maximum.
            if (nFinishedTimes >= nMaxTimes)
            {
                m_bAuto = false;
                User.LogInfo("今日奉旨讨伐次数已用光");
                return;
            }
            
            // Full teams (three members) are skipped, and the first team that passes the resource
            // rules is joined and readied.
            TeamListResponseVo vo = User.visitMessage.teamList(7, 1);
            if (vo.teams != null)
            {
                foreach (object obj in vo.teams)
                {
                    DuplicateTeamInfoVo info = obj as DuplicateTeamInfoVo;
                    if (info == null)
                    {
                        continue;
                    }
                    if (info.currMember == 3)
                    {
                        continue;
                    }
                    if (IsRightDupTeam(info))
                    {
                        User.visitMessage.joinTeam(info.teamId);
                        // The result of joinTeam is not checked directly. Membership is confirmed
                        // by finding our nickname in m_DuplicateTeamInfo.
                        if (User.Player.m_DuplicateTeamInfo.ContainPlayer(User.Player.LoginInfo.nickName))
                        {
                            // If no heroes can be placed, the team is left at once and the loop
                            // moves on to the next listed team.
                            bool bAddHero = AddHeroForDuplicate();
                            if (bAddHero == false)
                            {
                                User.LogInfo("奉旨讨伐添加英雄失败，退出该组");
                                User.visitMessage.exitTeam(info.teamId);//退出该组
                            }
                            else
                            {
                                bool bOk = User.visitMessage.battlePrepared();//准备
                                if (bOk)
                                {
                                    m_actionStatus = TeamStatus.Joined;
                                    string strInfo = string.Format("奉旨讨伐成功加入<{0}>的队伍", info.leader);
                                    User.LogInfo(strInfo);
                                    // The loop stops at the first team joined. On a preparation
                                    // failure it also stops but leaves the state Nomal, so the
                                    // create path below still runs.
                                    break;
                                }
                                else
                                {
                                    User.LogInfo("奉旨讨伐准备时出现数据异常");
                                    break;
                                }
                            }
                        }                        
                    }
                }

                // Runs only when no listed team was joined. After the duplicateList request, it
                // scans m_DuplicateTeamInfo.DuplicateList for an uncompleted dungeon that passes
                // the rules.
                if (m_actionStatus == TeamStatus.Nomal)//没有适合的组队讨伐，尝试自己开组
                {
                    User.visitMessage.duplicateList();
                    while(true)
                    {
                        foreach (DuplicateItemVo dupVo in User.Player.m_DuplicateTeamInfo.DuplicateList)
                        {
                            if (dupVo.completed == false && IsRightDupTeam(dupVo))
                            {
                                User.visitMessage.createTeamDuplicate(dupVo.duplicateId);
                                if (User.Player.m_DuplicateTeamInfo.ContainPlayer(User.Player.LoginInfo.nickName))
                                {
                                    bool bAddHero = AddHeroForDuplicate();
                                    if (bAddHero == false)
                                    {
                                        User.LogInfo("奉旨讨伐添加英雄失败，解散队伍");

                                        User.visitMessage.exitTeam(User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.teamId);
                                    }
                                    else
                                    {
                                        bool bOk = User.visitMessage.battlePrepared();//准备
                                        if (bOk)
                                        {
                                            // Created makes later ticks wait until all members are
                                            // ready and then call battleStart. The WORLD invite is
                                            // sent only after a successful preparation.
                                            m_actionStatus = TeamStatus.Created;//等待其他人加入
                                            User.LogInfo("奉旨讨伐成功创建队伍");
                                            User.visitMessage.invite("WORLD");
                                        }
                                        else
                                        {
                                            User.LogInfo("奉旨讨伐准备时出现数据异常2");
                                        }
                                        // This break only leaves the foreach, after heroes were
                                        // placed. If hero placement failed, the foreach goes on to
                                        // the next dungeon instead.
                                        Change(1000);
                                        break;

                                    }
                                }
                            }
                        }
                        if (m_actionStatus == TeamStatus.Created)
                        {
                            break;
                        }
                        else//没有开组，试着刷新
                        {
                            // A refresh is tried only while refreshTimes is 0, and at most once,
                            // since it is incremented first. Otherwise the while loop ends with
                            // the state still Nomal.
                            if (User.Player.m_DuplicateTeamInfo.refreshTimes == 0)
                            {
                                User.Player.m_DuplicateTeamInfo.refreshTimes++;
                                User.visitMessage.refreshDuplicate();
                            }
                            else
                            {
                                break;
                                
                            }
                        }
                    }// while

                    
                }
            }
        }

        /// <summary>
        /// Picks up to four heroes, in HeroList order, whose config passes
        /// HeroFilterFuc.IsRightHero for the dungeon's armyReq. It sends them in one heroInBattle
        /// request. Returns false if we are in no team or no hero qualifies.
        /// </summary>
        private bool AddHeroForDuplicate()
        {
            if(User.Player.m_DuplicateTeamInfo.ContainPlayer(User.Player.LoginInfo.nickName) == false)
                return false;

            int nDupId = User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.duplicateId;
            TeamInstanceDuplicateConfig dupConfig = User.Config.GetDuplicateConfigById(nDupId);
            List<int> AddList = new List<int>();
            // HeroList is locked only for the scan. The request to the server goes out after the
            // lock is released.
            lock (User.Player.DataManager.Heroes)
            {
                foreach (HeroInfo heroVo in User.Player.DataManager.Heroes)
                {
                    HeroConfig heroConfig = User.Config.getHero(heroVo.nm);
                    if (HeroFilterFuc.IsRightHero(dupConfig.armyReq, heroConfig))
                    {
                        AddList.Add(heroVo.idx);
                        if (AddList.Count == 4)
                        {
                            break;
                        }
                    }
                }
            }
            
            if (AddList.Count > 0)
            {
                HeroInBattleRequestVo req = new HeroInBattleRequestVo();
                req.heroIdx = AddList.ToArray();
                req.teamId = User.Player.m_DuplicateTeamInfo.DuplicateTeamInfo.teamId;
                return User.visitMessage.heroInBattle(req);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The three overloads take the dungeon id and the double-reward flag from different
        /// message shapes and share IsRightResource.
        /// </summary>
        private bool IsRightDupTeam(DuplicateTeamInfoVo dupVo)
        {
            TeamInstanceDuplicateConfig dupConfig = User.Config.GetDuplicateConfigById(dupVo.duplicateId);
            return IsRightResource(dupConfig,dupVo.twice);
        }
        private bool IsRightDupTeam(DuplicateItemVo dupItemVo)
        {
            TeamInstanceDuplicateConfig dupConfig = User.Config.GetDuplicateConfigById(dupItemVo.duplicateId);
            return IsRightResource(dupConfig, dupItemVo.doubleReward);
        }
        private bool IsRightDupTeam(AbstractChatMessageVo absMsgVo)
        {
            TeamInstanceDuplicateConfig dupConfig = User.Config.GetDuplicateConfigById(absMsgVo.DialogId);
            return IsRightResource(dupConfig, absMsgVo.IsDouble);
        }
        /// <summary>
        /// True if any enabled rule matches. The rule must accept the run's double flag (the run is
        /// double, or NeedDouble is 0), reward2 must contain the resource name, and lvReq must lie
        /// within MinLevel..MaxLevel inclusive. E.g. a non-double run fails a rule with NeedDouble
        /// 1 but can pass one with NeedDouble 0. With no enabled rule the result is false.
        /// </summary>
        private bool IsRightResource(TeamInstanceDuplicateConfig dupConfig, bool isDouble)
        {
            bool bRight = false;
            foreach (TeamDuplicateLimitInfo info in m_ProcessLimitDict.Values)
            {
                if (info.CheckOn == false)
                {
                    continue;
                }
                if (isDouble || info.NeedDouble == 0)
                {
                    if (dupConfig.reward2.Contains(info.ResourceType))
                    {
                        if (dupConfig.lvReq >= info.MinLevel && dupConfig.lvReq <= info.MaxLevel)
                        {
                            bRight = true;
                            break;
                        }
                    }
                }
            }
            return bRight;
        }
    }
}
