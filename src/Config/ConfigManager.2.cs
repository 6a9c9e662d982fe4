/*
 * Loads a game's configuration tables from a zip archive and answers lookups against them.
 * InitDict fills a list of entry readers; LoadFromBytes, LoadFromFile or ImportArchive then walk
 * the archive, hand each entry whose file name matches a reader's EntryName to that reader, and
 * store the parsed array in a dictionary keyed by the runtime type name of its first element. Each
 * load empties the reader list, so InitDict has to run again before the next load. The accessor
 * methods scan those stored arrays linearly by table name, and the bak_*.cfg helpers keep a single
 * raw copy of an archive beside the executable, named by a version string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;

using KingAssist.Game;

namespace KingAssist.Config
{
    /// <summary>
    /// Holds every parsed table for one session. Callers must run InitDict and then a load method
    /// before using any accessor, because many accessors use the dictionary indexer directly and
    /// throw KeyNotFoundException when their table was not loaded or parsed to an empty array.
    /// </summary>
    class ConfigManager
    {
        #region Data
        /// <summary>
        /// Entry readers consulted during a load. It is null until InitDict runs, and it is emptied
        /// at the end of LoadFromStream and of an ImportArchive that finishes without an exception,
        /// so each filled list serves one load.
        /// </summary>
        private List<StreamEntryReader> m_LoaderList = null;
        /// <summary>
        /// Parsed tables keyed by the class name of the first element of each array; for example, a
        /// reader returning CityConfig rows is stored under "CityConfig". The accessors below
        /// hard-code these names, so renaming a config class breaks its lookups.
        /// </summary>
        Dictionary<string, System.Array> _config;
        public string GameVersion { get; set; }
        /// <summary>
        /// Receiver for error text through showSystemMsg; when it is null, load and parse errors
        /// are dropped and only show up in the boolean or empty return values.
        /// </summary>
        public GameAssistant User = null;
        #endregion /~Data

        #region Constructors
        /// <summary>
        /// Only the table dictionary is created here; the reader list stays null until InitDict, so
        /// a load started before InitDict fails with a NullReferenceException at the first entry
        /// that has a file name.
        /// </summary>
        public ConfigManager()
        {
            _config = new System.Collections.Generic.Dictionary<string,Array>();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Replaces the reader list with a fresh set of readers. LoadFromStream lets every reader
        /// whose EntryName matches an entry parse it, while ImportArchive stops at the first match,
        /// so when two readers share an entry name, the order here decides which one ImportArchive
        /// uses. Because each load clears this list, InitDict has to be called again before every
        /// load.
        /// </summary>
        public void InitDict()
        {
            m_LoaderList = new List<StreamEntryReader>();
            m_LoaderList.Add(new CityPosConfigLoader());
            m_LoaderList.Add(new CityPathConfigLoader());
            m_LoaderList.Add(new CityConfigReader());
            m_LoaderList.Add(new CityIndustryInfoConfigLoader());
            m_LoaderList.Add(new CityOpenEventLoader());
            m_LoaderList.Add(new HeroConfigLoader());
            m_LoaderList.Add(new HeroEuqipmentConfigLoader());
            m_LoaderList.Add(new HeroGetUpCostConfigLoader());
            m_LoaderList.Add(new LevelConfigReader());
            m_LoaderList.Add(new OpenCityConfigLoader());
            m_LoaderList.Add(new TeamInstanceDuplicateConfigLoader());
            m_LoaderList.Add(new PlayerTaskConfigLoader());
            m_LoaderList.Add(new TeamInstanceTimesConfigLoader());
            m_LoaderList.Add(new HeroLoader());
            m_LoaderList.Add(new WorldCloudConfigReader());
            m_LoaderList.Add(new PatrolInfoConfigLoader());
            m_LoaderList.Add(new MainGuideConfigLoader());
            m_LoaderList.Add(new ItemConfigLoader());
            m_LoaderList.Add(new buildingInfoConfigLoader());
            m_LoaderList.Add(new BuildingProduceConfigReader());
            m_LoaderList.Add(new TrainLevelConfigReader());
            m_LoaderList.Add(new cashboxUpInfoConfigLoader());
            m_LoaderList.Add(new shopUpInfoConfigLoader());
            m_LoaderList.Add(new OfficialUpInfoConfigLoader());
            m_LoaderList.Add(new farmlandUpInfoConfigLoader());
            m_LoaderList.Add(new ranchUpInfoConfigLoader());
            m_LoaderList.Add(new factoryUpInfoConfigLoader());
            m_LoaderList.Add(new MinjuHeroConfigLoader());
            m_LoaderList.Add(new MinjuHeroLoader());
            m_LoaderList.Add(new FuncGuideDataConfigLoader());
            m_LoaderList.Add(new EliteFBGroupConfigLoader());
            m_LoaderList.Add(new EliteFBOneConfigLoader());
            m_LoaderList.Add(new EliteFBRandomRewardConfigLoader());
            m_LoaderList.Add(new IronfactoryUpInfoConfigLoader());
            m_LoaderList.Add(new HeroGrowConfigLoader());
            m_LoaderList.Add(new IronDepotUpInfoConfigLoader());
            m_LoaderList.Add(new worldexploreConfigLoader());
            m_LoaderList.Add(new VipFuncitonOpenLevelConfigLoader());
            m_LoaderList.Add(new KillBanditDropAddConfigLoader());
            m_LoaderList.Add(new KillBanditDropConfigLoader());
            m_LoaderList.Add(new KillBanditInstanceConfigLoader());
            m_LoaderList.Add(new JunxiepuShopItemConfigLoader());
            m_LoaderList.Add(new ZahuopuShopItemConfigLoader());
            m_LoaderList.Add(new TreasureShopItemConfigLoader());
            m_LoaderList.Add(new DuweifuShopItemConfigLoader());
            m_LoaderList.Add(new BlackShopItemConfigLoader());
            m_LoaderList.Add(new LegionShopItemConfigLoader());
            m_LoaderList.Add(new EliteFBGroup2ConfigLoader());
            m_LoaderList.Add(new EliteFBDetail2ConfigLoader());
            m_LoaderList.Add(new EliteLv2PosConfigLoader());
            m_LoaderList.Add(new PlayerRandomNameFirstLoader());
            m_LoaderList.Add(new PlayerRandomNameLastLoader());
            m_LoaderList.Add(new PlayerRandomNamePrefixLoader());
            m_LoaderList.Add(new NewKillBanditConfigLoader());
            m_LoaderList.Add(new NorthMarchConfigLoader());
            m_LoaderList.Add(new NorthMarchWeatherConfigLoader());
            m_LoaderList.Add(new LongMarchItemShopItemConfigLoader());
            m_LoaderList.Add(new KingShopItemConfigLoader());
            m_LoaderList.Add(new TournamentShopItemConfigLoader());
            m_LoaderList.Add(new LongMarchCityConfigLoader());
            m_LoaderList.Add(new LongMarchShopConfigLoader());
            m_LoaderList.Add(new NWScoreRewardsConfigLoader());
            m_LoaderList.Add(new FiefCommandingOfficeConfigLoader());
            m_LoaderList.Add(new FactoryExtraProduceConfigLoader());
            m_LoaderList.Add(new AdventureMapShopItemConfigLoader());

        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream and delegates to LoadFromStream. It returns false for
        /// null input, and also for any exception escaping the load, such as a corrupt archive or a
        /// missing InitDict call, after passing the message to User when it is set.
        /// </summary>
        public bool LoadFromBytes(byte[] cfgData)
        {
            bool success = true;
            if (cfgData == null) 
                return false;
            try
            {
                MemoryStream memoryStream = new MemoryStream(cfgData);
                success = LoadFromStream(memoryStream);
                memoryStream.Close();
            }
            catch (System.Exception ex)
            {
                success = false;
                if (User != null) User.showSystemMsg("LoadFromBytes: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Works like LoadFromBytes but takes a file path; a missing or unreadable file makes
        /// File.OpenRead throw, and that becomes a false result with a reported message.
        /// </summary>
        public bool LoadFromFile(string strFile)
        {
            bool success = true;
            try
            {
                FileStream fileStream = File.OpenRead(strFile);
                success = LoadFromStream(fileStream);
                fileStream.Close();
            }
            catch (System.Exception ex)
            {
                success = false;
                if (User != null) User.showSystemMsg("LoadFromFile: " + ex.Message);
            }
            return success;
        }
        /// <summary>
        /// Rebuilds the whole table dictionary from one archive. Per-reader failures set the result
        /// to false but do not stop the walk, so the other tables still load. Exceptions from the
        /// zip stream itself, such as a damaged entry header, are not caught here and reach the
        /// caller.
        /// </summary>
        public bool LoadFromStream(Stream stream)
        {
            bool success = true;
            ZipInputStream zipInputStream = new ZipInputStream(stream);
            // Old tables are dropped before reading, so after this call the accessors see only
            // this archive's tables; a table whose reader returned an empty array has no key at
            // all.
            _config.Clear();
            ZipEntry theEntry;
            // GetNextEntry moves past any unread data of the previous entry, so entries that no
            // reader claims are simply skipped.
            while ((theEntry = zipInputStream.GetNextEntry()) != null)
            {
                // Only the file-name part is compared, so "dir/x.bin" and "x.bin" both match a
                // reader named "x.bin"; directory entries give an empty name and are skipped.
                string filename = Path.GetFileName(theEntry.Name);
                if (!string.IsNullOrEmpty(filename))
                {
                    System.Array configList;
                    object item;
                    System.Type type;

                    // There is no break after a match: every reader with the same EntryName
                    // receives the same zip stream, and a later one reads whatever the earlier one
                    // left unread.
                    foreach (StreamEntryReader loader in m_LoaderList)
                    {
                        // The ignoreCase argument true makes entry-name matching case-insensitive.
                        if (string.Compare(loader.EntryName,
                            filename, true) == 0)
                        {
                            try
                            {
                                // The reader parses straight from the zip stream, which is
                                // positioned at this entry's data; if Parse closed it, the next
                                // GetNextEntry would fail and end the load.
                                loader.FileStream = zipInputStream;
                                configList = loader.Parse();
                                if (configList != null && configList.Length > 0)
                                {
                                    // The key is taken from the runtime type of element 0, so the
                                    // array's declared element type plays no part in naming the
                                    // table.
                                    item = configList.GetValue(0);
                                    type = item.GetType();
                                    // Dictionary.Add throws ArgumentException when two readers
                                    // produce the same element type name; the catch below reports
                                    // it and marks the load as failed, and the first table stays
                                    // stored.
                                    _config.Add(type.Name, configList);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A failure affects only this entry's table; the loop continues
                                // with the rest of the archive.
                                success = false;
                                if (User != null)
                                {
                                    User.showSystemMsg(string.Format("{0} error: {1}", filename, ex.Message));
                                }
                            }
                        }
                    }
                }
            }
            zipInputStream.Close();
            // After this the list is empty; a second load without calling InitDict again finds no
            // readers, stores nothing, and still returns true.
            m_LoaderList.Clear();
            return success;
        }

        /// <summary>
        /// 从配置文件的二进制内容中获 该配置文件数据对应的版本号
        /// </summary>
        /// <param name="versionData"></param>
        /// <returns></returns>
        public string ReadConfigUrl(byte[] versionData)
        {
            string versionId = string.Empty;
            if (versionData == null) 
                return versionId;
            try
            {
                // The result runs from the start of this key up to, but not including, the next
                // '\n', key included: for content "...res/config/config.cfgXYZ\nmore" it is
                // "res/config/config.cfgXYZ", and any '\r' before the newline stays at the end.
                string configUrlKey = "res/config/config.cfg";
                MemoryStream theMemoryStreamReader = new MemoryStream(versionData);

                ZipInputStream theZipInputStream = new ZipInputStream(theMemoryStreamReader);
                ZipEntry theEntry;
                while ((theEntry = theZipInputStream.GetNextEntry()) != null)
                {
                    string filename = Path.GetFileName(theEntry.Name);
                    // Only the first entry whose name passes NativeDecryptApi.VerifyStringFlag is
                    // read; every path out of this block breaks, so later entries are never
                    // examined.
                    if (!string.IsNullOrEmpty(filename)
                        && NativeDecryptApi.VerifyStringFlag(filename, true))
                    {
                        // The parameter variable is reused as the buffer for this entry, sized by
                        // the entry length the zip stream reports; the caller's array is not
                        // changed, only the local reference.
                        versionData = new byte[theZipInputStream.Length];
                        theZipInputStream.Read(versionData, 0, (int)theZipInputStream.Length);
                        string content = System.Text.Encoding.UTF8.GetString(versionData);
                        int configUrlPos = content.IndexOf(configUrlKey);
                        // A missing key or a missing newline after it leaves versionId empty.
                        if (configUrlPos == -1) break;
                        int lineEndPos = content.IndexOf('\n', configUrlPos);
                        if (lineEndPos == -1) break;
                        versionId = content.Substring(configUrlPos, lineEndPos - configUrlPos);
                        break;
                    }
                }
                theZipInputStream.Close();
                theMemoryStreamReader.Close();
            }
            catch (System.Exception ex)
            {
                // Any exception also yields the empty string, because versionId is only assigned
                // right before the final break.
                if (User != null) User.showSystemMsg("LoadConfigUrl: " + ex.Message);
            }
            return versionId;
        }

        /// <summary>
        /// 从程序目录下查找以bak_打头的最近时间的文件
        /// </summary>
        public string FindLatestBackup()
        {
            string backupFolder = string.Empty;

            DirectoryInfo dir = new DirectoryInfo(Application.StartupPath);
            FileInfo[] files = dir.GetFiles();
            // Files are ordered by FileSort with LastWriteTime and Desc, and the loop returns the
            // first bak_*.cfg file in that order.
            Array.Sort(files, new FileSort(FileOrder.LastWriteTime, FileAsc.Desc));
            foreach (FileInfo file in files)
            {
                // Lower-casing is used only for the prefix and suffix test; the returned path
                // keeps the file's real casing.
                string filename = file.Name.ToLower();
                if (filename.StartsWith("bak_") && filename.EndsWith(".cfg"))
                {
                    //找到最近一次备份的数据
                    backupFolder = Path.Combine(Application.StartupPath, file.Name);
                    break;
                }
            }
            // The empty string means no backup was found, so callers must check for it before
            // opening the path.
            return backupFolder;
        }
        /// <summary>
        /// Returns the backup path for one version, or the empty string if that file does not
        /// exist; versionId is inserted verbatim, so "v7" maps to bak_v7.cfg in the startup folder.
        /// </summary>
        public string GetBackupPath(string versionId)
        {
            string backFilePath = Path.Combine(Application.StartupPath,
                string.Format("bak_{0}.cfg", versionId));
            if (File.Exists(backFilePath))
            {
                return backFilePath;
            }
            return string.Empty;
        }
        /// <summary>
        /// Keeps a single backup: when no file exists for this version, every bak_*.cfg file in the
        /// startup folder is deleted before the new bytes are written. A file already present for
        /// the same version is left as it is, even if its bytes differ. Null data does nothing, and
        /// I/O errors from deleting or writing propagate to the caller.
        /// </summary>
        public void SaveBackup(byte[] cfgData, string versionId)
        {
            if (cfgData == null) return;

            string backFilePath = Path.Combine(Application.StartupPath,
                string.Format("bak_{0}.cfg", versionId));
            if (File.Exists(backFilePath))
            {
                return;
            }
            else
            {
                //先删除老的备份文件
                string[] oldBackups = Directory.GetFiles(Application.StartupPath, "*.cfg");
                foreach (string oldBackup in oldBackups)
                {
                    string filename = Path.GetFileName(oldBackup).ToLower();
                    if (filename.StartsWith("bak_")
                        && filename.EndsWith(".cfg"))
                    {
                        File.Delete(oldBackup);
                    }
                }
                //备份当前文件
                FileStream toFile = new FileStream(backFilePath, FileMode.Create, FileAccess.Write);
                toFile.Write(cfgData, 0, cfgData.Length);
                toFile.Close();
            }
        }

        /// <summary>
        /// Parses an archive from a path into the existing tables without clearing them. It can
        /// write each parsed table to "&lt;entry name&gt;.xml" in targetXmlFolder, and it returns
        /// the number of tables stored. Unlike LoadFromStream, it stops at the first matching
        /// reader per entry. Because _config is kept, a table that is already loaded makes Add
        /// throw; that error is reported, and the table is not counted.
        /// </summary>
        public int ImportArchive(string filePath, string targetXmlFolder)
        {
            int loadedCount = 0;
            // Holds the name of the most recently matched reader so that the outer catch can show
            // it; it stays empty if opening the file fails.
            string className = string.Empty;
            try
            {
                // The path is trimmed before opening, so leading or trailing spaces in filePath do
                // no harm.
                ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(filePath.Trim()));
                ZipEntry theEntry;
                string file = " ";
                while ((theEntry = zipInputStream.GetNextEntry()) != null)
                {
                    file = Path.GetDirectoryName(theEntry.Name);
                    if (file.IndexOf("\\") >= 0)
                    {
                        file = file.Substring(0, file.IndexOf("\\") + 1);
                    }
                    string filename = Path.GetFileName(theEntry.Name);

                    if (!string.IsNullOrEmpty(filename))
                    {
                        System.Array configList;
                        object item;
                        System.Type type;

                        foreach (StreamEntryReader loader in m_LoaderList)
                        {
                            if (string.Compare(loader.EntryName,
                                filename, true) == 0)
                            {
                                className = loader.GetType().Name;
                                try
                                {
                                    loader.FileStream = zipInputStream;
                                    configList = loader.Parse();
                                    if (configList != null
                                        && configList.Length > 0)
                                    {
                                        item = configList.GetValue(0);
                                        type = item.GetType();
                                        _config.Add(type.Name, configList);

                                        // XML is written only when a folder is given; an existing
                                        // file with the same name is deleted first, so SaveToXml
                                        // always starts without a file there.
                                        if (!string.IsNullOrEmpty(targetXmlFolder))
                                        {
                                            string xmlPath = Path.Combine(targetXmlFolder, filename + ".xml");
                                            if (File.Exists(xmlPath))
                                            {
                                                File.Delete(xmlPath);
                                            }
                                            loader.SaveToXml(xmlPath, configList);
                                        }
                                        // The count includes only tables actually stored; a reader
                                        // that returns null or an empty array still ends the
                                        // search for this entry, but adds nothing.
                                        loadedCount++;
                                    }
                                    // Only the first matching reader handles an entry, whether it
                                    // succeeds or fails.
                                    break;
                                }
                                catch (System.Exception ex)
                                {
                                    if (User != null)
                                    {
                                        User.showSystemMsg(string.Format("{0} error: {1}", className, ex.Message));
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // The reader list is emptied only when the whole walk completes; after an
                // exception it keeps its readers.
                zipInputStream.Close();
                m_LoaderList.Clear();
            }
            catch (System.Exception ex)
            {
                // This message box is shown whether or not User is set, with the reader name from
                // className for context.
                MessageBox.Show(ex.Message + "\r\n" + "ClassName:   " + className);
            }
            return loadedCount;
        }
        #endregion

        #region Accessor

        /// <summary>
        /// Returns null instead of throwing when no table is stored under name, for example when
        /// its reader returned an empty array or the archive lacked the entry.
        /// </summary>
        public System.Array GetConfigList(string name)
        {
            if (_config.ContainsKey(name))
            {
                return _config[name];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Linear scan returning the first MapPointConfig with this id, or null; it throws
        /// KeyNotFoundException if that table was not loaded.
        /// </summary>
        public MapPointConfig getCityPos(int id)
        {
            MapPointConfig result = null;
            System.Array cityPosList = _config["MapPointConfig"];
            foreach (Object item in cityPosList)
            {
                MapPointConfig cfg = (MapPointConfig)item;
                if (cfg.id == id)
                {
                    result = cfg;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a new list on each call, so adding to or removing from it leaves the stored array
        /// unchanged, though the CityConfig objects themselves are shared.
        /// </summary>
        public List<CityConfig> GetCityList()
        {
            List<CityConfig> result = new List<CityConfig>();
            System.Array cityConfigList = _config["CityConfig"];
            foreach (Object item in cityConfigList)
            {
                result.Add((CityConfig)item);
            }
            return result;
        }
        /// <summary>
        /// First CityConfig with a matching id, or null when none matches.
        /// </summary>
        public CityConfig getCity(int id)
        {
            CityConfig result = null;
            System.Array cityConfigList = _config["CityConfig"];
            foreach (Object item in cityConfigList)
            {
                CityConfig cfg = (CityConfig)item;
                if (cfg.id == id)
                {
                    result = cfg;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Name matching uses ==, an exact case-sensitive ordinal comparison; the first match wins.
        /// </summary>
        public CityConfig GetCityByName(string name)
        {
            CityConfig result = null;
            System.Array cityConfigList = _config["CityConfig"];
            foreach (Object item in cityConfigList)
            {
                CityConfig cfg = (CityConfig)item;
                if (cfg.name == name)
                {
                    result = cfg;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns every PathSegment in archive order, as a new list.
        /// </summary>
        public List<PathSegment> getCityPath()
        {
            List<PathSegment> result = new List<PathSegment>();
            System.Array cityPathList = _config["PathSegment"];
            foreach (Object item in cityPathList)
            {
                result.Add((PathSegment)item);
            }
            return result;
        }

        /// <summary>
        /// Returns null rather than an empty list when no row matches, so callers must check for
        /// null. Matching uses the current culture and is case-sensitive.
        /// </summary>
        public List<OpenCityConfig> GetOpenCityConfigListByName(string cityName)
        {

            List<OpenCityConfig> result = null;
            System.Array openCityConfigList = _config["OpenCityConfig"];
            foreach (Object item in openCityConfigList)
            {
                OpenCityConfig
                    cfg = (OpenCityConfig)item;
                if (string.Compare(
                    cfg.cityName, cityName,
                    StringComparison.CurrentCulture) == 0)
                { 
                    if(result == null)
                    {
                        result = new List<OpenCityConfig>();
                    }
                    result.Add(cfg);
                }
            }
            //按id排序，不然炎帝会出啥问题
            //不改他们的关联，需要 list保证 id从小到大
            if (result != null)
            {
                if (result.Count > 1)
                {
                    // Rows are ordered by ascending id through IDSortComparer; List.Sort is not
                    // stable, so rows with equal ids may swap places.
                    result.Sort(new IDSortComparer());
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the TaskConfig table by id; the first match wins, and null is returned when
        /// none matches.
        /// </summary>
        public TaskConfig GetAdventureItemById(int id)
        {
            TaskConfig config = null;
            System.Array eventList = _config["TaskConfig"];
            foreach (Object item in eventList)
            {
                TaskConfig
                    cfg = (TaskConfig)item;
                if (cfg.id == id)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Collects every TaskConfig whose type equals the argument exactly; the result is empty,
        /// never null, when nothing matches.
        /// </summary>
        public List<TaskConfig> GetAdventureItemsByType(string type)
        {
            List<TaskConfig>
                list = new List<TaskConfig>();

            System.Array eventList = _config["TaskConfig"];
            foreach (Object item in eventList)
            {
                TaskConfig
                    cfg = (TaskConfig)item;
                if (cfg.type == type)
                {
                    list.Add(cfg);
                }
            }
            return list;
        }

        /// <summary>
        /// Matches on the duplicateId field of DuplicateConfig rows.
        /// </summary>
        public DuplicateConfig GetDuplicateById(int id)
        {
            DuplicateConfig config = null;
            System.Array eventList = _config["DuplicateConfig"];
            foreach (Object item in eventList)
            {
                DuplicateConfig
                    cfg = (DuplicateConfig)item;
                if (cfg.duplicateId == id)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Reads only the first row. A table is stored only when it is non-empty, so element 0
        /// exists whenever the key does, but a missing table throws KeyNotFoundException.
        /// </summary>
        public int GetTeamInstanceTimes()
        {
            TeamInstanceTimesConfig
                config = (TeamInstanceTimesConfig)_config["TeamInstanceTimesConfig"].GetValue(0); 
            return config.times;
        }

        /// <summary>
        /// City names are compared without regard to case; the first match wins.
        /// </summary>
        public WorldCloudConfig GetWorldCloudByCity(string name)
        {
            WorldCloudConfig config = null;
            System.Array cfgs = _config["WorldCloudConfig"];
            foreach (Object item in cfgs)
            {
                WorldCloudConfig
                    cfg = (WorldCloudConfig)item;
                if (string.Compare(cfg.city, name, true) == 0)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// First PatrolInfoConfig with this id, or null.
        /// </summary>
        public PatrolInfoConfig GetPatrolInfoById(int id)
        {
            PatrolInfoConfig config = null;
            System.Array eventList = _config["PatrolInfoConfig"];
            foreach (Object item in eventList)
            {
                PatrolInfoConfig
                    cfg = (PatrolInfoConfig)item;
                if (cfg.id == id)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Matches HeroConfig2 rows on nameId with an exact comparison.
        /// </summary>
        public HeroConfig2 getHero(string nm)
        {
            HeroConfig2 config = null;
            System.Array heroList = _config["HeroConfig2"];
            foreach (Object item in heroList)
            {
                HeroConfig2
                    cfg = (HeroConfig2)item;
                if (cfg.nameId == nm)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Finds the cost row whose starLevel equals star; it returns null for a star level with no
        /// row.
        /// </summary>
        public StarCostConfig getHeroUpStarCost(int star)
        {
            StarCostConfig config = null;
            System.Array configList = _config["StarCostConfig"];
            foreach (Object item in configList)
            {
                StarCostConfig
                    cfg = (StarCostConfig)item;
                if (cfg.starLevel == star)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Matches ItemConfig rows on nameId exactly; the first match wins.
        /// </summary>
        public ItemConfig getItemByItemID(string nm)
        {
            ItemConfig config = null;
            System.Array itemList = _config["ItemConfig"];
            foreach (Object item in itemList)
            {
                ItemConfig
                    cfg = (ItemConfig)item;
                if (cfg.nameId == nm)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// The value "ALL" selects every type. Rows whose showName equals the marker string in the
        /// inner test are always left out, whatever type was asked for.
        /// </summary>
        public List<ItemConfig> GetItemListByType(string itemType)
        {
            List<ItemConfig>
                list = new List<ItemConfig>();

            System.Array itemList = _config["ItemConfig"];
            foreach (Object item in itemList)
            {
                ItemConfig
                    cfg = (ItemConfig)item;
                if (itemType == "ALL"
                    || cfg.type == itemType)
                {
                    if (cfg.showName != "废弃")
                    {
                        list.Add(cfg);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first item whose type is "120" and whose value1 equals heroName, with both
        /// comparisons exact; otherwise it returns null.
        /// </summary>
        public ItemConfig getHeroUpStarItem(string heroName)
        {
            ItemConfig config = null;
            System.Array itemList = _config["ItemConfig"];
            foreach (Object item in itemList)
            {
                ItemConfig cfg = (ItemConfig)item;
                if (cfg.type == "120" && cfg.value1 == heroName)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// First GuideStepConfig whose stepId equals id, or null.
        /// </summary>
        public GuideStepConfig getGuideByStepId(string id)
        {
            GuideStepConfig config = null;
            System.Array guideList = _config["GuideStepConfig"];
            foreach (Object item in guideList)
            {
                GuideStepConfig cfg = (GuideStepConfig)item;
                if (cfg.stepId == id)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }
        /// <summary>
        /// Returns the row right after the first row whose stepId matches: for steps a, b, c, the
        /// id "b" gives c. The result is null when the match is the last row or when nothing
        /// matches.
        /// </summary>
        public GuideStepConfig getNextGuideByStepId(string id)
        {
            GuideStepConfig config = null;
            System.Array guideList = _config["GuideStepConfig"];
            bool isNext = false;
            for (int i = 0; i < guideList.Length; i++)
            {
                GuideStepConfig cfg = (GuideStepConfig)guideList.GetValue(i);
                if (isNext)
                {
                    config = cfg;
                    break;
                }
                if (cfg.stepId == id)
                {
                    isNext = true;
                }
            }
            return config;
        }
        /// <summary>
        /// Compares the city ignoring case and returns the first MinjuHeroConfig found, or null.
        /// </summary>
        public MinjuHeroConfig GetMinjuHeroByCity(string cityName)
        {
            MinjuHeroConfig
                config = null;
            System.Array cfgs = _config["MinjuHeroConfig"];
            foreach (Object item in cfgs)
            {
                MinjuHeroConfig
                    cfg = (MinjuHeroConfig)item;
                if (string.Compare(
                    cfg.city, cityName, true) == 0)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Compares the cityid field with the given name, ignoring case.
        /// </summary>
        public CityEventConfig GetCityOpenEventByName(string cityName)
        {
            CityEventConfig config = null;
            System.Array eventList = _config["CityEventConfig"];
            foreach (Object item in eventList)
            {
                CityEventConfig
                    cfg = (CityEventConfig)item;
                if (string.Compare(cfg.cityid, cityName, true) == 0)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// First worldexploreConfig with this id, or null.
        /// </summary>
        public worldexploreConfig GetWorldExploreById(int id)
        {
            worldexploreConfig config = null;
            System.Array eventList = _config["worldexploreConfig"];
            foreach (Object item in eventList)
            {
                worldexploreConfig
                    cfg = (worldexploreConfig)item;
                if (cfg.id == id)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// First NorthMarchWeatherConfig with this weatherId, or null.
        /// </summary>
        public NorthMarchWeatherConfig getNorthMarchWeatherConfigs(int weatherId)
        {
            NorthMarchWeatherConfig config = null;
            System.Array eventList = _config["NorthMarchWeatherConfig"];
            foreach (Object item in eventList)
            {
                NorthMarchWeatherConfig cfg = (NorthMarchWeatherConfig)item;
                if (cfg.weatherId == weatherId)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }
        /// <summary>
        /// The color string is first turned into an index by ColorEnum.GetColorIdx, because rows
        /// store color as a number; armyType, grade and color must all match.
        /// </summary>
        public HeroGrowConfig GetHeroGrowConfig(string armyType, int phase, string color)
        {
            HeroGrowConfig
                config = null;
            System.Array eventList = _config["HeroGrowConfig"];
            int nColor = ColorEnum.GetColorIdx(color);
            foreach (Object item in eventList)
            {
                HeroGrowConfig
                    cfg = (HeroGrowConfig)item;
                if (cfg.armyType == armyType
                    && cfg.grade == phase
                    && cfg.color == nColor)
                {
                    config = cfg;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// A building code selects a table. "MY" and "BMY" leave configList null, so they always
        /// return null, and any unknown code falls back to the ranchUpInfoConfig table. Tables are
        /// read with the indexer, so a code whose table was not loaded throws KeyNotFoundException.
        /// </summary>
        public BuildingUpConfig getBuildingUpConfig(string type, int level)
        {
            System.Array configList = null;
            switch (type)
            {
                case "JC"://集市
                    configList = _config["BuildingProduceConfig"];
                    break;
                case "LC"://粮仓
                    configList = _config["TrainLevelConfig"];
                    break;
                case "MC"://牧场
                    configList = _config["ranchUpInfoConfig"];
                    break;
                case "MH"://民居
                    configList = _config["LevelConfigRecord"];
                    break;
                case "NT"://农田
                    configList = _config["LevelConfig"];
                    break;
                case "OFFICE":
                    configList = _config["OfficialUpInfoConfig"];
                    break;
                case "SP"://商铺
                    configList = _config["shopUpInfoConfig"];
                    break;
                case "YK"://银库
                    configList = _config["UpgradeCost"];
                    break;
                 case "GJF":
                    configList = _config["ResourceRefreshConfig"];
                    break;               
                case "JTK":
                    configList = _config["IronDepotUpInfoConfig"];
                    break;
                case "LTC":
                    configList = _config["IronfactoryUpInfoConfig"];
                    break;
                case "MY":
                    break;
                case "BMY":
                    break;
                default:
                    configList = _config["ranchUpInfoConfig"];
                    break;
            }

            if (configList == null)
            {
                return null;
            }

            object result = null;
            // The tables use different classes, so the level is read by reflection. Rows without a
            // public field named "level" are skipped, and the field must hold an int or the cast
            // throws.
            foreach (object item in configList)
            {
                System.Type tp = item.GetType();
                System.Reflection.FieldInfo
                   fieldInfo = tp.GetField("level");
                if (fieldInfo != null)
                {
                    int cfgLv = (int)fieldInfo.GetValue(item);
                    if (cfgLv == level)
                    {
                        result = item;
                        break;
                    }
                }
            }
            if (result != null)
            {
                // The matched row, whatever its class, is passed to BuildingUpConfig.create to get
                // the common result type; null comes back when no row has the requested level.
                return BuildingUpConfig.create(result);
            }
            return null;
        }

        /// <summary>
        /// Returns the highest level among rows whose playLevel does not exceed the player level:
        /// with rows (playLevel 10, level 2), (20, 3) and (30, 4), a player level of 25 gives 3. If
        /// no row qualifies, the result is 0.
        /// </summary>
        public int GetOfficeUpgradeLimitLevel(int nPlayerLevel)
        {
            System.Array officeUpInfoConfigList = _config["OfficialUpInfoConfig"];
            int upgradeLimitLevel = 0;
            foreach (Object item in officeUpInfoConfigList)
            {
                OfficialUpInfoConfig cfg = (OfficialUpInfoConfig)item;
                if (nPlayerLevel >= cfg.playLevel)
                {
                    if (upgradeLimitLevel < cfg.level)
                    {
                        upgradeLimitLevel = cfg.level;
                    }
                }
            }
            return upgradeLimitLevel;
        }

        #region 历练副本

        /// <summary>
        /// Returns the trial rows open on a weekday for one trial name and difficulty. It returns
        /// an empty list when the table is absent or nothing qualifies.
        /// </summary>
        public List<WeeklyTrialConfig>
            GetWeeklyTrials(
                int nWeekDay,
                int nPlayerLevel,
                string shilianName,
                string strDifficult)
        {
            List<WeeklyTrialConfig>
                configList = new List<WeeklyTrialConfig>();
            if (_config.ContainsKey("WeeklyTrialConfig"))
            {
                System.Array cfgs = _config["WeeklyTrialConfig"];
                // The weekday picks a boolean column by name, so nWeekDay 3 reads a field called
                // "week3".
                string weekFlag = "week" + (int)nWeekDay;
                int nDifficult = 0;
                // Reverse lookup of the difficulty label in DIFFICULT_LEVEL_MAP; if the label is
                // not in the map, nDifficult stays 0.
                foreach (int level in WeeklyTrialConfig.DIFFICULT_LEVEL_MAP.Keys)
                {
                    if (strDifficult == WeeklyTrialConfig.DIFFICULT_LEVEL_MAP[level])
                    {
                        nDifficult = level;
                        break;
                    }
                }
                foreach (Object item in cfgs)
                {
                    WeeklyTrialConfig
                        cfg = (WeeklyTrialConfig)item;
                    // A row is kept only when its needLevel equals the difficulty key and does not
                    // exceed nPlayerLevel; with an unknown label, only rows whose needLevel is 0
                    // can qualify.
                    if (cfg.needLevel <= nPlayerLevel
                        && cfg.needLevel == nDifficult)
                    {
                        if (cfg.name == shilianName)
                        {
                            System.Type type = cfg.GetType();
                            System.Reflection.FieldInfo
                                fieldInfo = type.GetField(weekFlag);
                            // If the weekday field is missing, the row is skipped; if it exists,
                            // it must be a bool, or the cast throws.
                            if (fieldInfo != null)
                            {
                                bool bOpened = (bool)fieldInfo.GetValue(cfg);
                                if (bOpened)
                                {
                                    configList.Add(cfg);
                                }
                            }
                        }
                    }
                }
            }
            return configList;
        }

        /// <summary>
        /// Returns the difficulty labels available to the player for one trial name, ordered by
        /// needLevel. For needLevel values 30, 10 and 30 with player level 40, the distinct sorted
        /// levels are 10 and 30, and each is mapped to its label; levels missing from
        /// DIFFICULT_LEVEL_MAP are dropped.
        /// </summary>
        public List<string>
            GetTrialDifficulties(
                int nPlayerLevel,
                string name)
        {
            List<string>
                configList = new List<string>();
            if (_config.ContainsKey("WeeklyTrialConfig"))
            {
                System.Array cfgs = _config["WeeklyTrialConfig"];
                List<int>
                    configLevelList = new List<int>();
                foreach (Object item in cfgs)
                {
                    WeeklyTrialConfig
                        cfg = (WeeklyTrialConfig)item;
                    if (cfg.needLevel <= nPlayerLevel
                        && cfg.name == name)
                    {
                        if (!configLevelList.Contains(cfg.needLevel))
                        {
                            configLevelList.Add(cfg.needLevel);
                        }
                    }
                }
                configLevelList.Sort();
                foreach (int level in configLevelList)
                {
                    if (WeeklyTrialConfig.DIFFICULT_LEVEL_MAP.ContainsKey(level))
                    {
                        configList.Add(
                            WeeklyTrialConfig.DIFFICULT_LEVEL_MAP[level]);
                    }
                }
            }
            return configList;
        }

        /// <summary>
        /// Distinct trial names the player level unlocks, in first-seen order; the list lookup
        /// makes this quadratic in the number of rows.
        /// </summary>
        public List<string>
            GetTrialNames(int nPlayerLevel)
        {
            List<string>
                levelList = new List<string>();
            if (_config.ContainsKey("WeeklyTrialConfig"))
            {
                System.Array cfgs = _config["WeeklyTrialConfig"];
                foreach (Object item in cfgs)
                {
                    WeeklyTrialConfig
                        cfg = (WeeklyTrialConfig)item;
                    if (cfg.needLevel <= nPlayerLevel)
                    {
                        if (!levelList.Contains(cfg.name))
                        {
                            levelList.Add(cfg.name);
                        }
                    }
                }
            }
            return levelList;
        }

        #endregion /~历练副本

        #region 精英副本

        /// <summary>
        /// All StageRewardInfo chapters whose level does not exceed the player level, in table
        /// order; empty if the table is absent.
        /// </summary>
        public List<StageRewardInfo>
            GetChaptersByLevel(int nPlayerLevel)
        {
            List<StageRewardInfo>
                configList = new List<StageRewardInfo>();
            if (_config.ContainsKey("StageRewardInfo"))
            {
                System.Array cfgs = _config["StageRewardInfo"];
                foreach (Object item in cfgs)
                {
                    StageRewardInfo
                        cfg = (StageRewardInfo)item;
                    if (cfg.level <= nPlayerLevel)
                    {
                        configList.Add(cfg);
                    }
                }
            }
            return configList;
        }
        //根据ID取章
        public StageRewardInfo GetChapterById(int nChapter)
        {
            // Returns null both when the table is absent and when no chapter has this id.
            StageRewardInfo config = null;
            if (_config.ContainsKey("StageRewardInfo"))
            {
                System.Array cfgs = _config["StageRewardInfo"];
                foreach (Object item in cfgs)
                {
                    StageRewardInfo
                        cfg = (StageRewardInfo)item;
                    if (cfg.id == nChapter)
                    {
                        config = cfg;
                        break;
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// First EliteFBOneConfig whose fbid matches, or null.
        /// </summary>
        public EliteFBOneConfig
            GetEliteFBOneById(int fbId)
        {
            EliteFBOneConfig config = null;
            if (_config.ContainsKey("EliteFBOneConfig"))
            {
                System.Array cfgs = _config["EliteFBOneConfig"];
                foreach (Object item in cfgs)
                {
                    EliteFBOneConfig
                        cfg = (EliteFBOneConfig)item;
                    if (cfg.fbid == fbId)
                    {
                        config = cfg;
                        break;
                    }
                }
            }
            return config;
        }
        //根据章取该章的 小节
        public List<EliteFBOneConfig>
            GetEliteFBOnesByGroup(StageRewardInfo groupConfig)
        {
            List<EliteFBOneConfig>
                configList = new List<EliteFBOneConfig>();
            // Chapter slots are public int fields named fb1 to fb5, read by reflection in that
            // order. Each id is resolved through GetEliteFBOneById, so missing fields and ids
            // without a row are skipped, and a chapter with only fb1 and fb2 filled gives at most
            // two entries.
            System.Type type = groupConfig.GetType();
            for (int i = 1; i <= 5; i++)
            {
                System.Reflection.FieldInfo
                    fieldInfo = type.GetField("fb" + i);
                if (fieldInfo != null)
                {
                    int fbId = (int)fieldInfo.GetValue(groupConfig);
                    EliteFBOneConfig cfg = GetEliteFBOneById(fbId);
                    if (cfg != null)
                    {
                        configList.Add(cfg);
                    }
                }
            }

            return configList;
        }

        #region new 精英副本

        /// <summary>
        /// ExtendedConfig chapters whose level does not exceed the player level, in table order.
        /// </summary>
        public List<ExtendedConfig>
            GetEliteFB2GroupsByLevel(int nPlayerLevel)
        {
            List<ExtendedConfig>
                configList = new List<ExtendedConfig>();
            if (_config.ContainsKey("ExtendedConfig"))
            {
                System.Array cfgs = _config["ExtendedConfig"];
                foreach (Object item in cfgs)
                {
                    ExtendedConfig
                        cfg = (ExtendedConfig)item;
                    if (cfg.level <= nPlayerLevel)
                    {
                        configList.Add(cfg);
                    }
                }
            }
            return configList;
        }

        //根据ID取章
        public ExtendedConfig GetEliteFB2Group(int nChapter)
        {
            // Returns null when the ExtendedConfig table is absent or has no row with this id.
            ExtendedConfig config = null;
            if (_config.ContainsKey("ExtendedConfig"))
            {
                System.Array cfgs = _config["ExtendedConfig"];
                foreach (Object item in cfgs)
                {
                    ExtendedConfig
                        cfg = (ExtendedConfig)item;
                    if (cfg.id == nChapter)
                    {
                        config = cfg;
                        break;
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// First EliteFBDetail2Config whose fbid matches, or null.
        /// </summary>
        public EliteFBDetail2Config
            GetEliteFB2ById(int fbId)
        {
            EliteFBDetail2Config config = null;
            if (_config.ContainsKey("EliteFBDetail2Config"))
            {
                System.Array cfgs = _config["EliteFBDetail2Config"];
                foreach (Object item in cfgs)
                {
                    EliteFBDetail2Config
                        cfg = (EliteFBDetail2Config)item;
                    if (cfg.fbid == fbId)
                    {
                        config = cfg;
                        break;
                    }
                }
            }
            return config;
        }

        //根据章取该章的 小节
        public List<EliteFBDetail2Config>
            GetEliteFB2ByGroup(ExtendedConfig groupConfig)
        {
            List<EliteFBDetail2Config>
                configList = new List<EliteFBDetail2Config>();
            // Follows the same fb1 to fb5 reflection walk as GetEliteFBOnesByGroup, but resolves
            // ids against the EliteFBDetail2Config table.
            System.Type type = groupConfig.GetType();
            for (int i = 1; i <= 5; i++)
            {
                System.Reflection.FieldInfo
                    fieldInfo = type.GetField("fb" + i);
                if (fieldInfo != null)
                {
                    int fbId = (int)fieldInfo.GetValue(groupConfig);
                    EliteFBDetail2Config cfg = GetEliteFB2ById(fbId);
                    if (cfg != null)
                    {
                        configList.Add(cfg);
                    }
                }
            }
            return configList;
        }

        #endregion

        /// <summary>
        /// Returns every row with this prize id; when bViewOnly is true, only rows with isView set
        /// are included. Several rows can share one id, so the result is a list.
        /// </summary>
        public List<PrizeConfig>
            GetPrizesById(int prizeId, bool bViewOnly)
        {
            List<PrizeConfig>
                resultList = new List<PrizeConfig>();
            if (_config.ContainsKey("PrizeConfig"))
            {
                System.Array cfgs = _config["PrizeConfig"];
                foreach (Object item in cfgs)
                {
                    PrizeConfig
                        cfg = (PrizeConfig)item;
                    if (cfg.id == prizeId)
                    {
                        if (bViewOnly)
                        {
                            if (cfg.isView)
                            {
                                resultList.Add(cfg);
                            }
                        }
                        else
                        {
                            resultList.Add(cfg);
                        }
                    }
                }
            }
            return resultList;
        }

        #endregion /~精英副本

        #region 军需处
        public ItemInfo GetShopItem(
            string type,
            int configId)
        {
            string strConfigName = string.Empty;
            ItemInfo
                wantValue = null;

            // Maps a shop code to the table name its reader produces; an unknown code leaves the
            // name empty, and the method returns null.
            switch (type)
            {
                case "BLACK":
                    strConfigName = "BlackShopItemConfig";
                    break;
                case "EXPLOIT":
                    strConfigName = "DuweifuShopItemConfig";
                    break;
                case "ARMAMENT":
                    strConfigName = "JunxiepuShopItemConfig";
                    break;
                case "GOODS":
                    strConfigName = "ZahuopuShopItemConfig";
                    break;
                case "VALUABLE":
                    strConfigName = "TreasureShopItemConfig";
                    break;
                case "CORPS":
                    strConfigName = "LegionShopItemConfig";
                    break;
                case "LONGMARCH": //长征军需处
                    strConfigName = "LongMarchItemShopItemConfig";
                    break;
                case "CSKING": //冲刺长安
                    strConfigName = "KingShopItemConfig";
                    break;
                case "ARENA":
                    strConfigName = "TournamentShopItemConfig";
                    break;
                case "TRAVEL":
                    strConfigName = "AdventureMapShopItemConfig";
                    break;
            }

            if (!string.IsNullOrEmpty(strConfigName)
                && _config.ContainsKey(strConfigName))
            {
                System.Array cfgs = _config[strConfigName];
                foreach (Object item in cfgs)
                {
                    // Rows of every listed shop table are cast to ItemInfo, so each of those
                    // tables must hold ItemInfo rows, or the cast throws.
                    ItemInfo
                        junxiepuShopItemConfig = (ItemInfo)item;
                    if (junxiepuShopItemConfig.key == configId)
                    {
                        wantValue = junxiepuShopItemConfig;
                        break;
                    }
                }
            }
            return wantValue;
        }
        #endregion

        #region 地图找宝剿匪

        /// <summary>
        /// Both the city name and the mode must match exactly; the first match wins, and null is
        /// returned when the table is absent or nothing matches.
        /// </summary>
        public NewKillBanditConfig getNewBanditConfig(string ctName, string mode)
        {
            NewKillBanditConfig
                wantValue = null;

            if (_config.ContainsKey("NewKillBanditConfig"))
            {
                System.Array cfgs = _config["NewKillBanditConfig"];
                foreach (Object item in cfgs)
                {
                    NewKillBanditConfig
                        killBandit = (NewKillBanditConfig)item;
                    if (killBandit.cityName == ctName
                        && killBandit.mode == mode)
                    {
                        wantValue = killBandit;
                        break;
                    }
                }
            }
            return wantValue;
        }

        #endregion

        #region 长征战役
        /// <summary>
        /// First LongMarchShopConfig whose ID matches, or null.
        /// </summary>
        public LongMarchShopConfig getLongMarchShopConfig(int ID)
        {
            LongMarchShopConfig
                wantValue = null;

            if (_config.ContainsKey("LongMarchShopConfig"))
            {
                System.Array cfgs = _config["LongMarchShopConfig"];
                foreach (Object item in cfgs)
                {
                    LongMarchShopConfig
                        junxiepuShopItemConfig = (LongMarchShopConfig)item;
                    if (junxiepuShopItemConfig.ID == ID)
                    {
                        wantValue = junxiepuShopItemConfig;
                        break;
                    }
                }
            }

            return wantValue;
        }
        /// <summary>
        /// First LongMarchCityConfig whose id matches, or null.
        /// </summary>
        public LongMarchCityConfig getLongMarchCityConfig(int id)
        {
            LongMarchCityConfig
                wantValue = null;

            if (_config.ContainsKey("LongMarchCityConfig"))
            {
                System.Array cfgs = _config["LongMarchCityConfig"];
                foreach (Object item in cfgs)
                {
                    LongMarchCityConfig
                        cfgrow = (LongMarchCityConfig)item;
                    if (cfgrow.id == id)
                    {
                        wantValue = cfgrow;
                        break;
                    }
                }
            }

            return wantValue;
        }
        #endregion

        #region vip功能开启等级
        /// <summary>
        /// Exact match on type; it returns null when the table is absent or nothing matches.
        /// </summary>
        public VipFuncitonOpenLevelConfig getVIPFuncOpenConfig(string type)
        {
            VipFuncitonOpenLevelConfig
                config = null;
            if (_config.ContainsKey("VipFuncitonOpenLevelConfig"))
            {
                System.Array cfgs = _config["VipFuncitonOpenLevelConfig"];
                foreach (Object item in cfgs)
                {
                    VipFuncitonOpenLevelConfig
                        cfg = (VipFuncitonOpenLevelConfig)item;
                    if (cfg.type == type)
                    {
                        config = cfg;
                        break;
                    }
                }
            }
            return config;
        }
        #endregion

        #region 北伐英雄
        /// <summary>
        /// Counts the reward thresholds the score reaches, without assuming any row order: with
        /// thresholds 100, 200 and 300, a score of 250 gives step 2. It returns 0 when the table is
        /// absent.
        /// </summary>
        public int GetNWRewardStep(int nZhanji)
        {
            int nStep = 0;
            if (_config.ContainsKey("NWScoreRewardsConfig"))
            {
                System.Array cfgs = _config["NWScoreRewardsConfig"];
                foreach (Object item in cfgs)
                {
                    NWScoreRewardsConfig
                        cfg = (NWScoreRewardsConfig)item;
                    if (nZhanji >= cfg.score)
                    {
                        nStep++;
                    }
                }
            }
            return nStep;
        }
        #endregion

        #region 府衙属性加成配置表
        /// <summary>
        /// Uses the indexer without a ContainsKey check, so it throws KeyNotFoundException if this
        /// table was not loaded; otherwise it returns the first row with the id, or null.
        /// </summary>
        public FiefCommandingOfficeConfig getFiefCommandingOfficeConfig(int id)
        {
            FiefCommandingOfficeConfig
                wantValue = null;
            System.Array cfgs = _config["FiefCommandingOfficeConfig"];
            foreach (Object item in cfgs)
            {
                FiefCommandingOfficeConfig
                    junxiepuShopItemConfig = (FiefCommandingOfficeConfig)item;
                if (junxiepuShopItemConfig.id == id)
                {
                    wantValue = junxiepuShopItemConfig;
                    break;
                }
            }
            return wantValue;
        }

        /// <summary>
        /// Rows whose openLv does not exceed the player level, in table order; this also throws if
        /// the table is missing.
        /// </summary>
        public List<FiefCommandingOfficeConfig>
            GetFiefCommandingOfficeConfigListyByLevel(int nPlayerLevel)
        {
            List<FiefCommandingOfficeConfig>
                list = new List<FiefCommandingOfficeConfig>();
            System.Array Configs = _config["FiefCommandingOfficeConfig"];
            foreach (Object item in Configs)
            {
                FiefCommandingOfficeConfig
                    config = (FiefCommandingOfficeConfig)item;
                if (config.openLv <= nPlayerLevel)
                {
                    list.Add(config);
                }
            }
            return list;
        }
        #endregion

        #region 额外产出配置表
        /// <summary>
        /// Copies every row into a new list; it throws KeyNotFoundException if the table was not
        /// loaded.
        /// </summary>
        public List<FactoryExtraProduceConfig>
            GetFactoryExtraProduceConfigList()
        {
            List<FactoryExtraProduceConfig>
                list = new List<FactoryExtraProduceConfig>();
            System.Array Configs = _config["FactoryExtraProduceConfig"];
            foreach (Object item in Configs)
            {
                FactoryExtraProduceConfig
                    config = (FactoryExtraProduceConfig)item;
                list.Add(config);
            }
            return list;
        }
        #endregion
        #endregion

        /// <summary>
        /// Orders OpenCityConfig rows by ascending id for GetOpenCityConfigListByName: the result
        /// is negative when x.id is smaller, zero when the ids are equal, and positive otherwise.
        /// </summary>
        private class IDSortComparer
            : IComparer<OpenCityConfig>
        {
            #region IComparer<OpenCityConfig> 成员

            public int Compare(
                OpenCityConfig x,
                OpenCityConfig y)
            {
                return x.id - y.id;
            }

            #endregion
        }
    }
}
