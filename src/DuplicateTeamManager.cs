/*
 * Runs automatic team campaign battles as a timed task, with a small state machine kept in
 * m_actionStatus. When auto mode is off, Tick leaves any team this manager joined. When it is on,
 * Tick calls ProcessStatus: from Nomal it joins a listed team or creates one whose rewards pass
 * the resource filters, and from Created it starts the battle once every member is ready. Server
 * message handlers, registered in the constructor, return the status to Nomal when the team is
 * dissolved, when membership is lost or after a battle replay, and they call Change. The filter
 * dictionary is filled by InitLimitDict and round-trips through a setting string separated by '|'.
 */
using System;
using System.Collections.Generic;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    class DuplicateTeamManager : TimerTask
    {
        /// <summary>
        /// Nomal is the idle state; Joined and Created are set only by TryCreateOrJoinTeam.
        /// </summary>
        private TeamStatus m_actionStatus;

        // 自动奉旨讨伐
        private bool m_bAutoMode = false;

        // 资源过滤限制列表
        public Dictionary<string, TeamDuplicateLimitInfo> m_ProcessLimitDict = new Dictionary<string, TeamDuplicateLimitInfo >();

        public DuplicateTeamManager(GameAssistant User)
            : base(User)
        {
            // Each handler is keyed by a server message name and receives the raw message text.
            User.AddActionHandler("SCPlayerJsonMessage", OnSCPlayerJsonMessage);
            User.AddActionHandler("SCDuplicateHeroChange", OnSCDuplicateHeroChange);
            User.AddActionHandler("SCDuplicatePlayerChange", OnSCDuplicatePlayerChange);
            User.AddActionHandler("SCDuplicateBattleReplay", OnSCDuplicateBattleReplay);
            User.AddActionHandler("SCDissolutionTeam", OnSCDissolutionTeam);
        }

        public void InitLimitDict(int nMaxLevel)
        {
            // Builds five filters, each with the arguments true, 1, 0 and nMaxLevel; a second call
            // throws on the repeated keys.
            m_ProcessLimitDict.Add("虎符", new TeamDuplicateLimitInfo("虎符", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("烈酒", new TeamDuplicateLimitInfo("烈酒", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("拜帖", new TeamDuplicateLimitInfo("拜帖", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("银两", new TeamDuplicateLimitInfo("银两", true, 1, 0, nMaxLevel));
            m_ProcessLimitDict.Add("粮草", new TeamDuplicateLimitInfo("粮草", true, 1, 0, nMaxLevel));
        }

        public void ResetMaxLevel(int nMaxLevel)
        {
            // InitLimitDict must have run first, or a missing key throws KeyNotFoundException.
            m_ProcessLimitDict["虎符"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["烈酒"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["拜帖"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["银两"].MaxLevel = nMaxLevel;
            m_ProcessLimitDict["粮草"].MaxLevel = nMaxLevel;
        }

        /// <summary>
        /// Entries are split on '|' and their fields on '#', with the resource name first. Each
        /// whole entry is passed to that filter's ParseSettingString, and entries with unknown
        /// names are skipped.
        /// </summary>
        public void LoadLimitDictFromSetting(string strSetting)
        {
            // split with |
            string[] arrSettings = strSetting.Split('|');

            // split with #
            foreach (string strChildSetting in arrSettings)
            {
                string[] arrChildSetting = strChildSetting.Split('#');
                if (m_ProcessLimitDict.ContainsKey(arrChildSetting[0]))
                {
                    m_ProcessLimitDict[arrChildSetting[0]].ParseSettingString(strChildSetting);
                }

            }
        }

        /// <summary>
        /// The inverse of LoadLimitDictFromSetting: joins each filter's own setting string with
        /// '|', in dictionary order.
        /// </summary>
        public string BuildSettingString()
        {
            List<string> strArry = new List<string>();
            
            foreach (TeamDuplicateLimitInfo info in m_ProcessLimitDict.Values)
            {
                strArry.Add(info.GetSettingString());
            }
            return string.Join("|", strArry.ToArray());
        }

        private GameAssistant User
        {
            get
            {
                // m_User is held by the base class; the cast yields null when it is not a
                // GameAssistant.
                return m_User as GameAssistant;
            }
        }

        public override void Tick()
        {
            if (!m_bAutoMode)
            {
                // With auto mode off, a non-idle status means a team is still held. The team is
                // left once, and only when its id is nonzero, and then the status goes idle.
                if (m_actionStatus != TeamStatus.Nomal)
                {
                    int nTeamId = User.Player.iop16245507.DuplicateTeamInfo.teamId;
                    if (nTeamId != 0)
                    {
                        User.miscApi.exitTeam(nTeamId);
                    }
                    m_actionStatus = TeamStatus.Nomal;
                }
            }
            else
            {
                // 根据当前状态做处理
                ProcessStatus();
            }
            
        }

        public void SetAutoMode(bool bAuto)
        {
            m_bAutoMode = bAuto;
            if (m_bAutoMode)
            {
                User.iou16277955("自动奉旨讨伐开启");
                Change(50);
            }
            else
            {
                Change(50);
                User.iou16277955("自动奉旨讨伐关闭");
            }
        }

        // 收到奉旨讨伐聊天消息, 立即处理
        private void OnSCPlayerJsonMessage(string result)
        {
            // Reacts only while idle; once in a team, chat announcements are ignored.
            if (m_actionStatus != TeamStatus.Nomal)
            {
                return;
            }

            SCPlayerJsonMessageVo msgVo = new SCPlayerJsonMessageVo();
            msgVo.Parse(result);

            // An empty message array has no element 0, so the method returns here.
            if (msgVo.ms.Length == 0)
                return;

            // 奉旨讨伐消息 (DI)
            AbstractChatMessageVo absMsgVo = msgVo.ms.GetValue(0) as AbstractChatMessageVo;
            // Only the first chat entry is checked. A ty of DI is enough to call Change; that
            // entry's rewards are not filtered here.
            if (absMsgVo != null && absMsgVo.ty == "DI")
            {
                Change(50);
            }
        }

        // 奉旨讨伐: 英雄变化, 重新调度
        private void OnSCDuplicateHeroChange(string result)
        {
            Change(50);
        }

        // 奉旨讨伐: 玩家退出队伍
        private void OnSCDuplicatePlayerChange(string result)
        {
            // When the player's own nickname is no longer in the team, the status goes idle so the
            // next run can search again.
            if(!User.Player.iop16245507.ContainPlayer(User.Player.ert16245616.nickName))
            {
                m_actionStatus = TeamStatus.Nomal;
            }
            Change(50);
        }

        private void OnSCDissolutionTeam(string result)
        {
            // Calls ResetTeamInfo on the cached team before going idle.
            User.Player.iop16245507.DuplicateTeamInfo.ResetTeamInfo();
            m_actionStatus = TeamStatus.Nomal;
            Change(50);
        }

        private void OnSCDuplicateBattleReplay(string result)
        {
            // A replay that arrives while idle is ignored, because no team set up here is active.
            if (m_actionStatus == TeamStatus.Nomal)
                return;

            User.Player.iop16245507.DuplicateTeamInfo.ResetTeamInfo();
            m_actionStatus = TeamStatus.Nomal;
            int nDoneTimes = User.Player.iop16245507.nDoneTimes;
            int nFreeTimes = User.miscApi.teamDuplicateFreeTimes();
            // Success is reported only when the free-times count returned now is above the
            // nDoneTimes value read just before it.
            if (nFreeTimes > nDoneTimes)
            {
                User.iou16277955("成功完成一次奉旨讨伐");
            }

            int nMaxTimes = User.Config.ewq16276660();
            // Reaching the maximum from ewq16276660 turns auto mode off directly rather than
            // through SetAutoMode, so no Change call follows.
            if (nFreeTimes >= nMaxTimes)
            {
                m_bAutoMode = false;
                User.iou16277955("今日奉旨讨伐次数已用光");
            }
            else
            {
                Change(500);
            }
        }

        // 作为 create 或 join 每一秒调用
        private void ProcessStatus()
        {
            // Joined has no case, so after joining the status only changes through the message
            // handlers.
            switch (m_actionStatus)
            {
                case TeamStatus.Nomal:
                    TryCreateOrJoinTeam();
                    break;
                case TeamStatus.Created:            // 创建时每一秒判断一下是否人已满并开战
                    // Only the creator starts the battle, and this check repeats on every run
                    // until all players are ready.
                    if (User.Player.iop16245507.IsAllPlayerReady())
                    {
                        User.miscApi.battleStart();
                    }
                    break;
            }
        }

        // 尝试创建 或 加入 队伍
        private void TryCreateOrJoinTeam()
        {
            int nFreeTimes = User.miscApi.teamDuplicateFreeTimes();
            int nMaxTimes = User.Config.ewq16276660();
            // refreshTimes is set to 999 on every attempt; the loop below only refreshes while it
            // is 0.
            User.Player.iop16245507.refreshTimes = 999;
            // This is the same daily limit check as after a battle, and it also turns auto mode
            // off.
            if (nFreeTimes >= nMaxTimes)
            {
                m_bAutoMode = false;
                User.iou16277955("今日奉旨讨伐次数已用光");
                return;
            }

            TeamListResponseVo teamsVo = User.miscApi.teamList(7, 1);

            // 先遍历所有队伍, 看有没有刚满足条件的
            if (teamsVo.teams != null)
            {
                foreach (object itObj in teamsVo.teams)
                {
                    DuplicateTeamInfoVo dupVo = itObj as DuplicateTeamInfoVo;
                    // Skips entries that are not duplicate teams, teams that already have 3
                    // members, and teams whose rewards fail the filters.
                    if (dupVo == null || dupVo.currMember == 3 || !IsRightDupTeam(dupVo))
                        continue;

                    // 先尝试加入
                    User.miscApi.joinTeam(dupVo.teamId);
                    // Membership is confirmed by finding the player's nickname in the team data,
                    // not by a return value.
                    if (User.Player.iop16245507.ContainPlayer(User.Player.ert16245616.nickName))
                    {
                        // If adding heroes fails, this team is left and the next one is tried. If
                        // preparing fails, the scan stops with the status still Nomal, which leads
                        // into the create path below.
                        if (!AddHeroesToBattle())
                        {
                            User.iou16277955("奉旨讨伐添加英雄失败，退出该组");
                            User.miscApi.exitTeam(dupVo.teamId);
                        }
                        else if (User.miscApi.battlePrepared())
                        {
                            m_actionStatus = TeamStatus.Joined;
                            string strInfo = string.Format("奉旨讨伐成功加入<{0}>的队伍", dupVo.leader);
                            User.iou16277955(strInfo);
                            break;
                        }
                        else
                        {
                            User.iou16277955("奉旨讨伐准备时出现数据异常");
                            break;
                        }
                    }
                }
                // Creating a team is only tried when no join succeeded.
                if (m_actionStatus == TeamStatus.Nomal)
                {
                    User.miscApi.duplicateList();
                    // Each pass scans the duplicate list. The inner break only leaves the foreach,
                    // and the checks after it decide whether the while loop ends.
                    while (true)
                    {
                        foreach (DuplicateItemVo itVo in User.Player.iop16245507.DuplicateList)
                        {
                            // Completed duplicates are skipped, and a team is created for the
                            // first incomplete duplicate that passes the filters.
                            if (!itVo.completed && IsRightDupTeam(itVo))
                            {
                                // 尝试创建
                                User.miscApi.createTeamDuplicate(itVo.duplicateId);
                                if (User.Player.iop16245507.ContainPlayer(User.Player.ert16245616.nickName))
                                {
                                    if (!AddHeroesToBattle())
                                    {
                                        User.iou16277955("奉旨讨伐添加英雄失败，解散队伍");
                                        User.miscApi.exitTeam(User.Player.iop16245507.DuplicateTeamInfo.teamId);
                                    }
                                    else
                                    {
                                        if (User.miscApi.battlePrepared())
                                        {
                                            m_actionStatus = TeamStatus.Created;
                                            User.iou16277955("奉旨讨伐成功创建队伍");
                                            // Sends the invite on WORLD only after a successful
                                            // prepare; ProcessStatus then starts the battle once
                                            // the team is ready.
                                            User.miscApi.invite("WORLD");
                                        }
                                        else
                                        {
                                            User.iou16277955("奉旨讨伐准备时出现数据异常2");
                                        }
                                        // Reached on both prepare outcomes; after a failed prepare
                                        // the status stays Nomal.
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
                        else
                        {
                            // When refreshTimes is nonzero the loop ends after one pass. At 0 it
                            // is incremented, the list is refreshed and one more pass runs, so
                            // there is at most one refresh.
                            if (User.Player.iop16245507.refreshTimes != 0)
                                break;
                            User.Player.iop16245507.refreshTimes++;
                            User.miscApi.refreshDuplicate();
                        }
                    }
                }
            }
        }

        // 为队伍添加上阵英雄, 返回是否成功
        private bool AddHeroesToBattle()
        {
            // Returns false before any hero is chosen when the player is not in a team.
            if (!User.Player.iop16245507.ContainPlayer(User.Player.ert16245616.nickName))
            {
                return false;
            }

            int nDupId = User.Player.iop16245507.DuplicateTeamInfo.duplicateId;

            // 根据兵种找英雄
            DuplicateConfig dupConfig = User.Config.weq16251575(nDupId);
            List<int> idList = new List<int>();

            // 锁死防止select时外面读边写
            lock (User.Player.das16256068.tyu16245819)
            {
                // Heroes are taken in list order, so the first four whose config passes
                // IsRightHero for the duplicate's armyReq are sent; e.g. six matches send only the
                // first four.
                foreach (HeroVo hVo in User.Player.das16256068.tyu16245819)
                {
                    HeroConfig2 heroVo = User.Config.getHero(hVo.nm);

                    if (HeroFilterFuc.IsRightHero(dupConfig.armyReq, heroVo))
                    {
                        idList.Add(hVo.idx);
                        if (idList.Count == 4)
                        {
                            break;
                        }
                    }
                }
            }

            // When no hero matches, no request is sent and the result is false, which makes the
            // caller leave the team.
            if (idList.Count > 0)
            {
                HeroInBattleRequestVo heroReq = new HeroInBattleRequestVo();
                heroReq.heroIdx = idList.ToArray();
                heroReq.teamId = User.Player.iop16245507.DuplicateTeamInfo.teamId;
                return User.miscApi.heroInBattle(heroReq);
            }
            return false;
        }

        private bool IsRightDupTeam(DuplicateTeamInfoVo dupVo)
        {
            // The three overloads read the duplicate id and the double flag from different message
            // types and share IsRightResource.
            DuplicateConfig dupConfig = User.Config.weq16251575(dupVo.duplicateId);
            return IsRightResource(dupConfig, dupVo.twice);
        }

        private bool IsRightDupTeam(DuplicateItemVo dupItemVo)
        {
            DuplicateConfig dupConfig = User.Config.weq16251575(dupItemVo.duplicateId);
            return IsRightResource(dupConfig, dupItemVo.doubleReward);
        }

        private bool IsRightDupTeam(AbstractChatMessageVo absMsgVo)
        {
            DuplicateConfig dupConfig = User.Config.weq16251575(absMsgVo.did);
            return IsRightResource(dupConfig, absMsgVo.dbl);
        }

        /// <summary>
        /// True when any enabled filter accepts. The duplicate must be double or the filter's
        /// NeedDouble must be 0, reward2 must contain the resource name, and lvReq must lie between
        /// MinLevel and MaxLevel inclusive. E.g. a 银两 filter with NeedDouble 1 and levels 0 to 60
        /// accepts a double duplicate with lvReq 40 whose reward2 contains 银两, but rejects the same
        /// duplicate when it is not double.
        /// </summary>
        private bool IsRightResource(DuplicateConfig dupConfig, bool isDouble)
        {
            bool bHasRightRS = false;
            foreach (TeamDuplicateLimitInfo info in m_ProcessLimitDict.Values)
            {
                if (info.CheckOn)
                {
                    if (isDouble || info.NeedDouble == 0)
                    {
                        if (dupConfig.reward2.Contains(info.ResourceType) &&
                            dupConfig.lvReq >= info.MinLevel && dupConfig.lvReq <= info.MaxLevel)
                        {
                            bHasRightRS = true;
                            break;
                        }
                    }
                }
            }
            return bHasRightRS;
        }
    }
}
