/*
 * Puts heroes into decree office positions from saved settings. DoApplySetting compares each
 * configured position with the current assignment, retires whoever is there and appoints the
 * wanted hero, first freeing that hero from another post. decreeInfo is requested before and after
 * each pass. Around a harvest, UpdateHavestDecreeSetting copies the live setting into
 * BackupDecreeSetting and applies the named preset, and RestoreDecreeSetting later reapplies the
 * copy. m_nAction marks which manual command is running so the other one is skipped meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;
using System.Web;

namespace KingAssist
{
    /// <summary>
    /// 军府政令策略类
    /// </summary>
    class CActionDecree : ScheduledAction
    {
        // 策略动作状态
        //  0 - 什么都不做
        //  1 - 活动军府政令配置
        //  2 - 撤退全部英雄
        int m_nAction = 0;

        // 编辑中的军府政令配置
        public DecreeSettingInfo EditingDecreeSetting = new DecreeSettingInfo();

        // 收获前替换军府设置名称
        public string HarvestSettingName = "";
        /// <summary>
        /// Copy of the live setting taken before a harvest preset is applied. RestoreDecreeSetting
        /// reapplies it only when HarvestSettingName is set and the copy holds at least one office.
        /// </summary>
        public DecreeSettingInfo BackupDecreeSetting = new DecreeSettingInfo();

        public CActionDecree(GameClient User)
            : base(User)
        {
        }

        private GameClient User
        {
            get
            {
                return m_User as GameClient;
            }
        }

        // 策略动作，子类重载
        public override void OnTick()
        {
        }

        // 执行策略动作
        public void ApplyDecreeSetting(Object obj)
        {
            // Runs only when no command is marked (m_nAction is 0), marks 1 for the duration and
            // clears it afterwards.
            if (m_nAction == 0)
            {
                m_nAction = 1;
                try
                {
                    DoApplySetting(this.EditingDecreeSetting);
                }
                finally
                {
                    m_nAction = 0;
                }
            }
        }

        // 执行策略动作
        public void RetireAllDecree(Object obj)
        {
            // Same guard as ApplyDecreeSetting, marking 2 while every position is retired.
            if (m_nAction == 0)
            {
                m_nAction = 2;
                try
                {
                    DoRetireAll();
                }
                finally
                {
                    m_nAction = 0;
                }
            }
        }

        private void DoApplySetting(DecreeSettingInfo decrSetting)
        {
            // The first decreeInfo request comes before m_curDecreeInfo is read for current
            // occupants.
            User.manorMessage.decreeInfo();

            // 遍历每个政令武将的目标位置配置
            foreach (DecreeHeroItemInfo decrItem in decrSetting.DecreeInfoDict.Values)
            {
                FiefCommandingOfficeConfig decrConfig = User.Config.getFiefCommandingOfficeConfig(decrItem.decId);
                foreach (DecreeHeroVo decrHero in decrItem.herosDict.Values)
                {
                    // 获取目标位置的当前武将
                    int nCurHeroIdx = User.Player.m_DecreeInfo.m_curDecreeInfo.GetHeroIdxByPos(decrItem.decId, decrHero.pos);

                    // 替换政令武将
                    if (nCurHeroIdx != decrHero.heroIdx)
                    {
                        // 先撤退当前武将
                        if (nCurHeroIdx != 0 && decrHero.heroIdx != 0)
                        {
                            User.manorMessage.retire(decrItem.decId, decrHero.pos);
                        }
                        else if (decrHero.heroIdx == 0)
                        {
                            User.manorMessage.retire(decrItem.decId, decrHero.pos);
                            continue;
                        }

                        // 配置的武将是否已有职务
                        List<DecreeHeroSettingItem> selHeroItem = User.Player.m_DecreeInfo.m_curDecreeInfo.GetSelectedHeroItems(decrHero.heroIdx, decrConfig.commandType, User);
                        // If the wanted hero already holds a post for this office's commandType,
                        // that first post is retired and the hero is appointed here. If it holds
                        // none, it is appointed directly. Example: hero 7 is wanted at decree 3
                        // position 2, hero 5 holds it, and hero 7 sits at decree 4 position 1. The
                        // pass retires 3/2, retires 4/1, then appoints 7 to 3/2.
                        if (selHeroItem.Count > 0)
                        {
                            // 撤退该居位的武将
                            if (decrItem.decId != selHeroItem[0].decId || decrHero.pos != selHeroItem[0].pos)
                            {
                                User.manorMessage.retire(selHeroItem[0].decId, selHeroItem[0].pos);

                                // 任职该武将
                                User.manorMessage.appointHero(decrHero.heroIdx, decrItem.decId, decrHero.pos);
                            }
                        }
                        else
                        {
                            // 任职该武将
                            User.manorMessage.appointHero(decrHero.heroIdx, decrItem.decId, decrHero.pos);
                        }
                    }
                }
            }

            User.manorMessage.decreeInfo();
        }

        /// <summary>
        /// Returns one line per hero placed in more than one position of the same commandType in
        /// EditingDecreeSetting, naming each office and position. It returns an empty string when
        /// there are no such heroes.
        /// </summary>
        public string CheckDupliatedHeros()
        {
            StringBuilder sInfo = new StringBuilder();
            List<int> heroIds = new List<int>();

            // 遍历每个政令武将的目标位置配置
            foreach (DecreeHeroItemInfo decrItem in this.EditingDecreeSetting.DecreeInfoDict.Values)
            {
                FiefCommandingOfficeConfig decrConfig = User.Config.getFiefCommandingOfficeConfig(decrItem.decId);
                foreach (DecreeHeroVo decrHero in decrItem.herosDict.Values)
                {
                    // Empty positions are ignored, and heroIds ensures each duplicated hero is
                    // reported only once.
                    if (decrHero.heroIdx == 0) continue;
                    if (heroIds.Contains(decrHero.heroIdx)) continue;

                    // 配置的武将是否已有职务
                    List<DecreeHeroSettingItem> selHeroItem = this.EditingDecreeSetting.GetSelectedHeroItems(decrHero.heroIdx, decrConfig.commandType, User);
                    if (selHeroItem.Count > 1)
                    {
                        heroIds.Add(decrHero.heroIdx);
                        HeroInfo vo = User.Player.DataManager.FindById(decrHero.heroIdx);

                        if (sInfo.Length > 0)
                            sInfo.Append("\r\n");

                        sInfo.AppendFormat("英雄<{0}>出现重复：", vo.nm);
                        foreach (DecreeHeroSettingItem item in selHeroItem)
                        {
                            FiefCommandingOfficeConfig config = User.Config.getFiefCommandingOfficeConfig(item.decId);
                            sInfo.AppendFormat("{0}位置{1};  ", config.commandName, item.pos);
                        }
                    }
                }
            }

            return sInfo.ToString();
        }

        /// <summary>
        /// Builds one line per office that has at least one assigned hero, as office name, a colon
        /// and comma-separated hero names. Offices with only empty positions are left out.
        /// </summary>
        public string GetCurrentSettingInfo(DecreeSettingInfo decrSetting)
        {
            StringBuilder sInfo = new StringBuilder();

            // 遍历每个政令武将的目标位置配置
            foreach (DecreeHeroItemInfo decrItem in decrSetting.DecreeInfoDict.Values)
            {
                FiefCommandingOfficeConfig decrConfig = User.Config.getFiefCommandingOfficeConfig(decrItem.decId);
                List<string> heroNames = new List<string>();
                foreach (DecreeHeroVo decrHero in decrItem.herosDict.Values)
                {
                    if (decrHero.heroIdx > 0)
                    {
                        HeroInfo vo = User.Player.DataManager.FindById(decrHero.heroIdx);
                        heroNames.Add(vo.nm);
                    }
                }

                if (heroNames.Count > 0)
                {
                    sInfo.AppendLine(string.Format("{0}: {1}", decrConfig.commandName, string.Join(", ", heroNames.ToArray())));
                }
            }

            return sInfo.ToString();
        }

        /// <summary>
        /// Retires every occupied position in the current setting, between two decreeInfo requests.
        /// </summary>
        private void DoRetireAll()
        {
            User.manorMessage.decreeInfo();

            // 遍历每个政令武将的目标位置配置
            foreach (DecreeHeroItemInfo decrItem in User.Player.m_DecreeInfo.m_curDecreeInfo.DecreeInfoDict.Values)
            {
                foreach (DecreeHeroVo decrHero in decrItem.herosDict.Values)
                {
                    if (decrHero.heroIdx != 0)
                    {
                        // 撤退武将
                        User.manorMessage.retire(decrItem.decId, decrHero.pos);
                    }
                }
            }

            User.manorMessage.decreeInfo();
        }

        public void UpdateHavestDecreeSetting()
        {
            try
            {
                // Acts only when HarvestSettingName names a stored preset with at least one
                // office.
                if (!string.IsNullOrEmpty(HarvestSettingName)
                    && User.Player.m_DecreeInfo.m_allDecreeSettingDict.ContainsKey(HarvestSettingName)
                    && User.Player.m_DecreeInfo.m_allDecreeSettingDict[HarvestSettingName].DecreeInfoDict.Count > 0)
                {
                    // decreeInfo is requested before the current setting is copied into the backup
                    // with qwe4589299.
                    User.manorMessage.decreeInfo();

                    // 备份当前政令配置
                    DecreeSettingInfo curSetting = User.Player.m_DecreeInfo.m_curDecreeInfo;
                    this.BackupDecreeSetting.BuildDecreeInfoDictFrom(curSetting, false);

                    // 应用收获前配置
                    User.LogInfo(string.Format("收获前替换军府设置：{0}", HarvestSettingName));
                    DoApplySetting(User.Player.m_DecreeInfo.m_allDecreeSettingDict[HarvestSettingName]);
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("UpdateHavestDecreeSetting: " + ex.Message);
            }
        }

        public void RestoreDecreeSetting()
        {
            try
            {
                // The backup is not cleared after use, so calling this again reapplies it.
                if (!string.IsNullOrEmpty(HarvestSettingName) && this.BackupDecreeSetting.DecreeInfoDict.Count > 0)
                {
                    // 收获后恢复原配置
                    User.LogInfo("收获后恢复军府设置");
                    DoApplySetting(this.BackupDecreeSetting);
                }
            }
            catch (Exception ex)
            {
                User.LogInfo("RestoreDecreeSetting: " + ex.Message);
            }
        }
    }
}
