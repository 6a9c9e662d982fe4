/*
 * Keeps the player's manor buildings, models the world city map, sends world and city requests,
 * filters heroes and reads binary config tables. Manor responses merge into one list of buildings
 * keyed by plot field, and each upgrade deadline is measured from the time of the update that
 * carried it. City entries are built once from config, then change their open state through
 * setters that spread each change to linked cities. A path search uses scratch fields on every
 * city. Server handlers write world and ownership data into the same city entries that the
 * territory queries read. Config loaders read fixed-order binary records until the stream is used
 * up.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO.Compression;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using AxShockwaveFlashObjects;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using System.ComponentModel.Design;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    //FILE:scripts/rvo/displayVoFolder/DisplayManorBuildingVo.as
    class DisplayManorBuildingVo : KingAssist.FrameWork.JsonModel
    {
        /// <summary>
        /// Plot number of the building; ManorBuildingManager matches incoming updates to stored
        /// buildings by this value alone.
        /// </summary>
        public int field = 0;

        /// <summary>
        /// The new modifier hides a same-named member of the base model. A value above zero means a
        /// hero is stationed here, and the manager then records the hero under this index.
        /// </summary>
        new public int heroIndex = 0;

        new public int leftSeconds = 0;

        public int level = 0;

        /// <summary>
        /// Seconds from the update that carried this record until the upgrade ends; above zero
        /// means an upgrade is running.
        /// </summary>
        public int levelSeconds = 0;

        public int produceSeconds = 0;

        public int products = 0;

        public string type = null;

        public DisplayManorBuildingVo()
        {
        }
    }
}

namespace KingAssist
{
    /// <summary>
    /// 对应于DisplayManorBuildingVo的类
    /// </summary>
    class ManorBuilding : KingAssist.Game.DisplayManorBuildingVo
    {
        /// <summary>
        /// 下次升级的时间
        /// </summary>
        public long LevelEndTime
        {
            // Deadline on the same clock as lastUpdateTime, with seconds converted to
            // milliseconds. Example: lastUpdateTime 1,000,000 and levelSeconds 30 give 1,030,000.
            get
            {
                // Only meaningful after lastUpdateTime has been stamped by the manager; with the
                // default 0 the result is just the duration in milliseconds.
                return lastUpdateTime + levelSeconds * 1000;
            }
        }

        /// <summary>
        /// 下一次升级目标的等级，pk里面需要用此字段
        /// </summary>
        public int upTargetLevel;

        /// <summary>
        /// 该建筑的更新时间
        /// </summary>
        public long lastUpdateTime = 0;

        public string BuildingName
        {
            get
            {
                // Resolved on every read from type, so it follows any later change that
                // CopyMatchingMembers makes to type.
                return KingAssist.Game.BuildingNames.getBuildNameByType(type);
            }
        }

        public ManorBuilding(KingAssist.Game.DisplayManorBuildingVo manorVo)
        {
            // Copies the received fields into this wrapper. lastUpdateTime and upTargetLevel are
            // left for the caller to set.
            KingAssist.Game.GameUtils.CopyMatchingMembers(manorVo, this);
        }
    }

    /// <summary>
    /// Holds the manor state rebuilt from a full produce response and then patched by
    /// single-building updates. Buildings are merged in place by field, so existing ManorBuilding
    /// objects keep their identity and their upTargetLevel across refreshes.
    /// </summary>
    class ManorBuildingManager
    {
        /// <summary>
        /// Queue count taken from the num value of the last full response.
        /// </summary>
        public int queueNum;

        /// <summary>
        /// Plot numbers from the last full response; cleared and refilled on every call to
        /// UpdateFromResponse.
        /// </summary>
        public List<int> fiefFloors = new List<int>();

        /// <summary>
        /// Used as the lock object by both update methods; the lookup methods below read it without
        /// taking the lock.
        /// </summary>
        public List<ManorBuilding> buildingVos = new List<ManorBuilding>();

        public List<KingAssist.Game.ProduceBuildingIncPercentVo> bldAdditions = new List<KingAssist.Game.ProduceBuildingIncPercentVo>();

        /// <summary>
        /// Heroes stationed in buildings, keyed by heroIndex; every entry is built with type 1.
        /// </summary>
        public Dictionary<int, KingAssist.Game.SCManorHeroVo> HeroesByIndex = new Dictionary<int, KingAssist.Game.SCManorHeroVo>();

        /// <summary>
        /// Returns the first building whose type is exactly "OFFICE", or null when none has been
        /// received yet.
        /// </summary>
        public ManorBuilding GetOfficeBuildingVo()
        {
            ManorBuilding officeVo = null;
            foreach (ManorBuilding buildingVo in  buildingVos)
            {
                if (buildingVo.type == "OFFICE")
                {
                    officeVo = buildingVo;
                    break;
                }
            }
            return officeVo;
        }

        /// <summary>
        /// Linear search by plot number; returns the first match or null.
        /// </summary>
        public ManorBuilding GetBuildingByField(int nField)
        {
            ManorBuilding findBuildVo = null;
            foreach (ManorBuilding buildingVo in buildingVos)
            {
                if (buildingVo.field == nField)
                {
                    findBuildVo = buildingVo;
                    break;
                }
            }
            return findBuildVo;
        }

        /// <summary>
        /// lUpdateTime is stamped on every building in the response, so LevelEndTime for all of
        /// them counts from the same instant.
        /// </summary>
        public void UpdateFromResponse(KingAssist.Game.ManorProduceResponseVo respVo, long lUpdateTime)
        {
            // Floors and heroes are fully replaced, but buildings are merged, so a building
            // missing from this response keeps its old data.
            fiefFloors.Clear();
            HeroesByIndex.Clear();

            if (respVo.fields != null)
            {
                foreach (object fild in respVo.fields)
                {
                    // Unboxing cast, so each entry must be a boxed int or the cast throws.
                    fiefFloors.Add((int)fild);
                }
            }

            if (respVo.buildings != null)
            {
                // Only the building merge is locked; the floor, hero and addition lists are
                // changed outside the lock.
                lock (buildingVos)
                {
                    bool bFind;
                    foreach (object building in respVo.buildings)
                    {
                        bFind = false;
                        // Each entry is expected to be a DisplayManorBuildingVo; the loop then
                        // reads bld.field directly.
                        KingAssist.Game.DisplayManorBuildingVo bld = building as KingAssist.Game.DisplayManorBuildingVo;
                        foreach (ManorBuilding buildingVo in buildingVos)
                        {
                            if (buildingVo.field == bld.field)
                            {
                                // Overwrites the matching fields of the stored building, but
                                // upTargetLevel and lastUpdateTime are kept unless set below.
                                KingAssist.Game.GameUtils.CopyMatchingMembers(bld, buildingVo);
                                buildingVo.lastUpdateTime = lUpdateTime;
                                // Moves the target up only when an upgrade is running and the
                                // stored target no longer lies above the current level. Example:
                                // level 4, target 0 and levelSeconds 120 give target 5; a target
                                // already at 6 stays 6.
                                if (buildingVo.levelSeconds > 0 && buildingVo.upTargetLevel <= buildingVo.level)
                                {
                                    buildingVo.upTargetLevel = buildingVo.level + 1;
                                }
                                bFind = true;
                                break;
                            }
                        }

                        // A field not seen before becomes a new ManorBuilding with the same
                        // timestamp and target rule.
                        if (!bFind)
                        {
                            ManorBuilding tmpBuildVo = new ManorBuilding(bld);
                            tmpBuildVo.lastUpdateTime = lUpdateTime;
                            if (tmpBuildVo.levelSeconds > 0 && tmpBuildVo.upTargetLevel <= tmpBuildVo.level)
                            {
                                tmpBuildVo.upTargetLevel = tmpBuildVo.level + 1;
                            }
                            buildingVos.Add(tmpBuildVo);
                        }
                        // Dictionary.Add throws if two buildings in one response carry the same
                        // heroIndex, because the map was cleared above.
                        if (bld.heroIndex > 0)
                        {
                            KingAssist.Game.SCManorHeroVo heroVo = new KingAssist.Game.SCManorHeroVo();
                            heroVo.field = bld.field;
                            heroVo.heroIndex = bld.heroIndex;
                            heroVo.type = 1;
                            HeroesByIndex.Add(heroVo.heroIndex, heroVo);
                        }
                    }

                }

            }

            // Replaced on every full response; an entry of another type is stored as null by the
            // as cast.
            bldAdditions.Clear();
            if (respVo.incpercent != null)
            {
                foreach (object incpercent in respVo.incpercent)
                {
                    bldAdditions.Add(incpercent as ProduceBuildingIncPercentVo);
                }
            }
            

            queueNum = respVo.num;
        }

        /// <summary>
        /// 收到的单个建筑的信息
        /// </summary>
        /// <param name="buildVo"></param>
        public void UpdateBuilding(KingAssist.Game.DisplayManorBuildingVo buildVo, long lUpdateTime)
        {
            // A null update is ignored. An update whose field matches no stored building is
            // ignored too, so new buildings only arrive through full responses.
            if (buildVo == null)
            {
                return;
            }
            // Takes the same lock as UpdateFromResponse so the two merges do not interleave on the
            // building list.
            lock (buildingVos)
            {
                for (int i = 0; i < buildingVos.Count; i++)
                {
                    if (buildingVos[i].field == buildVo.field)
                    {
                        KingAssist.Game.GameUtils.CopyMatchingMembers(buildVo, buildingVos[i]);
                        buildingVos[i].lastUpdateTime = lUpdateTime;
                        // Same target rule as the full update: while levelSeconds is above zero,
                        // the target stays at least one level above the current level.
                        if (buildingVos[i].levelSeconds > 0 && buildingVos[i].upTargetLevel <= buildingVos[i].level)
                        {
                            buildingVos[i].upTargetLevel = buildingVos[i].level + 1;
                        }
                        // Unlike the full update, this adds a hero only if the index is absent, so
                        // an existing entry is never replaced and no duplicate error can occur.
                        // Heroes who have left are not removed here.
                        if (buildVo.heroIndex > 0 && !HeroesByIndex.ContainsKey(buildVo.heroIndex))
                        {
                            KingAssist.Game.SCManorHeroVo heroVo = new KingAssist.Game.SCManorHeroVo();
                            heroVo.field = buildVo.field;
                            heroVo.heroIndex = buildVo.heroIndex;
                            heroVo.type = 1;
                            HeroesByIndex.Add(buildVo.heroIndex, heroVo);
                        }
                        break;
                    }
                }

            }
               
        }

    }
}


namespace KingAssist
{
    /// <summary>
    /// One directed edge of the city graph: the destination, its length used as search cost, and
    /// the path text, which is null on reverse edges created by CityMap.Init.
    /// </summary>
    class PathInfo
    {
        public CityInfo ToCity = null;
        public int Length;
        public string Path;

        public PathInfo(CityInfo city, int l, string p)
        {
            this.ToCity = city;
            this.Length = l;
            this.Path = p;
        }
    }

    /// <summary>
    /// Node of the world map. It joins config data, open-state tracking, server ownership data,
    /// search keywords and scratch fields used by the path search.
    /// </summary>
    class CityInfo
    {
        public const int CITY_ID_LUOYANG = 1;
        public const int CITY_ID_XIONGNU = 129;

        public int id;
        public string name;
        public int x;
        public int y;
        /// <summary>
        /// Outgoing edges; CityMap.Init adds both directions for every configured path, so links
        /// are symmetric.
        /// </summary>
        public List<PathInfo> linkCitys;

        /// <summary>
        /// Written directly by CityMap.Init without a refresh; the OpenProgress setter is the route
        /// that also recomputes open status.
        /// </summary>
        public int openProgress;
        public int OpenProgress
        {
            set
            {
                openProgress = value;
                refreshOpenStatus();
            }
        }

        /// <summary>
        /// One of the CityMap OPEN_ values once refreshOpenStatus has run; it stays 0 until a
        /// setter triggers the first refresh.
        /// </summary>
        public int openStatus;

        /// <summary>
        /// One entry per opening step; its count is the progress needed to reach world state, and
        /// its first entry names the prerequisite city.
        /// </summary>
        public List<KingAssist.Config.OpenCityConfig> openCityConfigs;

        /// <summary>
        /// Prerequisite city taken from the first opening config; nextCityInfo is the reverse
        /// pointer set on that city.
        /// </summary>
        public CityInfo preCityInfo;

        public CityInfo nextCityInfo;

        public int chapter;

        public bool isExplored;
        /// <summary>
        /// Setting exploration also recomputes the open state, which can clear the cloud status.
        /// </summary>
        public bool IsExplored
        {
            set
            {
                isExplored = value;
                refreshOpenStatus();
            }
        }

        public KingAssist.Game.CitySituationVo citySituationVo;
        public KingAssist.Config.CityConfig cityConfig;
        private string SearchKey = string.Empty;

        public CityInfo()
        {
            linkCitys = new List<PathInfo>();
        }

        /// <summary>
        /// Checks the cases in order: full progress, unexplored, no prerequisite, prerequisite
        /// state. Progress wins over exploration, so a fully opened city is world state even when
        /// unexplored.
        /// </summary>
        public void refreshOpenStatus()
        {
            int newOpenStatus =0;

            // With no opening configs the count is 0, so any progress of 0 or more makes the city
            // world state at once.
            int count = openCityConfigs == null ? 0 : openCityConfigs.Count;
            // Example: three configs and progress 3 give world state; progress 2 falls through to
            // the checks below.
            if (openProgress >= count)
            {
                newOpenStatus = CityMap.OPEN_WORLD_STATE;
            }
            else if(!isExplored)
            {
                // An unexplored city that is not fully opened counts as hidden by cloud.
                newOpenStatus = CityMap.OPEN_DISABLE_CLOUD;
            }
            else if (preCityInfo == null)
            {
                // The city whose id equals FIRST_CITY_ID can open without a prerequisite or
                // neighbour.
                if (id == CityMap.FIRST_CITY_ID)
                {
                    newOpenStatus = CityMap.OPEN_ENABLE;
                }
                else
                {
                    newOpenStatus = CityMap.OPEN_DISABLE_ROAD;

                    // Any other city without a prerequisite can open once at least one linked city
                    // has reached world state.
                    foreach (PathInfo pInfo in linkCitys)
                    {
                        if (pInfo.ToCity.openStatus == CityMap.OPEN_WORLD_STATE)
                        {
                            newOpenStatus = CityMap.OPEN_ENABLE;
                            break;
                        }
                    }
                }
            }
            else
            {
                // With a prerequisite, the city can open only when that prerequisite city is
                // already in world state.
                if (preCityInfo.openStatus != CityMap.OPEN_WORLD_STATE)
                {
                    newOpenStatus = CityMap.OPEN_DISABLE_ROAD;
                }
                else
                {
                    newOpenStatus = CityMap.OPEN_ENABLE;
                }
            }

            int oldStatus = openStatus;
            openStatus = newOpenStatus;
            // Neighbours and the dependent next city are refreshed only when this status changed,
            // so propagation stops at cities whose result stays the same.
            if (oldStatus != openStatus)
            {
                //同时更新链接的城池
                foreach (PathInfo pInfo in linkCitys)
                {
                    // Needed because a neighbour without a prerequisite depends on whether any
                    // linked city is in world state.
                    pInfo.ToCity.refreshOpenStatus();
                }

                // The dependent city's road status follows this city's world state, so it must be
                // recomputed here.
                if (nextCityInfo != null)
                {
                    nextCityInfo.refreshOpenStatus();
                }
            }
        }

        /// <summary>
        /// Adds only the edge out of this city; the caller adds the reverse edge itself.
        /// </summary>
        public void linkTo(CityInfo linkcity, int len, string path)
        {
            linkCitys.Add(new PathInfo(linkcity, len, path));
        }

        /***********************************FindPath***********************/

        public CityInfo Parent = null;
        /// <summary>
        /// Length of the single link by which SearchPath reached this city, not the total distance
        /// from the start.
        /// </summary>
        public int Cost = 0;
        public bool IsChecked = false;

        /// <summary>
        /// Clears this city's search scratch state; SearchPath calls it on every city before it
        /// begins, and a search overwrites these fields, so two searches must not run at once.
        /// </summary>
        public void reset()
        {
            IsChecked = false;
            Parent = null;
            Cost = 0;
        }

        /// <summary>
        /// Marks the city visited, records the city it was reached from and the link length, and
        /// returns itself so the search can enqueue it in one expression.
        /// </summary>
        public CityInfo pathCheck(CityInfo parent, int cost)
        {
            Parent = parent;
            IsChecked = true;
            Cost = cost;
            return this;
        }

        /// <summary>
        /// Must run after OwerHero and Product1RealName are set, since it reads them; CityMap.Init
        /// calls it last for that reason.
        /// </summary>
        public void InitSpellCode()
        {
            List<string> keys = new List<string>();
            keys.Add(CommonAPI.Utilities.SpellCodeHelper.ToSpellCode(this.name, CommonAPI.Utilities.AccessMode.Read));
            if(!string.IsNullOrEmpty(OwerHero))
            {
                keys.Add(CommonAPI.Utilities.SpellCodeHelper.ToSpellCode(this.OwerHero, CommonAPI.Utilities.AccessMode.Read));
            }

            if (!string.IsNullOrEmpty(Product1RealName))
            {
                keys.Add(CommonAPI.Utilities.SpellCodeHelper.ToSpellCode(this.Product1RealName, CommonAPI.Utilities.AccessMode.Read));
            }

            // The spell codes of name, owner hero and product are joined with commas into the
            // single search string.
            SearchKey = string.Join(",", keys.ToArray());
        }

        public bool ContainKeyword(string keyWord)
        {
            // Spell-code keys are matched without regard to case; the raw texts below use the
            // default IndexOf comparison.
            if (SearchKey.IndexOf(keyWord, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
            else if (this.name.IndexOf(keyWord) >= 0)
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(OwerHero) && OwerHero.IndexOf(keyWord) >= 0)
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(Product1RealName) && Product1RealName.IndexOf(keyWord) >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Owner hero name from the minju hero config, or null when the city has none.
        /// </summary>
        public string OwerHero = null;
        /// <summary>
        /// Display name of the first product item, or the raw product id when no item config
        /// matches it.
        /// </summary>
        public string Product1RealName = null;
        /// <summary>
        /// Colour index of the product item's quality; stays 0 when the product id has no item
        /// config.
        /// </summary>
        public int ProductQuality = 0;

        //命名为随机战征 只是为了传类型
        public string getWarType()
        {
            // Fixed ids are checked first, then the size name, so the cities with ids 129 and 1
            // never reach the cityConfig test. Other cities need cityConfig to be set.
            if (id == CITY_ID_XIONGNU)
            {
                return "NORTH_WAR";
            }
            else if (id == CITY_ID_LUOYANG)
            {
                return "LUOYANG_WAR";
            }
            else if (cityConfig.sizeName == "都城" || cityConfig.sizeName == "关城")
            {
                return "DABENYING_WAR";
            }
            else
            {
                return "NATIONAL_WAR";
            }
        }

        public bool IsPersonalWarCity
        {
            get
            {
                // True exactly when getWarType would return "NATIONAL_WAR"; the two checks must be
                // kept in step.
                return !(id == CITY_ID_XIONGNU || id == CITY_ID_LUOYANG || cityConfig.sizeName == "都城" || cityConfig.sizeName == "关城");
            }
        }
    }

    /// <summary>
    /// Orders cities by ascending Cost, the length of the link each was reached by; SearchPath uses
    /// it to sort each round of its queue.
    /// </summary>
    class CostSortComparer : IComparer<CityInfo>
    {

        #region IComparer<CityInfo> 成员

        public int Compare(CityInfo x, CityInfo y)
        {
            return x.Cost - y.Cost;
        }

        #endregion
    }

    class CityMap
    {
        /// <summary>
        /// Id of the city that may open with no prerequisite and no open neighbour;
        /// refreshOpenStatus reads it.
        /// </summary>
        public static int FIRST_CITY_ID = 1;

        /// <summary>
        /// 道路未开放
        /// </summary>
        public static int OPEN_DISABLE_ROAD = 1;
        /// <summary>
        /// 云端挡住
        /// </summary>
        public static int OPEN_DISABLE_CLOUD = 2;
        /// <summary>
        /// 可以开放
        /// </summary>
        public static int OPEN_ENABLE = 10;
        /// <summary>
        /// 担下政权
        /// </summary>
        public static int OPEN_WORLD_STATE = 20;

        /// <summary>
        /// All cities by id, filled once by Init; world handlers and the queries below index into
        /// it directly.
        /// </summary>
        public Dictionary<int, CityInfo> m_CityDict;

        public CityMap()
        {
            m_CityDict = new Dictionary<int, CityInfo>();
        }

        /// <summary>
        /// Builds every city from config in three passes: create the nodes, link prerequisites,
        /// then add edges. Each pass needs the nodes from the first one to exist.
        /// </summary>
        public void Init(KingAssist.Config.ConfigManager cfgManager)
        {
            // For each city the position config and world cloud entry must exist, since their
            // fields are read without a null check.
            List<KingAssist.Config.CityConfig> cfgs = cfgManager.GetCityList();
            foreach (KingAssist.Config.CityConfig one in cfgs)
            {
                CityInfo info = new CityInfo();
                info.id = one.id;
                info.name = one.name;
                KingAssist.Config.CityPosConfig cInfo = cfgManager.getCityPos(info.id);
                info.x = cInfo.x;
                info.y = cInfo.y;
                // Set on the field so no refresh runs while links and prerequisites are still
                // missing.
                info.openProgress = 0;
                info.openCityConfigs = cfgManager.GetOpenCityConfigListByName(info.name);
                info.chapter = cfgManager.GetWorldCloudByCity(info.name).exploreId;
                KingAssist.Config.MinjuHeroConfig mHero = cfgManager.GetMinjuHeroByCity(one.name);
                if (mHero != null)
                {
                    info.OwerHero = mHero.name;
                }
                if (!string.IsNullOrEmpty(one.product1))
                {
                    KingAssist.Config.ItemConfig itemDefConfig = cfgManager.getItemByItemID(one.product1);
                    if (itemDefConfig != null)
                    {
                        info.Product1RealName = itemDefConfig.showName;
                        info.ProductQuality = KingAssist.Game.ColorEnum.GetColorIdx(itemDefConfig.quality);
                    }
                    else
                    {
                        info.Product1RealName = one.product1;
                    }
                }
                info.cityConfig = one;
                // Search keys are built after hero and product names are filled in, because
                // InitSpellCode reads them.
                info.InitSpellCode();
                // Dictionary.Add throws if the city list holds a duplicate id.
                m_CityDict.Add(info.id, info);
            }

            // Prerequisites are linked only after all cities exist, since a prerequisite can
            // appear later in the list.
            foreach (CityInfo cityInfo in m_CityDict.Values)
            {
                if (cityInfo.openCityConfigs != null)
                {
                    // The prerequisite name is looked up without regard to case; an unknown name
                    // leaves preCityInfo null.
                    cityInfo.preCityInfo = GetCityByName(cityInfo.openCityConfigs[0].preCity);
                    if (cityInfo.preCityInfo != null)
                    {
                        // If several cities name the same prerequisite, the last one processed
                        // becomes its nextCityInfo.
                        cityInfo.preCityInfo.nextCityInfo = cityInfo;
                    }
                }
            }

            //连接城市
            List<KingAssist.Config.CityPathConfig> links = cfgManager.getCityPath();
            // Every from and to id in the path table must exist among the cities, since the
            // dictionary indexer throws otherwise.
            foreach (KingAssist.Config.CityPathConfig one in links)
            {
                m_CityDict[one.from].linkTo(m_CityDict[one.to], one.len, one.path);
                // The reverse edge has the same length but a null path text.
                m_CityDict[one.to].linkTo(m_CityDict[one.from], one.len, null);
            }
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public CityInfo GetCityInfoByID(int id)
        {
            if (m_CityDict.ContainsKey(id))
            {
                return m_CityDict[id];
            }

            return null;
        }

        /// <summary>
        /// Compares against exploreId from each city's world cloud config; returns an empty list
        /// when no city matches.
        /// </summary>
        public List<CityInfo> getCityInfosByChapter(int chapter)
        {
            List<CityInfo> list = new List<CityInfo>();
            foreach (CityInfo cityInfo in m_CityDict.Values)
            {
                if (cityInfo.chapter == chapter)
                {
                    list.Add(cityInfo);
                }
            }
            return list;
        }

        public CityInfo GetCityByName(string name)
        {
            foreach (CityInfo cityInfo in m_CityDict.Values)
            {
                // Case-insensitive linear scan; returns the first city whose name matches, or
                // null.
                if (String.Compare(cityInfo.name, name, true) ==0 )
                {
                    return cityInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// With bAll false, only cities in world state are counted; cities without an owner hero
        /// are always skipped.
        /// </summary>
        public List<string> GetOwnerHeroNames(bool bAll)
        {
            List<string> list = new List<string>();
            foreach (CityInfo cityInfo in m_CityDict.Values)
            {
                if (bAll || cityInfo.openStatus == CityMap.OPEN_WORLD_STATE)
                {
                    if (!string.IsNullOrEmpty(cityInfo.OwerHero))
                    {
                        list.Add(cityInfo.OwerHero);
                    }
                }

            }

            return list;
        }
        public void UpdateOpenedCities(Array openCities)
        {
            foreach (Object o in openCities)
            {
                // Each entry is expected to be an OpenCityVo. Ids not on the map are skipped, and
                // each assignment refreshes that city and spreads the change.
                OpenCityVo cityVo = o as OpenCityVo;
                if (this.m_CityDict.ContainsKey(cityVo.id))
                {
                    this.m_CityDict[cityVo.id].OpenProgress = (int)cityVo.lv;
                }
            }
        }

        /// <summary>
        /// Goes through the OpenProgress setter so the open status and its spread to other cities
        /// are recomputed; unknown ids are ignored.
        /// </summary>
        public void OpenCity(int id, int level)
        {
            if (m_CityDict.ContainsKey(id))
            {
                m_CityDict[id].OpenProgress = level;
            }
        }

        /// <summary>
        /// Returns the ordered ids from start to end, a single-element list when they are equal, or
        /// null when either id is unknown or the end cannot be reached through open cities. The
        /// start's own open status is never checked.
        /// </summary>
        public List<int> SearchPath(int startId, int endId)
        {
            if (!m_CityDict.ContainsKey(startId) || !m_CityDict.ContainsKey(endId))
            {
                return null;
            }
            if (startId == endId)
            {
                return new List<int>(new int[] { startId });
            }

            CityInfo start = m_CityDict[startId];
            List<int> result = new List<int>();

            // Clears Parent, Cost and IsChecked left by an earlier search.
            foreach (CityInfo cityInfo1 in m_CityDict.Values)
            {
                cityInfo1.reset();
            }
            
            List<CityInfo> queue = new List<CityInfo>();
            // Every neighbour of the start is marked visited, even a blocked one, so blocked
            // neighbours are never entered later.
            foreach (PathInfo pathInfo in start.linkCitys)
            {
                pathInfo.ToCity.IsChecked = true;
                // Cities hidden by cloud or with a closed road are not passable; enabled and
                // world-state cities are.
                if (pathInfo.ToCity.openStatus != OPEN_DISABLE_CLOUD && pathInfo.ToCity.openStatus != OPEN_DISABLE_ROAD)
                {
                    pathInfo.ToCity.Cost = pathInfo.Length;
                    queue.Add(pathInfo.ToCity);
                }
            }

            // Runs in rounds: each round sorts its cities by Cost, checks them in that order for
            // the goal, and gathers their unvisited passable neighbours into the next round.
            while (queue.Count > 0)
            {
                queue.Sort(new CostSortComparer());

                List<CityInfo> nextQueue = new List<CityInfo>();
                foreach (CityInfo cityInfo2 in queue)
                {
                    if (cityInfo2.id == endId)
                    {
                        // First-round cities keep a null Parent from reset, so the walk stops
                        // there and the start id is added in front separately. Example: start 1,
                        // first-round city 7, goal 9 with Parent 7 gives [1, 7, 9].
                        for (CityInfo c = cityInfo2; c != null; c = c.Parent)
                        {
                            result.Insert(0, c.id);
                        }

                        result.Insert(0, startId);
                        return result;
                    }

                    foreach (PathInfo pInfo in cityInfo2.linkCitys)
                    {
                        // IsChecked is set by pathCheck as a city is queued, so a city enters at
                        // most one round.
                        if (!pInfo.ToCity.IsChecked && pInfo.ToCity.openStatus != OPEN_DISABLE_CLOUD && pInfo.ToCity.openStatus != OPEN_DISABLE_ROAD)
                        {
                            nextQueue.Add(pInfo.ToCity.pathCheck(cityInfo2, pInfo.Length));
                        }
                    }
                }

                // When a round adds no new cities the loop ends and the method returns null.
                queue = nextQueue;
            }

            return null;
        }

        /// <summary>
        /// 获取城池的占领情况，是哪边的领土
        /// </summary>
        /// <returns></returns>
        public List<string> GetCityNamesOwnedBy(string corpName, bool smallCityOnly)
        {
            // Lists names of cities whose situation owner equals corpName exactly; with
            // smallCityOnly, only cities where IsPersonalWarCity is true are listed. Cities with
            // no situation data are skipped.
            List<string> mylist = new List<string>();
            foreach(CityInfo info in this.m_CityDict.Values)
            {
                if (info.citySituationVo != null && info.citySituationVo.owner == corpName)
                {
                    if (!smallCityOnly || info.IsPersonalWarCity)
                    {
                        mylist.Add(info.name);
                    }

                }
            }
            return mylist;
        }

        /// <summary>
        /// 获取相邻的城池，有几个可以抢的
        /// </summary>
        /// <returns></returns>
        public List<string> GetNeighborCityNames(string corpName, bool smallCityOnly)
        {
            List<string> mylist = new List<string>();
            // An empty corp name yields an empty list at once.
            if (string.IsNullOrEmpty(corpName))
            {
                return mylist;
            }
            foreach (CityInfo info in this.m_CityDict.Values)
            {
                // Walks out from every city the corp owns and gathers bordering cities it does not
                // own.
                if (info.citySituationVo != null && info.citySituationVo.owner == corpName)
                {
                    foreach(PathInfo path in info.linkCitys)
                    {
                        if (path.ToCity != null)
                        {
                            // A neighbour with no situation data counts as not owned and can be
                            // listed.
                            if (path.ToCity.citySituationVo == null || path.ToCity.citySituationVo.owner != corpName)
                            {
                                if (!smallCityOnly || path.ToCity.IsPersonalWarCity)
                                {
                                    // A city bordering several owned cities is listed once.
                                    if (!mylist.Contains(path.ToCity.name))
                                    {
                                        mylist.Add(path.ToCity.name);
                                    }
                                }
                               
                            }
                        }
                    }

                }
            }
            return mylist;
        }

        /// <summary>
        /// Returns the corp's own cities, filtered by smallCityOnly, that border at least one city
        /// owned by withCorpName; either name empty gives an empty list.
        /// </summary>
        public List<string> GetCityListArroudWithCorp(string corpName, string withCorpName, bool smallCityOnly)
        {
            List<string> mylist = new List<string>();
            if (string.IsNullOrEmpty(corpName) || string.IsNullOrEmpty(withCorpName))
            {
                return mylist;
            }
            foreach (CityInfo info in this.m_CityDict.Values)
            {
                if (info.citySituationVo != null && info.citySituationVo.owner == corpName && !mylist.Contains(info.name))
                {
                    if (!smallCityOnly || info.IsPersonalWarCity)
                    {
                        foreach (PathInfo path in info.linkCitys)
                        {
                            if (path.ToCity != null && path.ToCity.citySituationVo != null && path.ToCity.citySituationVo.owner == withCorpName)
                            {
                                mylist.Add(info.name);
                                // One hostile neighbour is enough, so the scan of links stops at
                                // the first match.
                                break;
                            }
                        }
                    }
                }
            }
            return mylist;
        }
    }
}

namespace KingAssist.Game
{
    /// <summary>
    /// Wraps the world actions. Calls that return a value parse the reply at once, while the
    /// actions bound in RegisterHTTPParse are parsed by handlers that update the shared city map
    /// and context.
    /// </summary>
    class WorldMessage : HTTPMessage
    {
        //FILE:scripts/rmsg/MsgWorld.as

        public static string buyEnergy = "World.buyEnergy";

        public static string citySituationDetail = "World.citySituationDetail";

        public static string doAttackCity = "World.doAttackCity";

        public static string enterCity = "World.enterCity";

        public static string exploreWorldArea = "World.exploreWorldArea";

        public static string getAllOpenedCities = "World.getAllOpenedCities";

        public static string getAllTransportingUnits = "World.getAllTransportingUnits";

        public static string getEnergyInfo = "World.getEnergyInfo";

        public static string getExploredWorldArea = "World.getExploredWorldArea";

        public static string go = "World.go";

        public static string goOutOfCity = "World.goOutOfCity";

        public static string park = "World.park";

        public static string worldSituation = "World.worldSituation";

        public WorldMessage(GameClient user): base(user)
        {
        }

        //FILE:scripts/msg/MsgWorld.as

        public override void RegisterHTTPParse()
        {
            // Both explore actions share one handler because both replies are parsed as
            // ExploredWorldAreaResponseVo.
            GameContext.RegisterHandler(worldSituation, new ResponseHandlers.ResponseCallback(OnWorldSituation));
            GameContext.RegisterHandler(getAllOpenedCities, new ResponseHandlers.ResponseCallback(OnGetAllOpenedCities));
            GameContext.RegisterHandler(exploreWorldArea, new ResponseHandlers.ResponseCallback(OnExploreWorldArea));
            GameContext.RegisterHandler(getExploredWorldArea, new ResponseHandlers.ResponseCallback(OnExploreWorldArea));
        }

        /// <summary>
        /// Unbinds the same four actions that RegisterHTTPParse binds.
        /// </summary>
        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler(worldSituation);
            GameContext.UnregisterHandler(getAllOpenedCities);
            GameContext.UnregisterHandler(exploreWorldArea);
            GameContext.UnregisterHandler(getExploredWorldArea);
        }

        /// <summary>
        /// Ignores the return of Send; a handler for this action is registered in
        /// RegisterHTTPParse.
        /// </summary>
        public void WorldSituation()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = worldSituation;
            Send(netMessage);
        }

        public void GoOutOfCity()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = goOutOfCity;
            Send(netMessage);
        }

        public GoResponseVo Go(GoRequestVo request)
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = go;
            // The request object is encoded as the message body; the reply string is parsed into a
            // new GoResponseVo.
            netMessage.Body = request.Encode();
            string result = Send(netMessage);
            GoResponseVo resVo = new GoResponseVo();
            resVo.Parse(result);
            return resVo;
        }

        /// <summary>
        /// cityId travels as a message parameter rather than a body, and the reply is parsed as
        /// BattleStatsVo.
        /// </summary>
        public BattleStatsVo CitySituationDetail(int cityId)
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = citySituationDetail;
            netMessage.AppendParam("cityId", cityId);
            string result = Send(netMessage);
            BattleStatsVo resVo = new BattleStatsVo();
            resVo.Parse(result);
            return resVo;
        }

        public FightResponseVo DoAttackCity(CityLevelVo request)
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = doAttackCity;
            netMessage.Body = request.Encode();
            string result = Send(netMessage);
            FightResponseVo resVo = new FightResponseVo();
            resVo.Parse(result);
            return resVo;
        }

        /// <summary>
        /// The reply for this action has the OnGetAllOpenedCities handler registered above.
        /// </summary>
        public void GetAllOpenedCities()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = getAllOpenedCities;
            Send(netMessage);
        }

        public void ExploreWorldArea()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = exploreWorldArea;
            Send(netMessage);
        }

        public void GetExploredWorldArea()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = getExploredWorldArea;
            Send(netMessage);
        }

        /// <summary>
        /// No handler is registered for this action and the reply is discarded.
        /// </summary>
        public void EnterCity()
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = enterCity;
            Send(netMessage);
        }

        /// <summary>
        /// Stores each city's situation on the matching map entry, skipping unknown ids, then calls
        /// UpdateCityStatus once after all entries are stored. Nothing happens when the reply has
        /// no cities.
        /// </summary>
        private void OnWorldSituation(string result)
        {
            WorldSituationResponseVo resVo = new WorldSituationResponseVo();
            resVo.Parse(result);
            if (resVo.cities != null)
            {
                foreach (object o in resVo.cities)
                {
                    // Each entry is expected to be a CitySituationVo; c.id is read right after the
                    // cast.
                    CitySituationVo c = o as CitySituationVo;
                    if (GameContext.Player.Map.m_CityDict.ContainsKey(c.id))
                    {
                        GameContext.Player.Map.m_CityDict[c.id].citySituationVo = c;
                    }
                }

                GameContext.Player.UpdateCityStatus();
            }
        }

        private void OnGetAllOpenedCities(string result)
        {
            CityListResponseVo resVo = new CityListResponseVo();
            resVo.Parse(result);
            // Hands the raw city array on to GameContext.UpdateOpenedCity.
            GameContext.UpdateOpenedCity(resVo.cities);
        }

        private void OnExploreWorldArea(string result)
        {
            ExploredWorldAreaResponseVo resVo = new ExploredWorldAreaResponseVo();
            resVo.Parse(result);
            // Only the idx value of the reply is passed on, to GameContext.UpdateChapter.
            GameContext.UpdateChapter(resVo.idx);
        }
    }
}



