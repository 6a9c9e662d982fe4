/*
 * Runs two jobs on one scheduled action: sending the account's own escort carts and looting other
 * players' carts. Each tick runs DoYunbiao when auto-escort is on and no loot check is pending,
 * then DoJiebiao when auto-loot is on. DoYunbiao works only between 10:00 and 23:00 server time.
 * It waits out a running escort, picks a formation, rerolls the cart quality with silver and then
 * gold up to set caps, and schedules the next tick for when the escort ends. DoJiebiao scans the
 * carts held in m_EscortInfo and loots the first one that matches the quality and player filters.
 * OnEscortStarted sets a flag so that the next tick loots before any new escort.
 */
using System;
using System.Collections.Generic;
using KingAssist.Game;
using KingAssist.VO;
using KingAssist.Config;
using KingAssist.FrameWork;

namespace KingAssist
{
	internal class CActionEscort : ScheduledAction
	{
		/// <summary>
		/// The order gives the quality id: a quality's index in this list is compared with
		/// NeedQualityId and NeedJiebiaoQualityId. For example, the third entry has id 2.
		/// </summary>
		public List<string> ESCORT_QUALITY = new List<string>();
		/// <summary>
		/// Formation names tried in order; the first registered formation that uses no already-used
		/// hero is picked.
		/// </summary>
		public List<string> ZhenxingSortList = new List<string>();
		public bool StopIfNoQuality = true;
		public int NeedQualityId = 2;
		/// <summary>
		/// This cap applies only to paid silver refreshes. m_nSilverRefresh is only ever
		/// incremented in this class, so the cap covers the whole life of the action.
		/// </summary>
		public int MaxSilverRefreshTime;
		/// <summary>
		/// Cap on gold refreshes, counted in m_nGoldRefresh, which is likewise never reset here.
		/// </summary>
		public int MaxGoldRefreshTime;
		public FormationRegistry EscortZhenManager = new FormationRegistry();
		public List<string> WhiteList = new List<string>();
		public List<string> BlackList = new List<string>();

		private bool m_bAutoYunbiao;
		private int m_nSilverRefresh;
		private int m_nGoldRefresh;

		public bool AutoJiebiao;
		public int NeedJiebiaoQualityId = 2;
		public bool WhiteOnly;
		public bool NoBlack;
		public bool NotFightCountry;
		public HeroTeamVo CustomFormation;
		/// <summary>
		/// True after looting is turned on or an escort has started. While it is set, a tick skips
		/// DoYunbiao, and OnTick clears it before looting.
		/// </summary>
		private bool m_bCheckJiebiao;

		public CActionEscort(GameClient User) : base(User)
		{
			ESCORT_QUALITY.AddRange(new List<string>()
			{
				"绿色",
				"蓝色",
				"紫色",
				"金色",
			});
		}

		private GameClient User
		{
			get { return m_User as GameClient; }
		}

		public override void OnTick()
		{
			// While a loot check is pending, the escort step waits so the loot runs first on this
			// tick, and the escort step runs after it.
			bool bLootFirst = m_bCheckJiebiao;
			if (m_bAutoYunbiao && !bLootFirst)
			{
				DoYunbiao();
			}

			if (AutoJiebiao)
			{
				m_bCheckJiebiao = false;
				DoJiebiao();
			}

			if (m_bAutoYunbiao && bLootFirst)
			{
				DoYunbiao();
			}
		}

		/// <summary>
		/// Both switches share this action's schedule. Change(-1) is used to turn it off, so
		/// turning either switch off also stops ticks for the other job.
		/// </summary>
		public void SetAutoEscort(bool bAuto)
		{
			m_bAutoYunbiao = bAuto;
			if (m_bAutoYunbiao)
			{
				User.LogInfo("开启自动运镖");
				Change(50);
			}
			else
			{
				Change(-1);
				User.LogInfo("关闭自动运镖");
			}
		}

