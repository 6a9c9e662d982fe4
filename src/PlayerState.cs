/*
 * Holds the logged-in player's state: login data, resources, bag, city map, tasks and formations,
 * plus managers and info objects created with the instance. Server time is kept as an offset,
 * m_TimeDis, from local UTC. AdjustTime sets the offset, and all the Get*Time methods and the
 * city-status timer read it. A one-shot Timer, created disarmed, runs UpdateCityStatus, which
 * recomputes each contested city's state and re-arms the timer for the nearest upcoming start.
 * Readers here lock BagItems and TaskVoList, and TaskTraceRefresher takes the same TaskVoList
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using KingAssist.Game;

namespace KingAssist
{
    class PlayerState
    {
        public LoginResponseVo LoginInfo;
        public YResourceBase Resource;
        public List<BagItemVo> BagItems;
        public CityMap Map;
        public string m_guideStep;
        public int m_curChapter;
        public int m_CurCityID;
        public string m_CityState;
        public long m_TimeDis;
        public Dictionary<int, DisplayTaskVo> TaskVoList;
        public FormationRegistry Formations;
        /// <summary>
        /// Created with a due time of -1, so it does not fire until UpdateCityStatus calls Change.
        /// </summary>
        protected Timer m_CheckCityTimer;
        public DuplicateInfoManager m_DuplicateTeamInfo = new DuplicateInfoManager();
        public PlayerDataManager DataManager = new PlayerDataManager();
        public ManorBuildingManager Buildings = new ManorBuildingManager();
        public PlayerRecordManager RecordManager = new PlayerRecordManager();
        public CorpsManager Corps = new CorpsManager();
        public RefreshTimesVo m_FeastInfo = new RefreshTimesVo();
        public GNationWarInfo m_NationWarInfo = new GNationWarInfo();
        public SignInRewardResponseVo m_SighInReward = new SignInRewardResponseVo();
        public GDecreeInfo m_DecreeInfo = new GDecreeInfo();
        public BossWarInfoResponseVo m_BossWarOpenInfo = new BossWarInfoResponseVo();
        public List<ViewCountryVo> CountryList = new List<ViewCountryVo>();
        public GEscortInfo m_EscortInfo = new GEscortInfo();
        public EmailInbox m_EmailInfo = new EmailInbox();

        /// <summary>
        /// Unix epoch; the time values here are milliseconds since this date.
        /// </summary>
        public static readonly DateTime BaseDate = new DateTime(1970, 1, 1);
        public static string StateMoving = "MOVING";
        public static string StateParking = "PARKING";
        public static string StateInside = "INSIDE";

        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private PlayerState()
        {
            LoginInfo = new LoginResponseVo();
            Resource = new YResourceBase();
            Map = new CityMap();
            TaskVoList = new Dictionary<int, DisplayTaskVo>();
            Formations = new FormationRegistry();
            BagItems = new List<BagItemVo>();
            // Starts at city 1 until something else sets it.
            m_CurCityID = 1;
            m_CheckCityTimer = new Timer(new TimerCallback(CheckCityTimerCallback), this, -1, -1);
        }

        public static PlayerState Create()
        {
            return new PlayerState();
        }

        /// <summary>
        /// Setter only, and setting the same value does nothing. A change sets each city's
        /// IsExplored to whether the chapter has reached that city's chapter. Example: chapter 3
        /// marks cities of chapters 1 to 3 explored and clears the flag on chapter 4 and above.
        /// </summary>
        public int CurChapter
        {
            set
            {
                if (m_curChapter != value)
                {
                    m_curChapter = value;
                    foreach (CityInfo city in Map.m_CityDict.Values)
                    {
                        city.IsExplored = m_curChapter >= city.chapter;
                    }
                }
            }
        }

        /// <summary>
        /// Halves the round trip (now minus clientTime), subtracts it from serverTime, and stores
        /// the difference from local now. Example: clientTime 1000, now 1200 and serverTime 5000
        /// give server 4900 and m_TimeDis 3700.
        /// </summary>
        public void AdjustTime(long clientTime, long serverTime)
        {
            TimeSpan span = DateTime.UtcNow - BaseDate;
            long now = (long)span.TotalMilliseconds;
            long server = serverTime - (now - clientTime) / 2L;
            m_TimeDis = server - now;
        }

        public long GetServerTime()
        {
            // Local UTC milliseconds since 1970 plus the stored offset.
            TimeSpan span = DateTime.UtcNow - BaseDate;
            return (long)span.TotalMilliseconds + m_TimeDis;
        }

        public int GetServerSecondTime()
        {
            TimeSpan span = DateTime.UtcNow - BaseDate;
            long time = (long)span.TotalMilliseconds + m_TimeDis;
            // Truncates to whole seconds, then narrows to int.
            return (int)(time / 1000L);
        }

        public DateTime GetServerDateTime()
        {
            // Same offset as GetServerTime, but kept as a UTC DateTime.
            return DateTime.UtcNow.AddMilliseconds(m_TimeDis);
        }

        public DateTime GetBeijingServerDateTime()
        {
            DateTime utcNow = DateTime.UtcNow;
            // Adds a fixed eight hours, with no daylight-saving rule, before applying the offset.
            return utcNow.AddHours(8d).AddMilliseconds(m_TimeDis);
        }

        public int GetUpgradingBuildingCount()
        {
            int count = 0;
            // A building counts while its LevelEndTime, in server milliseconds, is still in the
            // future.
            long now = GetServerTime();
            foreach (ManorBuilding building in Buildings.buildingVos)
            {
                if (building.LevelEndTime > now)
                {
                    count++;
                }
            }
            return count;
        }

        public BagItemVo GetBagItemByName(string name)
        {
            BagItemVo result = null;
            // Returns the first item whose realName matches, or null; the lock keeps the list
            // stable during the scan.
            lock (BagItems)
            {
                foreach (BagItemVo item in BagItems)
                {
                    if (item.realName == name)
                    {
                        result = item;
                        break;
                    }
                }
            }
            return result;
        }

        public int GetItemCount(string realName)
        {
            int count = 0;
            BagItemVo item;
            // Currency labels map to Resource fields, and the first two labels both return EXP.
            // Any other name is looked up in the bag by realName and gives 0 when absent.
            switch (realName)
            {
                case "经验":
                case "主公经验":
                    count = Resource.EXP;
                    break;
                case "功勋":
                    count = Resource.EXPLOIT;
                    break;
                case "粮草":
                    count = Resource.FOOD;
                    break;
                case "黄金":
                    count = Resource.GOLD;
                    break;
                case "精铁":
                    count = Resource.IRON;
                    break;
                case "银两":
                    count = Resource.SILVER;
                    break;
                case "竞技币":
                    count = Resource.ARENA_COIN;
                    break;
                case "王者币":
                    count = Resource.CSKING_COIN;
                    break;
                case "远征币":
                    count = Resource.LONGMARCH_COIN;
                    break;
                case "西域币":
                    count = Resource.XIYU_COIN;
                    break;
                default:
                    item = GetBagItemByName(realName);
                    if (item != null)
                    {
                        count = item.Number;
                    }
                    break;
            }
            return count;
        }

        public DisplayTaskVo GetTaskVoById(int id)
        {
            DisplayTaskVo task = null;
            // Returns null when the id is not in the dictionary.
            lock (TaskVoList)
            {
                if (TaskVoList.ContainsKey(id))
                {
                    task = TaskVoList[id];
                }
            }
            return task;
        }

        public void CheckCityTimerCallback(object state)
        {
            // Any exception from UpdateCityStatus is caught here, so it never escapes the timer
            // thread. In that case Change is not reached, and the timer is not re-armed.
            try
            {
                UpdateCityStatus();
            }
            catch (Exception)
            {
            }
        }

        public void UpdateCityStatus()
        {
            int now = GetServerSecondTime();
            // Seconds until the next check; 36000 (ten hours) is used when no city is preparing.
            int nextCheck = 36000;
            int left;
            foreach (CityInfo city in Map.m_CityDict.Values)
            {
                // Only cities with a situation record and a non-empty attCorps are updated.
                if (city.citySituationVo != null && !string.IsNullOrEmpty(city.citySituationVo.attCorps))
                {
                    // Example: startT 1000 and now 940 give left 60, so the city is PREPARING and
                    // the next check comes in 60 seconds unless another city starts sooner.
                    left = city.citySituationVo.startT - now;
                    if (left <= 0)
                    {
                        city.citySituationVo.st = "STARTED";
                    }
                    else
                    {
                        city.citySituationVo.st = "PREPARING";
                        if (left < nextCheck)
                        {
                            nextCheck = left;
                        }
                    }
                }
            }
            // One-shot re-arm in milliseconds; a period of -1 disables repeats.
            m_CheckCityTimer.Change(nextCheck * 1000, -1);
        }

        public int GetCountryId()
        {
            // Returns 0 when the player has joined no corps, and also when no listed country
            // contains that corps.
            if (Corps.JoinedCorps == null)
            {
                return 0;
            }
            int countryId = 0;
            bool found;
            ViewCountryCorpsVo corps;
            foreach (ViewCountryVo country in CountryList)
            {
                if (country.corpsList != null)
                {
                    found = false;
                    foreach (object o in country.corpsList)
                    {
                        corps = o as ViewCountryCorpsVo;
                        // Countries with a null corpsList are skipped; the first country
                        // containing the joined corps id wins.
                        if (corps.corpsId == Corps.JoinedCorps.corpsId)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        countryId = country.countryId;
                        break;
                    }
                }
            }
            return countryId;
        }
    }
}