namespace KingAssist.Game
{
    //FILE:script/config/HeroFilterFuc.as

    class HeroFilterFuc
    {
        /// <summary>
        /// Delegate shape shared by the static predicates below, each testing one trait of a hero
        /// config.
        /// </summary>
        public delegate bool HeroFillterHandler(KingAssist.Config.HeroConfig param1);

        /// <summary>
        /// Matches only the exact code "M"; any other value, including null, fails both MALE and
        /// FEMALE.
        /// </summary>
        public static bool MALE(KingAssist.Config.HeroConfig param1)
        {
            return param1.sex == "M";
        }

        public static bool FEMALE(KingAssist.Config.HeroConfig param1)
        {
            return param1.sex == "F";
        }

        public static bool REMOTE(KingAssist.Config.HeroConfig param1)
        {
            return param1.isRemoteType;
        }

        /// <summary>
        /// Exact complement of REMOTE; each pair below likewise splits every hero into two groups.
        /// </summary>
        public static bool SHORT(KingAssist.Config.HeroConfig param1)
        {
            return !param1.isRemoteType;
        }

        public static bool RIDER(KingAssist.Config.HeroConfig param1)
        {
            return param1.isRiderType;
        }

        public static bool INFANTRY(KingAssist.Config.HeroConfig param1)
        {
            return !param1.isRiderType;
        }

