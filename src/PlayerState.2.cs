/*
 * Central in-memory state of one player: resources, cities, tasks, bag, managers and a clock
 * offset to the game server. AdjustTime stores m_TimeDis, the gap between estimated server time
 * and local time in Unix milliseconds, and every server-time getter adds it to the local clock.
 * UpdateCityStatus marks cities under attack as STARTED or PREPARING against that server time,
 * then re-arms its own one-shot timer for the nearest start, so the offset should be set first.
 * Tasks and Bag are guarded by locking the collections themselves, as TaskCollector also does.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace KingAssist
{
	internal class PlayerState
	{
		private PlayerState()
		{
			this.LoginInfo = new KingAssist.Game.LoginResponseVo();
			this.Resources = new PlayerResources();
			this.Cities = new CityManager();
			this.Tasks = new Dictionary<int, KingAssist.Game.DisplayTaskVo>();
			this.ActivityState = new KingAssist.Game.ActivityState();
			this.Bag = new List<BagItemVo>();
			this.m_CurCityID = 1;
			// Created with due time and period of -1, so the timer fires only after Change is
			// called, which UpdateCityStatus does at its end.
			this.m_CheckCityTimer = new Timer(new TimerCallback(this.CheckCityTimerCallback), this, -1, -1);
		}

		public static PlayerState Create()
		{
			PlayerState result = new PlayerState();
			return result;
		}

		/// <summary>
		/// Set-only. A changed value marks each city explored when the chapter has reached the
		/// city's chapter; chapter 3 explores cities of chapters 1 to 3. Setting the same value
		/// again does nothing.
		/// </summary>
		public int CurrentChapter
		{
			set
			{
				if (this.m_curChapter != value)
				{
					this.m_curChapter = value;
					foreach (CityInfo cityInfo in this.Cities.m_CityDict.Values)
					{
						cityInfo.IsExplored = (this.m_curChapter >= cityInfo.chapter);
					}
				}
			}
		}

		/// <summary>
		/// Subtracts half the time elapsed since clientTime from serverTime, with both taken as
		/// Unix milliseconds. Example: clientTime 1000, local now 1200 and serverTime 5000 give
		/// 5000 - 100 = 4900, so m_TimeDis = 4900 - 1200 = 3700.
		/// </summary>
		public void AdjustTime(long clientTime, long serverTime)
		{
			TimeSpan timeSpan = DateTime.UtcNow - PlayerState.BaseDate;
			long num = (long)timeSpan.TotalMilliseconds;
			long num2 = serverTime - (num - clientTime) / 2L;
			this.m_TimeDis = num2 - num;
		}

		public long GetServerMilliseconds()
		{
			TimeSpan timeSpan = DateTime.UtcNow - PlayerState.BaseDate;
			long num = (long)timeSpan.TotalMilliseconds + this.m_TimeDis;
			return num;
		}

		/// <summary>
		/// Integer division truncates the milliseconds to whole Unix seconds.
		/// </summary>
		public int GetServerSecondTime()
		{
			TimeSpan timeSpan = DateTime.UtcNow - PlayerState.BaseDate;
			long num = (long)timeSpan.TotalMilliseconds + this.m_TimeDis;
			return (int)(num / 1000L);
		}

		/// <summary>
		/// Adds the offset straight to UtcNow without the BaseDate conversion the millisecond
		/// getters use.
		/// </summary>
		public DateTime GetServerDateTime()
		{
			DateTime result = DateTime.UtcNow.AddMilliseconds((double)this.m_TimeDis);
			return result;
		}

		/// <summary>
		/// Same as GetServerDateTime shifted by a fixed 8 hours; the result's Kind is still Utc.
		/// </summary>
		public DateTime GetBeijingServerDateTime()
		{
			DateTime result = DateTime.UtcNow.AddHours(8.0).AddMilliseconds((double)this.m_TimeDis);
			return result;
		}

		/// <summary>
		/// Counts buildings whose LevelEndTime lies after the current server milliseconds.
		/// </summary>
		public int CountUpgradingBuildings()
		{
			int num = 0;
			long num2 = this.GetServerMilliseconds();
			foreach (das8286773 building in this.BuildingManager.buildingVos)
			{
				if (building.LevelEndTime > num2)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Linear search under the Bag lock; returns the first item whose realName matches, or
		/// null.
		/// </summary>
		public BagItemVo FindBagItem(string name)
		{
			BagItemVo result = null;
			lock (this.Bag)
			{
				foreach (BagItemVo bagItemVo in this.Bag)
				{
					if (bagItemVo.realName == name)
					{
						result = bagItemVo;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Named currencies map to resource fields; any other name falls back to the bag item
		/// count, and a name found nowhere yields 0.
		/// </summary>
		public int GetResourceAmount(string realName)
		{
			int result = 0;
			switch (realName)
			{
			case "经验":
			case "主公经验":
				result = this.Resources.EXP;
				break;
			case "功勋":
				result = this.Resources.EXPLOIT;
				break;
			case "粮草":
				result = this.Resources.FOOD;
				break;
			case "黄金":
				result = this.Resources.GOLD;
				break;
			case "精铁":
				result = this.Resources.IRON;
				break;
			case "银两":
				result = this.Resources.SILVER;
				break;
			case "竞技币":
				result = this.Resources.ARENA_COIN;
				break;
			case "王者币":
				result = this.Resources.CSKING_COIN;
				break;
			case "远征币":
				result = this.Resources.LONGMARCH_COIN;
				break;
			case "西域币":
				result = this.Resources.XIYU_COIN;
				break;
			default:
				BagItemVo bagItemVo = this.FindBagItem(realName);
				if (bagItemVo != null)
				{
					result = bagItemVo.n;
				}
				break;
			}
			return result;
		}

		public KingAssist.Game.DisplayTaskVo GetTaskVoById(int id)
		{
			KingAssist.Game.DisplayTaskVo result = null;
			lock (this.Tasks)
			{
				if (this.Tasks.ContainsKey(id))
				{
					result = this.Tasks[id];
				}
			}
			return result;
		}

		/// <summary>
		/// Runs on a thread-pool thread and discards any exception, in which case the timer is not
		/// re-armed because that happens only at the end of UpdateCityStatus.
		/// </summary>
		public void CheckCityTimerCallback(object state)
		{
			try
			{
				this.UpdateCityStatus();
			}
			catch (Exception)
			{
			}
		}

		public void UpdateCityStatus()
		{
			int serverSecondTime = this.GetServerSecondTime();
			// Default recheck of 36000 seconds (10 hours) when no attacked city is still
			// preparing.
			int num = 36000;
			foreach (CityInfo cityInfo in this.Cities.m_CityDict.Values)
			{
				if (cityInfo.citySituationVo != null && !string.IsNullOrEmpty(cityInfo.citySituationVo.attCorps))
				{
					// Example: startT 5000 and server second 4700 leave 300, so the city is
					// PREPARING and the timer is set to 300000 ms unless another city starts
					// sooner.
					int num2 = cityInfo.citySituationVo.startT - serverSecondTime;
					if (num2 <= 0)
					{
						cityInfo.citySituationVo.st = "STARTED";
					}
					else
					{
						cityInfo.citySituationVo.st = "PREPARING";
						if (num2 < num)
						{
							num = num2;
						}
					}
				}
			}
			this.m_CheckCityTimer.Change(num * 1000, -1);
		}

		/// <summary>
		/// Unix epoch used by the millisecond and second getters.
		/// </summary>
		public static readonly DateTime BaseDate = new DateTime(1970, 1, 1);

		public static string StateMoving = "MOVING";

		public static string StateParking = "PARKING";

		public static string StateInside = "INSIDE";

		public KingAssist.Game.LoginResponseVo LoginInfo;

		public PlayerResources Resources;

		public ArmyManager ArmyManager = new ArmyManager();

		public MarchManager MarchManager = new MarchManager();

		public BuildingManager BuildingManager = new BuildingManager();

		public HeroManager HeroManager = new HeroManager();

		public EventManager EventManager = new EventManager();

		public KingAssist.Game.FeastInfo m_FeastInfo = new KingAssist.Game.FeastInfo();

		public GNationWarInfo m_NationWarInfo = new GNationWarInfo();

		public List<BagItemVo> Bag;

		public KingAssist.Game.SignInRewardResponseVo m_SighInReward = new KingAssist.Game.SignInRewardResponseVo();

		public CityManager Cities;

		public GDecreeInfo m_DecreeInfo = new GDecreeInfo();

		public string m_guideStep;

		public int m_curChapter;

		public int m_CurCityID;

		public string m_CityState;

		public long m_TimeDis;

		public Dictionary<int, KingAssist.Game.DisplayTaskVo> Tasks;

		public KingAssist.Game.ActivityState ActivityState;

		protected Timer m_CheckCityTimer;
	}
}