		public void SetAutoJiebiao(bool bAuto)
		{
			AutoJiebiao = bAuto;
			if (AutoJiebiao)
			{
				m_bCheckJiebiao = true;
				User.LogInfo("开启自动劫镖");
				Change(50);
			}
			else
			{
				Change(-1);
				User.LogInfo("关闭自动劫镖");
			}
		}

		private void DoYunbiao()
		{
			try
			{
				var server = User.Player.GetBeijingServerDateTime();
				if (server.Hour < 10)
				{
					// Before 10:00 the next tick waits until 10:00 plus 2 s. For example, at
					// 08:30:00 the wait is 1:30:00, which gives 5,402,000 ms.
					var t = new TimeSpan(10, 0, 0) - new TimeSpan(server.Hour, server.Minute, server.Second);
					User.LogInfo(string.Format("镖行四海活动是在10点到23点，运镖将在{0}以后开始", t));
					Change((int) t.TotalMilliseconds + 2000);
					return;
				}
				else if (server.Hour >= 23)
				{
					// At 23:00 or later the wait runs to 10:00 the next day. For example, at
					// 23:15:00 the wait is 1 day 10 h minus 23:15, which is 10:45:00.
					var t = new TimeSpan(1, 10, 0, 0) - new TimeSpan(server.Hour, server.Minute, server.Second);
					User.LogInfo(string.Format("镖行四海活动是在10点到23点，运镖将在{0}以后开始", t));
					Change((int) t.TotalMilliseconds + 2000);
					return;
				}

				var rsp = User.m_MessageEscort.info();
				User.m_MessageEscort.getCars();
				// defRsp's IsUsedHero decides which heroes the formation choice below must avoid.
				var defRsp = User.m_MessageEscort.getDefFormation(rsp.id);
				if (rsp.status == 1 && rsp.runningInfo != null)
				{
					// Remaining escort time is (endTime minus server seconds) × 1000. For example,
					// 90 s left gives 90,000 ms, so the next tick comes at 92 s. When this is 0 or
					// less, the status is polled again after 2 s.
					int ms = (int) ((long) rsp.runningInfo.endTime - (long) User.Player.GetServerSecondTime()) * 1000;
					if (ms > 0)
					{
						var t = new TimeSpan(0, 0, 0, 0, ms);
						User.LogInfo(string.Format("正在运镖，下次将在{0}以后进行", t));
						Change((int) t.TotalMilliseconds + 2000);
					}
					else
					{
						Change(2000);
					}
				}
				else if (rsp.status == 0 && rsp.idleInfo != null)
				{
					if (rsp.idleInfo.remain <= 0)
					{
						User.LogInfo("今日运镖次数已用完");
						// With no escorts left today, the next tick is pushed to 10:00 the next
						// day, using the same calculation as after 23:00.
						TimeSpan t = new TimeSpan(1, 10, 0, 0) - new TimeSpan(server.Hour, server.Minute, server.Second);
						Change((int) t.TotalMilliseconds + 2000);
						return;
					}

					Formation pWantZhen = null;
					foreach (var name in ZhenxingSortList)
					{
						var zhen = EscortZhenManager.GetFormation(name);
						if (zhen != null)
						{
							if (!IsUsedZhenxing(zhen, defRsp))
							{
								pWantZhen = zhen;
								break;
							}
						}
					}

					// When no listed formation is free, up to five unused heroes are used instead.
					// A null result means no hero is free, and escorting stops without
					// rescheduling.
					HeroTeamVo saveReq = null;
					if (pWantZhen != null)
					{
						saveReq = pWantZhen.GetSaveRequest();
					}
					else
					{
						saveReq = GetDefaultSaveFormation(defRsp);
					}

					if (saveReq == null)
					{
						User.LogInfo("没有可以上阵的英雄，暂停运镖");
						return;
					}

					if (!User.m_MessageEscort.saveDefFormation(saveReq))
					{
						User.campaignMessage.quitCampaign();
						User.LogInfo("保存运镖英雄失败，暂停运镖");
						return;
					}
					
					// quitCampaign runs after the save on both the success and the failure path.
					User.campaignMessage.quitCampaign();
					// Info is read again after saving so the current taskId and silver cost are
					// used for the rerolls.
					rsp = User.m_MessageEscort.info();
					User.m_MessageEscort.getCars();
					defRsp = User.m_MessageEscort.getDefFormation(rsp.id);
					var taskConf = User.Config.getYunbiaoTaskConfig(rsp.idleInfo.taskId);
					int needCost = rsp.idleInfo.needSilver;
					int qualityId = ESCORT_QUALITY.IndexOf(taskConf.quality);
					// Free silver refreshes (needCost 0) are not counted or capped; only paid ones
					// count toward MaxSilverRefreshTime. For example, with NeedQualityId 2 and a
					// cap of 2, a free reroll runs first, and then at most two paid ones.
					while (qualityId < NeedQualityId && (needCost == 0 || m_nSilverRefresh < MaxSilverRefreshTime))
					{
						var rsp2 = User.m_MessageEscort.useSilverRefresh();
						if (needCost > 0)
							m_nSilverRefresh++;

						taskConf = User.Config.getYunbiaoTaskConfig(rsp2.taskId);
						qualityId = ESCORT_QUALITY.IndexOf(taskConf.quality);
						needCost = rsp2.needCost;
					}

					// Gold is used only when silver has not reached the needed quality, and every
					// gold refresh counts toward the cap.
					while (qualityId < NeedQualityId && m_nGoldRefresh < MaxGoldRefreshTime)
					{
						var rsp2 = User.m_MessageEscort.useGoldRefresh();
						m_nGoldRefresh++;
						taskConf = User.Config.getYunbiaoTaskConfig(rsp2.taskId);
						qualityId = ESCORT_QUALITY.IndexOf(taskConf.quality);
						needCost = rsp2.needCost;
					}

					// When the quality is still too low and StopIfNoQuality is set, the method
					// returns without rescheduling. Otherwise the lower-quality cart is sent.
					if (qualityId < NeedQualityId && StopIfNoQuality)
					{
						User.LogInfo("没有符合品质的镖车，根据设置暂停运镖");
						return;
					}

					if (User.m_MessageEscort.startEscort())
					{
						var s = string.Format("开始运镖，镖车品质为{0}，需要{1}分钟，上阵英雄：{2}", taskConf.quality, taskConf.time,
							saveReq.GetHeroNames(User));
						User.LogInfo(s);
						// The next tick comes after the task's time in minutes plus 3 s. For
						// example, 30 minutes gives 1,803,000 ms.
						Change(taskConf.time*60*1000 + 3000);
					}
					else
					{
						// A failed start is retried after one hour.
						Change(60*60*1000);
					}
				}
				else if (rsp.status != 0 &&
				         rsp.status != 1)
				{
					// Any other status is polled again after 2 s. Status 1 without runningInfo, or
					// status 0 without idleInfo, schedules nothing.
					Change(2000);
				}
			}
			catch (Exception e)
			{
				User.LogInfo("DoYunbiao Exception: " + e.Message);
			}
		}