        public static bool SHIELD(KingAssist.Config.HeroConfig param1)
        {
            return param1.isShieldType;
        }

        public static bool UNSHIELD(KingAssist.Config.HeroConfig param1)
        {
            return !param1.isShieldType;
        }

        public static bool HARMOR(KingAssist.Config.HeroConfig param1)
        {
            return param1.isArmorType;
        }

        public static bool LARMOR(KingAssist.Config.HeroConfig param1)
        {
            return !param1.isArmorType;
        }

        /// <summary>
        /// Maps a filter label to one predicate. An empty label matches every hero, a null hero
        /// matches none, and an unknown label returns false.
        /// </summary>
        public static bool IsRightHero(string param1, KingAssist.Config.HeroConfig hConfig)
        {
            if (string.IsNullOrEmpty(param1))
            {
                return true;
            }

            if (hConfig == null)
            {
                return false;
            }

            // The gender labels are matched as substrings and checked first, so any label
            // containing one of them is treated as a gender filter. All other labels must match
            // exactly.
            if (param1.IndexOf("男") >= 0)
            {
                return HeroFilterFuc.MALE(hConfig);
            }
            else if (param1.IndexOf("女") >= 0)
            {
                return HeroFilterFuc.FEMALE(hConfig);
            }
            else if (param1 == "远程")
            {
                return HeroFilterFuc.REMOTE(hConfig);
            }
            else if (param1 == "近程")
            {
                return HeroFilterFuc.SHORT(hConfig);
            }
            else if (param1 == "骑兵")
            {
                return HeroFilterFuc.RIDER(hConfig);
            }
            else if (param1 == "步兵")
            {
                return HeroFilterFuc.INFANTRY(hConfig);
            }
            else if (param1 == "盾兵")
            {
                return HeroFilterFuc.SHIELD(hConfig);
            }
            else if (param1 == "非盾兵")
            {
                return HeroFilterFuc.UNSHIELD(hConfig);
            }
            else if (param1 == "重甲")
            {
                return HeroFilterFuc.HARMOR(hConfig);
            }
            else if (param1 == "轻甲")
            {
                return HeroFilterFuc.LARMOR(hConfig);
            }

            return false;
        }
    }
}

