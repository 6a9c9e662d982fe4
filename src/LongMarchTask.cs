/*
 * Automates the long-march expedition loop while auto-run is on. Each pass of RunLongMarch fetches
 * hero and expedition status and claims unopened boxes up to the current station. It then builds a
 * formation from savedFormation or a fresh one. If no usable formation exists or the last fight
 * failed, it restarts the run; otherwise it buys supplies at shop stations and fights the next
 * station through configUpdater.Process. A win turns reward cards and continues; a timeout or error
 * reschedules in 300 s, no food in an hour, and spent attempts or switching auto-run off stop the
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
	internal class LongMarchTask : KingAssist.FrameWork.ScheduledAction
	{
		public LongMarchTask(GameClient User) : base(User)
		{
		}

		private GameClient User
		{
			get
			{
				return this.m_User as GameClient;
			}
		}

		public override void OnTick()
		{
			if (this.m_bAutoRun)
			{
				this.RunLongMarch();
			}
		}

		private void RunLongMarch()
		{
			// Below level 45 the method logs and returns without scheduling another run.
			if (this.User.Player.Resource.LEVEL < 45)
			{
				this.User.m_Logger.LogImportant("玩家等级需45级以上才能西域远征");
				return;
			}
			try
			{
				for (;;)
				{
					KingAssist.Game.HeroListResponseVo heroStatus = this.User.longMarchMessage.getHeroStatus();
					KingAssist.Game.TravelStationsResponseVo myStatus = this.User.longMarchMessage.getMyStatus();
					if (myStatus.stations == null || myStatus.stations.Length == 0)
					{
						this.User.m_Logger.LogImportant("获取西域信息出错");
						return;
					}
					this.OpenStationBoxes(myStatus);
					this.User.longMarchMessage.getBuyResetTimes();
					KingAssist.Game.HeroTeamVo formation = null;
					// With no saved formation, PickHeroesByPower is given int.MaxValue as its power
					// argument. A saved one is cloned because chief is overwritten further down.
					if (this.savedFormation == null)
					{
						formation = this.User.PickHeroesByPower(int.MaxValue);
					}
					else
					{
						formation = this.savedFormation.Clone();
					}
					formation = this.PrepareFormation(formation, heroStatus);
					// m_isFailed carries the previous fight's loss into this pass, forcing a
					// restart before fighting again; when leftTimes is 0 the loop ends instead.
					if (formation == null || this.m_isFailed)
					{
						if (myStatus.leftTimes == 0)
						{
							this.User.LogInfo("西域次数已用完");
							break;
						}
						myStatus = this.User.longMarchMessage.restart();
						this.User.LogInfo("重新开始西域");
						this.m_isFailed = false;
					}
					else
					{
						KingAssist.Config.LongMarchCityConfig longMarchCityConfig = this.User.Config.getLongMarchCityConfig(myStatus.curStation);
						// Supplies are bought only at stations whose config marks a shop, after
						// openShop.
						if (longMarchCityConfig != null && longMarchCityConfig.hasShop)
						{
							this.User.longMarchMessage.openShop();
							this.BuySupplies(formation, heroStatus);
						}
						KingAssist.Game.FightResponseVo hitStatusVo = this.User.longMarchMessage.challengeNext();
						// Sets chief to -1 before the fight, which is why a saved formation is
						// cloned first.
						formation.chief = -1;
						this.User.LogInfo(string.Format("开始挑战{0}第<{1}>关", KingAssist.Game.GameUtils.GetActivityTypeName("LONG_MARCH"), myStatus.curStation + 1));
						KingAssist.Game.RequestResult result = this.User.configUpdater.Process("LONG_MARCH", hitStatusVo, formation);
						// Only Failed counts as a loss; it falls through to the pause and leads to
						// a restart on the next pass.
						this.m_isFailed = (result == KingAssist.Game.RequestResult.Failed);
						if (result == KingAssist.Game.RequestResult.Success)
						{
							this.TurnRewardCards();
						}
						else if (result == KingAssist.Game.RequestResult.TimeOut || result == KingAssist.Game.RequestResult.Error)
						{
							this.User.LogInfo("300秒后再次尝试");
							this.Change(300000);
							break;
						}
						else if (result == KingAssist.Game.RequestResult.NoFood)
						{
							this.User.LogInfo("1小时后再次尝试");
							this.Change(3600000);
							break;
						}
						// Short pause between stations; auto-run switched off during a fight ends
						// the loop here.
						Thread.Sleep(500);
						if (!this.m_bAutoRun)
						{
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.User.LogInfo("RunLongMarch: " + ex.Message);
			}
		}

		/// <summary>
		/// Claims the box at every station whose id is at most curStation and whose rwd flag is
		/// false, pausing 500 ms between calls. Errors are logged and do not stop the run.
		/// </summary>
		private void OpenStationBoxes(KingAssist.Game.TravelStationsResponseVo myStatusVo)
		{
			try
			{
				if (myStatusVo != null && myStatusVo.stations != null)
				{
					foreach (object obj in myStatusVo.stations)
					{
						KingAssist.Game.StationInfoVo stationInfoVo = obj as KingAssist.Game.StationInfoVo;
						if (stationInfoVo.id <= myStatusVo.curStation && !stationInfoVo.rwd)
						{
							this.User.longMarchMessage.openBox(stationInfoVo.id);
							Thread.Sleep(500);
						}
					}
				}
			}
			catch (Exception ex)
			{
				this.User.LogInfo("OpenStationBoxes: " + ex.Message);
			}
		}

		/// <summary>
		/// Collects at most five hero indexes. It takes the saved formation's heroes for which
		/// IsHeroDead is false first, then unused m_SupplyDict keys that pass the same check. Five
		/// from the saved formation return it unchanged, and fewer than three in total return null
		/// so the caller restarts. Otherwise BuildTroopFromHeroes builds from the list; for example, two
		/// saved heroes plus two supply heroes make four, which is enough.
		/// </summary>
		private KingAssist.Game.HeroTeamVo PrepareFormation(KingAssist.Game.HeroTeamVo saveVo, KingAssist.Game.HeroListResponseVo heroStatusVo)
		{
			if (heroStatusVo.heros == null)
			{
				return saveVo;
			}
			List<int> list = new List<int>();
			if (saveVo.heros != null)
			{
				foreach (object obj in saveVo.heros)
				{
					KingAssist.Game.HeroSlotVo slot = obj as KingAssist.Game.HeroSlotVo;
					if (!heroStatusVo.IsHeroDead(slot.index))
					{
						list.Add(slot.index);
					}
				}
			}
			if (list.Count >= 5)
			{
				return saveVo;
			}
			foreach (int item in this.m_SupplyDict.Keys)
			{
				if (list.Count >= 5)
				{
					break;
				}
				if (!list.Contains(item) && !heroStatusVo.IsHeroDead(item))
				{
					list.Add(item);
				}
			}
			if (list.Count < 3)
			{
				return null;
			}
			return this.User.BuildTroopFromHeroes(list);
		}

		/// <summary>
		/// For each formation hero with a supply option and a status, buys shop item 2 when the hp
		/// percentage is at or below AddHpLimit, and item 3 when mor is at or below AddMorLimit. A
		/// limit of 0 disables that purchase. Lacking XIYU_COIN for either price stops the whole
		/// loop, not just that hero.
		/// </summary>
		private void BuySupplies(KingAssist.Game.HeroTeamVo saveVo, KingAssist.Game.HeroListResponseVo heroStatusVo)
		{
			foreach (object obj in saveVo.heros)
			{
				KingAssist.Game.HeroSlotVo slot = obj as KingAssist.Game.HeroSlotVo;
				if (this.m_SupplyDict.ContainsKey(slot.index))
				{
					KingAssist.Game.HeroStatusVo heroStatus = heroStatusVo.GetHeroStatusVo(slot.index);
					if (heroStatus != null)
					{
						LongMarchSupplyOption longMarchSupplyOption = this.m_SupplyDict[slot.index];
						KingAssist.Game.HeroInfo hero = this.User.Player.DataManager.FindById(slot.index);
						// Integer division: hp 299 of mxHp 1000 counts as 29, which triggers with
						// AddHpLimit 30.
						if (longMarchSupplyOption.AddHpLimit > 0 && heroStatus.hp * 100 / hero.mxHp <= longMarchSupplyOption.AddHpLimit)
						{
							KingAssist.Config.LongMarchShopConfig longMarchShopConfig = this.User.Config.getLongMarchShopConfig(2);
							if (this.User.Player.Resource.XIYU_COIN < longMarchShopConfig.price)
							{
								this.User.LogInfo("西域币不足，不再恢复兵力");
								break;
							}
							this.User.LogInfo(string.Format("给英雄<{0}>恢复兵力", hero.nm));
							this.User.longMarchMessage.buy(2, slot.index);
							Thread.Sleep(500);
						}
						if (longMarchSupplyOption.AddMorLimit > 0 && heroStatus.mor <= longMarchSupplyOption.AddMorLimit)
						{
							KingAssist.Config.LongMarchShopConfig longMarchShopConfig2 = this.User.Config.getLongMarchShopConfig(3);
							if (this.User.Player.Resource.XIYU_COIN < longMarchShopConfig2.price)
							{
								this.User.LogInfo("西域币不足，不再恢复士气");
								break;
							}
							this.User.LogInfo(string.Format("给英雄<{0}>恢复士气", hero.nm));
							this.User.longMarchMessage.buy(3, slot.index);
							Thread.Sleep(500);
						}
					}
				}
			}
		}

		/// <summary>
		/// Enabling schedules the first run after 50 ms, and disabling calls Change(-1). A loop
		/// already running sees the flag only at its check after a fight.
		/// </summary>
		public void SetAutoRun(bool bAuto)
		{
			this.m_bAutoRun = bAuto;
			if (this.m_bAutoRun)
			{
				this.User.LogInfo("开启自动西域远征");
				this.Change(50);
			}
			else
			{
				this.Change(-1);
				this.User.LogInfo("关闭自动西域远征");
			}
		}

		/// <summary>
		/// Fetches card rewards, then turns one card cardsPerTurn times with 300 ms gaps, or uses
		/// a single ALL turn when cardsPerTurn is 5 or more. The default of 2 turns two cards.
		/// </summary>
		private void TurnRewardCards()
		{
			this.User.autoMessage.getTurnCardRewards();
			Thread.Sleep(700);
			if (this.cardsPerTurn < 5)
			{
				for (int i = 0; i < this.cardsPerTurn; i++)
				{
					this.User.autoMessage.turnCard("ONE");
					Thread.Sleep(300);
				}
			}
			else
			{
				this.User.autoMessage.turnCard("ALL");
			}
		}

		/// <summary>
		/// Maps a hero index to its supply thresholds; the keys also serve as extra candidates in
		/// PrepareFormation.
		/// </summary>
		public Dictionary<int, LongMarchSupplyOption> m_SupplyDict = new Dictionary<int, LongMarchSupplyOption>();

		public int cardsPerTurn = 2;

		private bool m_bAutoRun;

		public KingAssist.Game.HeroTeamVo savedFormation;

		/// <summary>
		/// Set after each fight and cleared on restart.
		/// </summary>
		private bool m_isFailed;
	}
}