		public void OnEscortStarted()
		{
			if (AutoJiebiao && User.Player.m_EscortInfo.remainLootTime > 0)
			{
				m_bCheckJiebiao = true;
				Change(50);
			}
		}

		/// <summary>
		/// Keeps looting every 2 s while AutoJiebiao stays on, and stops when loot attempts run out
		/// or no cart matches. Success uses one attempt. Failed uses one attempt, drops the cart
		/// and marks it bIgnore. Any other result drops the cart without using an attempt.
		/// </summary>
		private void DoJiebiao()
		{
			try
			{
				do
				{
					if (User.Player.m_EscortInfo.remainLootTime <= 0)
					{
						User.LogInfo("今日劫镖次数已用完");
						break;
					}

					var car = GetJiebiaoEscortCar();
					if (car == null )
					{
						break;
					}

					string str = string.Format("开始劫镖，品质：{0}，玩家：{1}", car.config.quality, car.playerName);
					User.LogInfo(str);
					var rsp = User.m_MessageEscort.loot(car.id);
					// The loot reply is handled by Process together with CustomFormation, which
					// turns it into a RequestResult.
					var result = User.configUpdater.Process("ESCORT", rsp, CustomFormation);
					switch (result)
					{
						case RequestResult.Success:
							User.Player.m_EscortInfo.remainLootTime--;
							break;
						case RequestResult.Failed:
							User.Player.m_EscortInfo.RemoveHorseDataById(car.id);
							User.Player.m_EscortInfo.remainLootTime--;
							car.bIgnore = true;
							break;
						default:
							User.Player.m_EscortInfo.RemoveHorseDataById(car.id);
							break;
					}

					System.Threading.Thread.Sleep(2000);
				} while (AutoJiebiao);
			}
			catch (Exception e)
			{
				User.LogInfo("DoJiebiao Exception: " + e.Message);
			}
		}

