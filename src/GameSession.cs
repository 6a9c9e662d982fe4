/*
 * GameSession holds one logged-in player's state: login data, resources, bag items, cities, tasks
 * and per-feature data, which the worker timers read and update. It keeps a server-clock offset,
 * estimated from one request and reply, and uses it for every time query. The same offset drives a
 * self-rescheduling timer that marks each besieged city as PREPARING or STARTED. BagItems and
 * DisplayTasks are locked on themselves wherever they are read here.
 */
using System;
using System.Collections.Generic;
using KingAssist.Common;
using System.Threading;
using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    class GameSession
    {
        #region 个人数据
        public LoginResponseVo LoginInfo = new LoginResponseVo();
        // 账号信息
        public PlayerResources Resources = new  PlayerResources();
        /// <summary>
        /// Set this through CurrentChapter so that the cities' IsExplored flags are recomputed.
        /// </summary>
        public int m_curChapter = 0;
        public List<BagItemVo> BagItems = new List<BagItemVo>();
        // 城市信息
        public OpenStatus Cities = new  OpenStatus();
        public int m_CurCityID = 1;
        public string m_CityState;

        public string m_guideStep;

        /// <summary>
        /// The city timer is created disarmed (infinite due time and period). It fires only after
        /// UpdateCityStatus has armed it as a one-shot.
        /// </summary>
        private GameSession()
        {
            m_CheckCityTimer = new Timer(CheckCityTimerCallback, this, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// The constructor is private, so instances are created here.
        /// </summary>
        public static GameSession CreateInstance()
        {
            GameSession player = new GameSession();
            return player;
        }

        /// <summary>
        /// This property is write-only. Only an actual change recomputes the flags. Example: with
        /// the chapter set to 3, a city of chapter 4 gets IsExplored false and a city of chapter 3
        /// gets true.
        /// </summary>
        public int CurrentChapter
        {
            set
            {
                if (m_curChapter != value)
                {
                    m_curChapter = value;
                    foreach (CityInfo cityInfo in Cities.m_CityDict.Values)
                    {
                        cityInfo.IsExplored = m_curChapter >= cityInfo.chapter;
                    }
                }
            }
        }
        #endregion 个人数据

        #region 扩展模块数据
        public DuplicateManager Duplicates = new DuplicateManager();
        public EmailInbox Inbox = new EmailInbox();
        public BuildingData Buildings = new BuildingData();
        public HeroCollection Heroes = new HeroCollection();

        //三国无双数据
        public CorpsState Corps = new CorpsState();

        // 盛大宴会数据
        public ActionLimitInfo m_FeastInfo = new ActionLimitInfo();
        // 王者争夺数据
        public GNationWarInfo m_NationWarInfo = new GNationWarInfo();
        // 签到数据
        public SignInRewardResponseVo m_SighInReward = new SignInRewardResponseVo();
        // 猛将诏书数据
        public GDecreeInfo m_DecreeInfo = new GDecreeInfo();

        // 世界BOSS数据
        public BossWarInfoResponseVo m_BossWarOpenInfo = new BossWarInfoResponseVo();
        #endregion 扩展模块数据

        /// <summary>
        /// This is the Unix epoch. Subtracting it from DateTime.UtcNow gives milliseconds since the
        /// epoch on the local clock.
        /// </summary>
        public static readonly DateTime BaseDate = new DateTime(1970, 1, 1);
        #region 其他数据
        public long m_TimeDis = 0;    // 服务器比本地快多长时间（ 单位 : ms ）

        /// <summary>
        /// clientTime is the local epoch-ms value from before the request, and serverTime is the
        /// server's timestamp. Half of the elapsed time is subtracted from serverTime. Example:
        /// clientTime 1000, now 1200, serverTime 5000 gives newServerTime 4900 and m_TimeDis 3700.
        /// </summary>
        public void AdjustTime(long clientTime, long serverTime)
        {
            TimeSpan t = DateTime.UtcNow - BaseDate;
            long utcMsTime = (long)t.TotalMilliseconds;
            long newServerTime = serverTime - (utcMsTime - clientTime) / 2;
            m_TimeDis = newServerTime - utcMsTime;
        }

        /// <summary>
        /// Returns epoch milliseconds on the server clock. It is the same base as the city start
        /// times once they are divided by 1000.
        /// </summary>
        public long GetServerTimeMillis()
        {
            TimeSpan t = DateTime.UtcNow - BaseDate;
            long utcMsTime = (long)t.TotalMilliseconds + m_TimeDis;
            return utcMsTime;
        }

        /// <summary>
        /// Truncates to whole seconds. UpdateCityStatus compares startT against this value.
        /// </summary>
        public int GetServerSecondTime()
        {
            TimeSpan t = DateTime.UtcNow - BaseDate;
            long utcMsTime = (long)t.TotalMilliseconds + m_TimeDis;
            return (int)(utcMsTime / 1000);
        }

        /// <summary>
        /// AddMilliseconds keeps DateTimeKind.Utc, so the result is marked UTC but shifted by the
        /// offset.
        /// </summary>
        public DateTime GetServerDateTime()
        {
            DateTime serverTime = DateTime.UtcNow.AddMilliseconds(m_TimeDis);
            return serverTime;
        }

        /// <summary>
        /// Adds a fixed 8 hours with no daylight-saving rule. The returned value still has Kind
        /// Utc.
        /// </summary>
        public DateTime GetBeijingServerDateTime()
        {
            DateTime serverTimeBeijing;

            DateTime u = DateTime.UtcNow;
            serverTimeBeijing = u.AddHours(8).AddMilliseconds(m_TimeDis);
            return serverTimeBeijing;
        }

        /// <summary>
        /// Counts buildings whose LevelEndTime lies after the current server time. LevelEndTime
        /// must therefore be in epoch milliseconds. The buildingVos list is read without a lock.
        /// </summary>
        public int CountUpgradingBuildings()
        {
            int building = 0;

            long curTime = GetServerTimeMillis();

            foreach (BuildingInfoVo vo in Buildings.buildingVos)
            {
                if (vo.LevelEndTime > curTime)
                {
                    building++;
                }
            }

            return building;
        }

        /// <summary>
        /// A linear search under the list lock that returns the first item with an equal realName,
        /// or null if none matches.
        /// </summary>
        public BagItemVo FindBagItemByName(string name)
        {
            BagItemVo itemVo = null;

            lock (BagItems)
            {
                foreach (BagItemVo item in BagItems)
                {
                    if (item.realName == name)
                    {
                        itemVo = item;
                        break;
                    }
                }
            }
            return itemVo;
        }

        /// <summary>
        /// Fixed names map to resource counters, and any other name falls back to the bag item's
        /// count n. An unknown or absent item returns 0, the same as an item with a count of zero.
        /// </summary>
        public int GetResourceAmount(string realName)
        {
            int retValue = 0;

            switch (realName)
            {
                case "经验":
                case "主公经验":
                    {
                        retValue = Resources.EXP;
                    }
                    break;
                case "功勋":
                    {
                        retValue = Resources.EXPLOIT;
                    }
                    break;
                case "粮草":
                    {
                        retValue = Resources.FOOD;
                    }
                    break;
                case "黄金":
                    {
                        retValue = Resources.GOLD;
                    }
                    break;
                case "精铁":
                    {
                        retValue = Resources.IRON;
                    }
                    break;
                case "银两":
                    {
                        retValue = Resources.SILVER;
                    }
                    break;
                case "竞技币":
                    {
                        retValue = Resources.ARENA_COIN;
                    }
                    break;
                case "王者币":
                    {
                        retValue = Resources.CSKING_COIN;
                    }
                    break;
                case "远征币":
                    {
                        retValue = Resources.LONGMARCH_COIN;
                    }
                    break;
                case "西域币":
                    {
                        retValue = Resources.XIYU_COIN;
                    }
                    break;
                default:
                    {
                        BagItemVo itemVo = FindBagItemByName(realName);
                        if (itemVo != null)
                        {
                            retValue = itemVo.n;
                        }
                    }
                    break;
            }
            return retValue;
        }
        #endregion 其他数据
        #region 任务数据

        /// <summary>
        /// Keyed by task id. TaskAutoClaimer and GetTaskVoById lock the dictionary itself, and
        /// other writers must do the same.
        /// </summary>
        public Dictionary<Int32, DisplayTaskVo> DisplayTasks = new Dictionary<Int32, DisplayTaskVo>();

        /// <summary>
        /// Returns null when the id is absent. The lookup and the read happen under one lock.
        /// </summary>
        public DisplayTaskVo GetTaskVoById(Int32 id)
        {
            DisplayTaskVo task = null;

            lock (DisplayTasks)
            {
                if (DisplayTasks.ContainsKey(id))
                    task = DisplayTasks[id];
            }

            return task;
        }
        #endregion

        #region  城市信息自动更新
        public KingAssist.Game.TaskState Tasks = new KingAssist.Game.TaskState();

        protected System.Threading.Timer m_CheckCityTimer;

        public static string StateMoving = "MOVING";
        public static string StateParking = "PARKING";
        public static string StateInside = "INSIDE";

        /// <summary>
        /// Runs on a thread-pool thread. If UpdateCityStatus throws before its final Change, the
        /// exception is dropped and the timer stays unarmed until UpdateCityStatus runs again.
        /// </summary>
        public void CheckCityTimerCallback(object state)
        {
            try
            {
                UpdateCityStatus();
            }
            catch (Exception)
            { }
        }

        public void UpdateCityStatus()
        {
            int curTime = GetServerSecondTime();
            // The default recheck interval is 36000 seconds, which is 10 hours, used when no siege
            // is pending.
            int nextCheckTime = 3600 * 10;
            foreach (CityInfo cityInfo in Cities.m_CityDict.Values)
            {
                if (cityInfo.citySituationVo != null && !string.IsNullOrEmpty(cityInfo.citySituationVo.attCorps))    //类型攻城, 且正在攻城
                {
                    // Example: startT 1000 and a current time of 940 give 60. The city becomes
                    // PREPARING, and the timer is set to 60000 ms unless another siege starts
                    // sooner.
                    int time = cityInfo.citySituationVo.startT - curTime;
                    if (time <= 0)
                    {
                        cityInfo.citySituationVo.st = "STARTED";
                        continue;
                    }

                    cityInfo.citySituationVo.st = "PREPARING";
                    if (time < nextCheckTime)
                    {
                        nextCheckTime = time;
                    }
                }
            }

            // The timer is one-shot (period Infinite). Each callback reschedules for the nearest
            // pending siege start.
            m_CheckCityTimer.Change(nextCheckTime * 1000, Timeout.Infinite);
        }
        #endregion 城市信息自动更新
    }
}
