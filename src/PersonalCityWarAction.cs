/*
 * Runs personal city war during nation-war hours. Each OnTick checks food and the kill cap, tries
 * to defend the enabled Defend targets first, and attacks Attack targets only when defending
 * leaves active slots unfilled. Both passes walk candidate cities, pull troops back from other
 * cities, enter the city's war, send one troop per active slot through SendTroopFromZhenxing and
 * leave again. Cities that got troops go into _currentCityList; the war-result and city-situation
 * handlers remove them as messages arrive and ask for the next tick a second later.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
	class PersonalCityWarAction : ScheduledAction
	{
		/// <summary>
		/// 是否开启自动国战
		/// </summary>
		private bool m_bStopNationWarAuto;

		/// <summary>
		/// 留粮草量下限
		/// </summary>
		public int FoodLimit = 0;

		/// <summary>
		/// 队伍设置
		/// </summary>
		public NorthMarchSlot[] Slots = { new NorthMarchSlot(1), new NorthMarchSlot(0), new NorthMarchSlot(0), new NorthMarchSlot(0) };
		
		/// <summary>
		/// Candidates for both passes are collected in the order of this list.
		/// </summary>
		public List<TroopTarget> Targets = new List<TroopTarget>();

		/// <summary>
		/// 个人杀敌
		/// </summary>
		public int MaxZhanji = 999;

		/// <summary>
		/// Name of the last city troops were sent to; the attack rotation starts just after it.
		/// </summary>
		private String m_ActiveCity = "";

		/// <summary>
		/// 正在等待结果的城池
		/// </summary>
		private List<int> _currentCityList = new List<int>();

		/// <summary>
		/// 构造函数
		/// </summary>
		public PersonalCityWarAction(GameClient User) : base(User)
		{
			User.RegisterHandler("SCNationalWarResult", SCNationalWarResult);
			User.RegisterHandler("SCCitySituation", OnSCCitySituation);
		}

		void OnSCCitySituation(String result)
		{
			try
			{
				SCCitySituationVo msgVo = new SCCitySituationVo();
				msgVo.Parse(result);

				CityInfo cityInfo = User.Player.Map.GetCityInfoByID(msgVo.st.id);
				if (cityInfo != null)
				{
					// Only cities this action is waiting on are removed and logged; messages about
					// other cities reach only the check below.
					if (_currentCityList.Contains(cityInfo.id))
					{
						_currentCityList.Remove(cityInfo.id);
						Change(1000);
						string strMsg = string.Format("<{0}>城战结束", cityInfo.name);
						User.LogInfo(strMsg);
					}
				}
				// With nothing pending and auto war on, any situation message asks for a tick, so
				// a new pass starts once all sent cities have finished.
				if (_currentCityList.Count == 0 && m_bStopNationWarAuto)
				{
					Change(1000);
				}
			}
			catch (Exception e)
			{
				User.LogInfo("OnSCCitySituation : " + e.Message);
			}
		}

		void SCNationalWarResult(String result)
		{
			try
			{ 
				SCNationalWarResultVo msgVo = new SCNationalWarResultVo();
				msgVo.Parse(result);

				CityInfo cityInfo = User.Player.Map.GetCityByName(msgVo.city);
				if (cityInfo != null)
				{
					if (_currentCityList.Contains(cityInfo.id))
					{
						_currentCityList.Remove(cityInfo.id);
						Change(1000);
						string strMsg = string.Format("<{0}>城战结束，", msgVo.city);
						// LEFT is the side the attack pass joins, so the message credits the
						// attacking force and player; any other value is reported as a defender
						// win.
						if (msgVo.winSide == "LEFT")
						{
							strMsg += string.Format("进攻方<{0}> - <{1}>获得胜利", msgVo.attCorps, msgVo.playerName);
						}
						else
						{
							strMsg += string.Format("防守方<{0}>获得胜利", msgVo.defCorps);
						}
						User.LogInfo(strMsg);
					}
				}
				if (_currentCityList.Count == 0 && m_bStopNationWarAuto)
				{
					Change(1000);
				}
			}
			catch (Exception e)
			{
				User.LogInfo("SCNationalWarResult : " + e.Message);
			}
		}

		private GameClient User { get { return m_User as GameClient; } }
		
		public override void OnTick()
		{
			// m_bStopNationWarAuto holds true while auto war is on; returning here calls no
			// Change, so this method schedules nothing while off or paused.
			if (!m_bStopNationWarAuto || User.PausePersonalWar)
				return;

			TimeSpan ts;
			if (User.IsNationWarTime(out ts))
			{
				// Example: with the default FoodLimit of 0 the pass pauses only at 0 food or less,
				// and the retry comes after 7200*1000 ms, two hours.
				if (User.Player.Resource.FOOD <= FoodLimit)
				{
					string strMsg = string.Format("粮草只剩{0}了，根据设置暂停个人城战，2小时后再试", User.Player.Resource.FOOD);
					User.LogInfo(strMsg);
					Change(7200 * 1000);
					return;
				}

				// 999 is the default and means no kill cap; any lower value queries the personal
				// ranking on every tick.
				if (MaxZhanji < 999)
				{
					ZhanjiRankResponseVo personalZhanji = User.corpsJoinMessage.getNationalRank(1);
					if (personalZhanji.zhanji >= MaxZhanji)
					{
						// Clearing the flag makes every later tick return at the first check until
						// SetAutoWar(true) is called again.
						m_bStopNationWarAuto = false;
						User.LogInfo(string.Format("个人杀敌达到{0}，根据设置停止个人城战", personalZhanji.zhanji));
						return;
					}
				}

				// True means the defend pass filled every active slot, so attacking is skipped for
				// this tick.
				if (DoSendDefendNationWarTroops())
					return;

				DoSendAttackNationWarTroops();
			}
			else
			{
				// Outside war hours ts is the wait until they start, as SetAutoWar logs it, and
				// the next tick is put off by that many milliseconds.
				Change((int)ts.TotalMilliseconds);
			}
		}

		/// <summary>
		/// 设置并打开或关闭自动国战
		/// </summary>
		/// <param name="bAuto"></param>
		public void SetAutoWar(bool bAuto)
		{
			m_bStopNationWarAuto = bAuto;
			if (m_bStopNationWarAuto)
			{
				User.LogInfo("开启自动个人城战");
				TimeSpan ts;
				if (!User.IsNationWarTime(out ts))
				{
					// Rebuilt from its Hours, Minutes and Seconds so the logged wait shows no
					// fractional seconds.
					ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
					User.LogInfo(string.Format("当前不是国战时间，自动城战将在{0}以后开始", ts));
				}
				// Turning personal war on pauses corps war and clears the personal pause; turning
				// it off only lifts the corps pause.
				User.PauseCorpWar = true;
				User.PausePersonalWar = false;
				Change(100);
			}
			else
			{
				Change(-1);
				User.LogInfo("关闭自动个人城战");
				User.PauseCorpWar = false;
			}
		}

		/// <summary>
		/// 发送攻击或防守请求
		/// </summary>
		/// <param name="nDelay">延时发送，单位：毫秒</param>
		public void TrySendNationWarTroops(int nDelay)
		{
			Change(nDelay);
		}

		/// <summary>
		/// Each slot with a nonzero JoinOption sends one troop, so two active slots give a limit of
		/// 2; both passes stop once GetTroopsCunt(false) reaches it.
		/// </summary>
		int GetSendTroopLimit()
		{
			int nTroopLimit = 0;
			foreach (NorthMarchSlot option in Slots)
			{
				if (option.JoinOption != 0)
					nTroopLimit += 1;
			}
			return nTroopLimit;
		}

		/// <summary>
		/// 筛选出可供派遣的城市
		/// </summary>
		/// <param name="nStartIndex">nStartIndex出给定开始匹配的城市栏位，如果列表中的城市名称不存在，那么默认栏位为-1</param>
		/// <returns>返回筛选出来的城市列表</returns>
		List<CityInfo> FilterAgressCityStack(out int nStartIndex)
		{
			List<CityInfo> stackCities = new List<CityInfo>();
			nStartIndex = -1;
			for (int n = 0; n < Targets.Count; n++)
			{
				if (Targets[n].Enabled && Targets[n].action == WarAction.Attack)
				{
					List<string> listCityName = Targets[n].GetCityNames();
					foreach(string tmpCityName in listCityName)
					{
                        // 增加筛选判断，未开启或未获得悬云状态的城市不加入列表
                        CityInfo tmpCityInfo = User.Player.Map.GetCityByName(tmpCityName);
                        if (tmpCityInfo == null)
                            continue;

                        if (tmpCityInfo.openStatus == CityMap.OPEN_DISABLE_CLOUD || tmpCityInfo.openStatus == CityMap.OPEN_DISABLE_ROAD
                            || stackCities.Contains(tmpCityInfo))
                            continue;
                        
                        stackCities.Add(tmpCityInfo);
                        if (m_ActiveCity == tmpCityName)
                        {
                            nStartIndex = stackCities.Count - 1;
                            continue;
                        }                                            
					}
				}
			}

			// 如果只有一座城市可供攻击，那么纠正激活城市
			if (stackCities.Count == 1)
			{
				// With one candidate the start index must be -1; otherwise the rotation in
				// DoSendAttackNationWarTroops would exclude the only city.
				nStartIndex = -1;
			}
			return stackCities;
		}

		/// <summary>
		/// 发送进攻请求
		/// </summary>
		/// <returns></returns>
		private bool DoSendAttackNationWarTroops()
		{
			bool bRet = false;
			try
			{
				int nStartIndex = -1;
				List<CityInfo> stackCities = FilterAgressCityStack(out nStartIndex);

				if (stackCities.Count == 0)
				{
					User.LogInfo("当前没有符合攻击条件的城市");
					return false;
				}

				// The rotation starts just after the active city, wraps and stops before it: with
				// 4 cities and nStartIndex 2 the order is 3, 0, 1. With nStartIndex -1 it is 0 to
				// 3.
				int n = nStartIndex + 1;
				while (true)
				{
					CityInfo tmpCityInfo;
					if (n < stackCities.Count)
					{
						tmpCityInfo = stackCities[n];
					}
					else
					{
						if (n >= stackCities.Count + nStartIndex)
							break;
						tmpCityInfo = stackCities[n - stackCities.Count];
					}

                    List<MyTroopsInfoVo> list_ = User.Player.m_NationWarInfo.GetHasTroopCity();
					foreach (MyTroopsInfoVo info in list_)
					{
						// Troops elsewhere are retreated so they can be sent here, except those in
						// city id 1 and in cities still waiting for a result.
						if (info.city != tmpCityInfo.id && info.city != 1 && !_currentCityList.Contains(info.city))
						{
							User.RetreatTroop(info);
							Thread.Sleep(500);
						}
					}

					int nTroopsCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
					// Already at the limit means nothing is sent, and bRet true tells OnTick the
					// slots are full.
					bRet = nTroopsCount >= GetSendTroopLimit();
					if (bRet)
						break;

					int nOldTroopsCount = nTroopsCount;
                    BattleStatsVo situationDetail = User.worldMessage.CitySituationDetail(tmpCityInfo.id);
					NationalWarEnterResponseVo missionVo = User.corpsMessage.enterWar(tmpCityInfo.id);
					List<NorthMarchSlot> listTroopOption = new List<NorthMarchSlot>();
					// Sorting a copy leaves the public Slots array in its set order.
					listTroopOption.AddRange(Slots);
					listTroopOption.Sort(new NorthMarchSlotComparer());
					foreach (NorthMarchSlot option in listTroopOption)
					{
						if (option.JoinOption != 0)
						{
							// JoinOption 1 passes no formation, so heroes are picked
							// automatically; any other nonzero value uses the slot's
							// FightZhenxing. A defense level of 60 admits heroes of level 50 and
							// up.
							SendTroopFromZhenxing(option.JoinOption == 1 ? null : option.FightZhenxing, tmpCityInfo, "LEFT", situationDetail.rightDefenseLevel - 10, missionVo.disp);
							
							Thread.Sleep(1500);
							nTroopsCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
							bRet = nTroopsCount >= GetSendTroopLimit();
							if (bRet || !m_bStopNationWarAuto)
								break;
						}
					}
					// leaveWar follows every enterWar, whether or not a troop went out.
					User.corpsMessage.leaveWar(tmpCityInfo.id);
					nTroopsCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
					// A changed troop count means this city got troops: it becomes m_ActiveCity
					// and a pending city, and the pass ends, so at most one city is attacked per
					// tick.
					if (nOldTroopsCount != nTroopsCount)
					{
						m_ActiveCity = tmpCityInfo.name;
						if (!_currentCityList.Contains(tmpCityInfo.id))
							_currentCityList.Add(tmpCityInfo.id);
						break;
					}
					if (bRet || !m_bStopNationWarAuto)
						break;
					n++;
				}
			}
			catch (Exception e)
			{
				User.LogInfo("SendCityNationWarTroops: " + e.Message);
			}
			return bRet;
		}

		// 如果没有给定阵型，则选择等级不低于nDefLv的前5个可用英雄作为出战武将。
		bool SendTroopFromZhenxing(Formation zhenInfo, CityInfo ctInfo, String side, int nDefLv, DisplayNationalWarVo dispVo)
		{
			// True only when sendTroops returns troops; every early exit and any exception leave
			// it false.
			bool bFoodRet = false;
			try
			{
				InMissionHerosResponseVo response = User.corpsMessage.inMissionHeros("NATIONAL_WAR", side);
				HeroTeamVo saveVo = null;
				if (zhenInfo == null)
				{
					lock (User.Player.DataManager.Heroes)
					{
						int n = 0;
						List<int> list = new List<int>();
						while (n < User.Player.DataManager.Heroes.Count)
						{
							HeroInfo heroInfo = User.Player.DataManager.Heroes[n];
							// A hero qualifies at level nDefLv or above, in neither the mission's
							// dead nor alive list, and not shown in the war display; the scan
							// stops at five, and fewer than five aborts.
							if (heroInfo.lv >= nDefLv && !response.IsInDeadList(heroInfo.idx) && !response.IsInAliveList(heroInfo.idx) && (dispVo == null || !dispVo.IsHeroInTroopList(heroInfo.nm)))
							{
								list.Add(heroInfo.idx);
							}
							n++;
							if (list.Count == 5)
								break;
						}
						if (list.Count < 5)
						{
							User.LogInfo("城战没有可以上阵的英雄了");
							return bFoodRet;
						}
						saveVo = User.BuildTroopFromHeroes(list);
					}
				}
				else
				{
					List<int> list = new List<int>();
					List<int> exceptlist = new List<int>();
					foreach (HeroSlotVo vo in zhenInfo.PosVoList)
					{
						HeroInfo heroInfo = User.Player.DataManager.FindById(vo.index);
						if (heroInfo != null)
						{
							// Keeps a hero that appears twice in the formation from being counted
							// twice.
							if (exceptlist.Contains(heroInfo.idx))
								continue;

							if (heroInfo.lv >= nDefLv && !response.IsInDeadList(heroInfo.idx) && !response.IsInAliveList(heroInfo.idx) && (dispVo == null || !dispVo.IsHeroInTroopList(heroInfo.nm)))
							{
								list.Add(heroInfo.idx);
								exceptlist.Add(heroInfo.idx);
							}
						}
					}
					// Fewer than two qualifying heroes is logged as the formation being already
					// added; two to four is logged as heroes fallen or deployed; both skip the
					// formation.
					if (list.Count < 2)
					{
						User.LogInfo("该阵型已经添加");
						return bFoodRet;
					}

					if (list.Count < 5)
					{
						User.LogInfo("有英雄阵亡或已经上阵，该阵型不添加");
						return bFoodRet;
					}

					// The formation is sent as saved, not rebuilt from the filtered list.
					saveVo = zhenInfo.GetSaveRequest();
				}
				if (saveVo != null)
				{
					EvalFormationRequestVo request = new EvalFormationRequestVo();
					request.cpType = "城战";
					request.heros = saveVo.heros;
					FoodPowerInfoVo vo = User.campaignMessage.evalFormation(request);
					// evalFormation prices the troop in food, and a cost above current food aborts
					// before anything is sent.
					if (vo.food > User.Player.Resource.FOOD)
					{
						User.m_Logger.LogImportant("城战粮草不足");
						return false;
					}

					System.Threading.Thread.Sleep(1000);
					if (ctInfo != null)
					{
						// The side is chosen before sendTroops, which uses the city's own war
						// type.
						User.corpsMessage.chooseSide(ctInfo.id, side);

						NewSendTroopRequestVo vo1 = new NewSendTroopRequestVo();
						vo1.type = ctInfo.getWarType();
						vo1.cityId = ctInfo.id;
						vo1.save = saveVo;
						SendTroopsResponseVo response1 = User.corpsMessage.sendTroops(vo1);
						if (response1.troops != null)
						{
							String strTroops = response1.troops.GetArrangedHeroText();
							if (!String.IsNullOrEmpty(strTroops))
							{
								String strDisca = String.Format("成功派遣一支{0}队伍到<{1}>，英雄列表：{2}", SideEnum.GetSideType(side), ctInfo.name, strTroops);
								User.m_Logger.LogTips(strDisca);
							}
							bFoodRet = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				User.LogInfo("SendTroopFromZhenxing" + e.Message);
			}
			return bFoodRet;
		}

		/// <summary>
		/// Keeps cities from enabled Defend targets that are known, open, have a situation of
		/// STARTED or PREPARING and an empty attCorps, without duplicates.
		/// </summary>
		List<CityInfo> FilterDefendCityStack()
		{
			List<CityInfo> stackCities = new List<CityInfo>();
			
			for (int n = 0; n < Targets.Count; n++)
			{
				if (Targets[n].Enabled && Targets[n].action == WarAction.Defend)
				{
					List<string> listCityName = Targets[n].GetCityNames();
					foreach(string tmpCityName in listCityName)
					{
                        CityInfo tmpCityInfo = User.Player.Map.GetCityByName(tmpCityName);
                        
						// 加入城战状态检测，城市没有在准备或进行中的不再加入列表
                        if (tmpCityInfo == null 
                            || tmpCityInfo.openStatus == CityMap.OPEN_DISABLE_CLOUD || tmpCityInfo.openStatus == CityMap.OPEN_DISABLE_ROAD
                            || !(tmpCityInfo.citySituationVo != null && (tmpCityInfo.citySituationVo.st == "STARTED" || tmpCityInfo.citySituationVo.st == "PREPARING")))
                            continue;
                        
                        if (!string.IsNullOrEmpty(tmpCityInfo.citySituationVo.attCorps))
                            continue;
						
						if (stackCities.Contains(tmpCityInfo))
							continue;

                        stackCities.Add(tmpCityInfo);
					}
				}
			}
			return stackCities;
		}

		/// <summary>
		/// 发送防守请求
		/// </summary>
		/// <returns></returns>
		private bool DoSendDefendNationWarTroops()
		{
			bool bRet = false;
			try
			{
                List<CityInfo> stackCities = FilterDefendCityStack();
                if (stackCities.Count == 0)
				{
					User.LogInfo("当前没有符合防守条件的城市");
					return false;
				}

				// Each defend pass rebuilds the pending list, so cities from an earlier attack
				// pass are dropped from it and their troops may be retreated below.
				_currentCityList.Clear();

				for (int n= 0; n < stackCities.Count; n ++)
				{                                    
                    CityInfo tmpCityInfo = stackCities[n];

					List<MyTroopsInfoVo> list_ = User.Player.m_NationWarInfo.GetHasTroopCity();
					foreach (MyTroopsInfoVo info in list_)
					{
						if (info.city != tmpCityInfo.id && info.city != 1 && !_currentCityList.Contains(info.city))
						{
							User.RetreatTroop(info);
							Thread.Sleep(500);
						}
					}
                    int nTroopsCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
					bRet = nTroopsCount >= GetSendTroopLimit();
					if (bRet)
						break;
					BattleStatsVo situationDetail = User.worldMessage.CitySituationDetail(tmpCityInfo.id);
					NationalWarEnterResponseVo missionVo = User.corpsMessage.enterWar(tmpCityInfo.id);
					List<NorthMarchSlot> listTroopOption = new List<NorthMarchSlot>();
					listTroopOption.AddRange(Slots);
					listTroopOption.Sort(new NorthMarchSlotComparer());
					foreach (NorthMarchSlot option in listTroopOption)
					{
						if (option.JoinOption != 0)
						{
							SendTroopFromZhenxing(option.JoinOption == 1 ? null : option.FightZhenxing, tmpCityInfo, "RIGHT", situationDetail.rightDefenseLevel - 10, missionVo.disp);

							Thread.Sleep(1500);

							nTroopsCount = User.Player.m_NationWarInfo.GetTroopsCount(false);
							bRet = nTroopsCount >= GetSendTroopLimit();
							if (bRet || !m_bStopNationWarAuto)
								break;
						}
					}

					User.corpsMessage.leaveWar(tmpCityInfo.id);
					// Unlike the attack pass, every city visited here is marked active and pending
					// whether or not a troop arrived, and the loop goes on to the next city.
					m_ActiveCity = tmpCityInfo.name;
					if (!_currentCityList.Contains(tmpCityInfo.id))
						_currentCityList.Add(tmpCityInfo.id);
					Thread.Sleep(1500);
					if (bRet || !m_bStopNationWarAuto)
						break;					
				}
			}
			catch (Exception e)
			{
				User.LogInfo("SendCityNationWarTroops: " + e.Message);
			}
			// True only when the troop limit was reached.
			return bRet;
		}
	}
}
