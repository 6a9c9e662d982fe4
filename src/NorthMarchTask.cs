/*
 * Joins the north march (北伐匈奴, the war at city 129) by itself. While auto-join is on, every
 * situation change of city 129 (RetryJoinNorthMarch) schedules a tick; when the city is at war the
 * tick enters the march, sends one troop for each active slot of Settings (chosen formations
 * first, then five free heroes) through ReserveMessage until the player has that many troops at
 * city 129, and leaves again, the same way NationWarAction fills a city war.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 自动加入北伐匈奴
    /// </summary>
    class NorthMarchTask : ScheduledAction
    {
        // 是否自动加入北伐
        bool m_bAutoJoin = false;

        // 四支队伍的设置，第一队默认自动匹配
        public NorthMarchSlot[] Settings = new NorthMarchSlot[] {
            new NorthMarchSlot(1), new NorthMarchSlot(0), new NorthMarchSlot(0), new NorthMarchSlot(0)
        };

        public NorthMarchTask(GameClient User)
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

        public void SetAutoJoin(bool bAuto)
        {
            m_bAutoJoin = bAuto;
            if (m_bAutoJoin)
            {
                User.LogInfo("开启自动加入北伐匈奴");
                Change(500);
            }
            else
            {
                Change(-1);
                User.LogInfo("关闭自动加入北伐匈奴");
            }
        }

        // 北伐战况有变化，再试一次
        public void RetryJoinNorthMarch()
        {
            if (m_bAutoJoin)
            {
                Change(500);
            }
        }

        public override void OnTick()
        {
            if (!m_bAutoJoin) return;

            try
            {
                CityInfo ctInfo = User.Player.Map.GetCityInfoByID(CityInfo.CITY_ID_XIONGNU);
                // 北伐没有战事时等待下一次战况
                if (ctInfo == null || ctInfo.citySituationVo == null || ctInfo.citySituationVo.st == "IDLE")
                    return;

                int nActive = GetActiveSlotCount();
                if (GetNorthTroopCount() >= nActive)
                    return;

                BattleStatsVo defInfoVo = User.worldMessage.CitySituationDetail(ctInfo.id);
                NationalWarEnterResponseVo enterVo = User.reserveMessage.enterWar();

                List<NorthMarchSlot> options = new List<NorthMarchSlot>();
                options.AddRange(Settings);
                options.Sort(new NorthMarchSlotComparer());

                // 派军补满队伍
                foreach (NorthMarchSlot option in options)
                {
                    if (option.JoinOption == 0)
                        continue;

                    DeployTroop(option.JoinOption == 1 ? null : option.FightZhenxing, ctInfo, defInfoVo.rightDefenseLevel - 10, enterVo.disp);

                    Thread.Sleep(1500);
                    if (GetNorthTroopCount() >= nActive || !m_bAutoJoin) break;
                }

                // 离开北伐
                User.reserveMessage.leaveWar();
            }
            catch (Exception ex)
            {
                User.LogInfo("NorthMarchTask.Work: " + ex.Message);
            }
        }

        private int GetActiveSlotCount()
        {
            int count = 0;
            foreach (NorthMarchSlot option in Settings)
            {
                if (option.JoinOption != 0)
                    count++;
            }
            return count;
        }

        // 已在北伐中的队伍数量
        private int GetNorthTroopCount()
        {
            int count = 0;
            foreach (MyTroopsInfoVo troop in User.Player.m_NationWarInfo.GetHasTroopCity())
            {
                if (troop.city == CityInfo.CITY_ID_XIONGNU)
                    count++;
            }
            return count;
        }

        // 派一支队伍加入北伐，zhenInfo为null时选5个可上阵的英雄
        private bool DeployTroop(Formation zhenInfo, CityInfo ctInfo, int nDefLv, DisplayNationalWarVo dispVo)
        {
            bool bRet = false;

            try
            {
                // 英雄的死亡和已经上阵列表
                InMissionHerosResponseVo Usedvo = User.reserveMessage.inMissionHeros();

                HeroTeamVo Zhendetail = null;
                if (zhenInfo == null)
                {
                    lock (User.Player.DataManager.Heroes)
                    {
                        List<int> idxs = new List<int>();
                        foreach (HeroInfo vo in User.Player.DataManager.Heroes)
                        {
                            if (vo.lv >= nDefLv
                                && !Usedvo.IsInDeadList(vo.idx) && !Usedvo.IsInAliveList(vo.idx)
                                && (dispVo == null || !dispVo.IsHeroInTroopList(vo.nm)))
                            {
                                idxs.Add(vo.idx);
                                if (idxs.Count == HeroTeamVo.MaxHeroCount)
                                    break;
                            }
                        }

                        if (idxs.Count < HeroTeamVo.MaxHeroCount)
                        {
                            User.LogInfo("北伐没有可以上阵的英雄了");
                            return bRet;
                        }
                        Zhendetail = User.BuildTroopFromHeroes(idxs);
                    }
                }
                else
                {
                    // 自定义阵型要有5个可以上阵的英雄
                    List<int> heroIdList = new List<int>();
                    foreach (HeroSlotVo hero in zhenInfo.PosVoList)
                    {
                        HeroInfo heroVo = User.Player.DataManager.FindById(hero.index);
                        if (heroVo != null && !heroIdList.Contains(heroVo.idx)
                            && heroVo.lv >= nDefLv && !Usedvo.IsInDeadList(heroVo.idx) && !Usedvo.IsInAliveList(heroVo.idx)
                            && (dispVo == null || !dispVo.IsHeroInTroopList(heroVo.nm)))
                        {
                            heroIdList.Add(heroVo.idx);
                        }
                    }

                    if (heroIdList.Count < 5)
                    {
                        User.LogInfo("有英雄阵亡或已经上阵，该阵型不添加");
                        return bRet;
                    }
                    Zhendetail = zhenInfo.GetSaveRequest();
                }

                EvalFormationRequestVo request = new EvalFormationRequestVo();
                request.cpType = CampaignTypeEnum.北伐匈奴;
                request.heros = Zhendetail.heros;
                FoodPowerInfoVo detail = User.campaignMessage.evalFormation(request);
                if (detail.food > User.Player.Resource.FOOD)
                {
                    User.m_Logger.LogImportant("北伐粮草不足");
                    return false;
                }

                System.Threading.Thread.Sleep(1000);

                NewSendTroopRequestVo requestVo = new NewSendTroopRequestVo();
                requestVo.type = ctInfo.getWarType();
                requestVo.cityId = ctInfo.id;
                requestVo.save = Zhendetail;
                SendTroopsResponseVo responseVo = User.reserveMessage.sendTroops(requestVo);
                if (responseVo.troops != null)
                {
                    User.m_Logger.LogTips(string.Format("成功派遣一支队伍加入北伐匈奴，英雄列表：{0}", responseVo.troops.GetArrangedHeroText()));
                    bRet = true;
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