namespace KingAssist.Game
{
    //FILE:scripts/rmsg/MsgCity.as

    class CityMessage : HTTPMessage
    {
        /// <summary>
        /// Wraps the city actions: entering a city returns its parsed reply, and player city info
        /// arrives through the handler registered below.
        /// </summary>
        public CityMessage(GameClient user): base(user)
        {
        }

        //FILE:scripts/msg/MsgCity.as

        public override void RegisterHTTPParse()
        {
            // Binds the action sent by GetPlayerCityInfo to its handler.
            GameContext.RegisterHandler("City.getPlayerCityInfo", new ResponseHandlers.ResponseCallback(OnGetPlayerCityInfo));
        }

        public override void UnRegisterHTTPParse()
        {
            GameContext.UnregisterHandler("City.getPlayerCityInfo");
        }

        /// <summary>
        /// The request is encoded as the body and the reply parsed into EnterCityResponseVo. This
        /// uses the City action, not the World action of the same name.
        /// </summary>
        public EnterCityResponseVo EnterCity(CityRequestVo2 request)
        {
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = "City.enterCity";
            netMessage.Body = request.Encode();
            string result = Send(netMessage);
            EnterCityResponseVo resVo = new EnterCityResponseVo();
            resVo.Parse(result);
            return resVo;
        }

        //FILE: Player.as
        public void GetPlayerCityInfo()
        {
            // Ignores the return of Send; the reply is handled by OnGetPlayerCityInfo.
            KingAssist.FrameWork.RequestMessage netMessage = new KingAssist.FrameWork.RequestMessage();
            netMessage.Action = "City.getPlayerCityInfo";
            Send(netMessage);
        }

        private void OnGetPlayerCityInfo(string result)
        {
            PlayerCityInfoResponseVo resVo = new PlayerCityInfoResponseVo();
            resVo.Parse(result);
            // Passes the current city and state from the reply on to GameContext.
            GameContext.UpdatePlayerCityInfo(resVo.curCity, resVo.state);
        }
    }
}