		private WorldHorseCarData GetJiebiaoEscortCar()
		{
			WorldHorseCarData pWantCar = null;
			try
			{
				// The shared cart list is locked while it is scanned, so it is not changed during
				// the loop.
				lock (User.Player.m_EscortInfo.EscortHorseList)
				{
					foreach (var horseItem in User.Player.m_EscortInfo.EscortHorseList)
					{
						// Carts with no config or no loots left are skipped, and so are the
						// player's own carts.
						if (horseItem.config == null || horseItem.canLootCount <= 0)
							continue;

						if (horseItem.playerName == User.Player.LoginInfo.nickName)
							continue;

						int id = ESCORT_QUALITY.IndexOf(horseItem.config.quality);
						if (id >= NeedJiebiaoQualityId)
						{
							// The countryId > 0 check keeps carts with no country from being
							// treated as the player's own country.
							if (NotFightCountry && horseItem.countryId > 0 && horseItem.countryId == User.Player.GetCountryId())
								continue;

							if (WhiteOnly && !WhiteList.Contains(horseItem.playerName))
								continue;

							if (NoBlack && BlackList.Contains(horseItem.playerName))
								continue;

							pWantCar = horseItem;
							break;
						}
					}
				}
			}
			catch (Exception e)
			{
				User.LogInfo("GetEscortId Exception: " + e.Message);
			}

			return pWantCar;
		}

		/// <summary>
		/// Returns true when any hero index in the formation is already used according to defVo.
		/// </summary>
		private bool IsUsedZhenxing(Formation zhenInfo, EscortDefResponseVo defVo)
		{
			bool bUsed = false;
			foreach (var heroInfo in zhenInfo.PosVoList)
			{
				if (defVo.IsUsedHero(heroInfo.index))
				{
					bUsed = true;
					break;
				}
			}

			return bUsed;
		}

		/// <summary>
		/// Takes heroes in the list's order, skips used ones, and stops at five. Returns null when
		/// none is free.
		/// </summary>
		public HeroTeamVo GetDefaultSaveFormation(EscortDefResponseVo defVo)
		{
			List<int> retList = new List<int>();
			lock (User.Player.DataManager.Heroes)
			{
				for (int i = 0; i < User.Player.DataManager.Heroes.Count; i++)
				{
					var heroInfo = User.Player.DataManager.Heroes[i];
					if (!defVo.IsUsedHero(heroInfo.idx))
					{
						retList.Add(heroInfo.idx);
						if (retList.Count >= 5)
						{
							break;
						}
					}
				}
			}

			if (retList.Count > 0)
			{
				return User.BuildTroopFromHeroes(retList);
			}

			return null;
		}
	}
}
