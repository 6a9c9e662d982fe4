/*
 * Turns zipped configuration archives into in-memory tables and answers lookups over them.
 * InitDict registers one BinaryDataReader per table. LoadFromBytes, LoadFromFile, LoadFromStream
 * or ImportConfigArchive then walk the archive entries and hand each entry whose file name matches
 * a loader's EntryName to that loader. The parsed array goes into _config under the runtime type
 * name of its first element, and every lookup method reads _config by that name and scans the rows
 * in order. Each load empties the loader list, so InitDict must run again before every load or
 * import. Backup archives are kept in the application's startup folder as bak_{version}.cfg, and
 * SaveBackup leaves at most one of them.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using KingAssist.Game;

namespace KingAssist.Config
{
    class ConfigManager
    {
        /// <summary>
        /// Loaders created by InitDict, each matched to an archive entry by its EntryName. It is
        /// null until InitDict runs and is emptied at the end of LoadFromStream and
        /// ImportConfigArchive, so it only holds loaders between InitDict and the next load.
        /// </summary>
        private List<BinaryDataReader> m_LoaderList;

        /// <summary>
        /// Parsed tables keyed by the type name of each table's first element, not by the loader's
        /// name. The key strings used by the lookups below must equal that element type's Name
        /// exactly. Tables that parse to null or to zero rows are never stored.
        /// </summary>
        private Dictionary<string, Array> _config;
        /// <summary>
        /// Receives error messages from the load methods. LoadFromBytes, LoadFromFile and
        /// FindConfigUrl log through it in their catch blocks without a null check, so it should be
        /// set before they can fail.
        /// </summary>
        public UserSession User;

        public string GameVersion { get; set; }

        /// <summary>
        /// Creates only the empty table store; the loader list is built separately by InitDict.
        /// </summary>
        public ConfigManager()
        {
            _config = new Dictionary<string, Array>();
        }

        /// <summary>
        /// Registers every loader in a fresh list, replacing any earlier list. Call it before each
        /// load or import, because those methods empty the list when they finish. List order only
        /// matters when two loaders share an EntryName: LoadFromStream hands the entry to every
        /// match in list order on the same stream, while ImportConfigArchive stops at the first
        /// match.
        /// </summary>
        public void InitDict()
        {
            m_LoaderList = new List<BinaryDataReader>();
            m_LoaderList.Add(new CityPosConfigLoader());
            m_LoaderList.Add(new CityPathConfigLoader());
            m_LoaderList.Add(new CityLayoutConfigLoader());
            m_LoaderList.Add(new CityIndustryInfoConfigLoader());
            m_LoaderList.Add(new CityOpenEventLoader());
            m_LoaderList.Add(new HeroConfigLoader());
            m_LoaderList.Add(new HeroEuqipmentConfigLoader());
            m_LoaderList.Add(new HeroGetUpCostConfigLoader());
            m_LoaderList.Add(new ProduceTableParser());
            m_LoaderList.Add(new OpenCityConfigLoader());
            m_LoaderList.Add(new TeamInstanceDuplicateConfigLoader());
            m_LoaderList.Add(new PlayerTaskConfigLoader());
            m_LoaderList.Add(new TeamInstanceTimesConfigLoader());
            m_LoaderList.Add(new HeroSkillConfigLoader());
            m_LoaderList.Add(new TeamSkillConfigLoader());
            m_LoaderList.Add(new PatrolInfoConfigLoader());
            m_LoaderList.Add(new MainGuideConfigLoader());
            m_LoaderList.Add(new ItemConfigLoader());
            m_LoaderList.Add(new buildingInfoConfigLoader());
            m_LoaderList.Add(new CityBuildConfigLoader());
            m_LoaderList.Add(new CityRewardConfigLoader());
            m_LoaderList.Add(new cashboxUpInfoConfigLoader());
            m_LoaderList.Add(new shopUpInfoConfigLoader());
            m_LoaderList.Add(new OfficialUpInfoConfigLoader());
            m_LoaderList.Add(new farmlandUpInfoConfigLoader());
            m_LoaderList.Add(new ranchUpInfoConfigLoader());
            m_LoaderList.Add(new factoryUpInfoConfigLoader());
            m_LoaderList.Add(new MinjuHeroConfigLoader());
            m_LoaderList.Add(new MinjuHeroExtraConfigLoader());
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

        // LoadFromBytes
        public bool LoadFromBytes(byte[] cfgData)
        {
            // Wraps the raw archive bytes in a memory stream and passes them to LoadFromStream.
            // Null input returns false without logging and without touching the loaded tables. Any
            // exception is logged and turns the result false, including the one thrown when
            // InitDict was not called.
            bool bRet = true;
            if (cfgData == null)
            {
                return false;
            }

            try
            {
                MemoryStream memStream = new MemoryStream(cfgData);
                bRet = LoadFromStream(memStream);
                memStream.Close();
            }
            catch (Exception ex)
            {
                bRet = false;
                User.Log("LoadFromBytes: " + ex.Message);
            }
            return bRet;
        }

        /// <summary>
        /// Opens the archive file read-only and passes it to LoadFromStream. A file that cannot be
        /// opened, or an archive that cannot be read, is logged and gives false.
        /// </summary>
        public bool LoadFromFile(string strFile)
        {
            bool bRet = true;
            try
            {
                FileStream fs = File.OpenRead(strFile);
                bRet = LoadFromStream(fs);
                fs.Close();
            }
            catch (Exception ex)
            {
                bRet = false;
                User.Log("LoadFromFile: " + ex.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Replaces all loaded tables with those in the archive. Returns true only if no matching
        /// entry threw while parsing. A failing entry is logged and skipped while later entries
        /// still load, so false can come with a partly filled _config.
        /// </summary>
        public bool LoadFromStream(Stream stream)
        {
            bool bRet = true;
            ZipInputStream zipStream = new ZipInputStream(stream);
            // Clearing first means tables from an earlier load never survive, even those this
            // archive lacks.
            _config.Clear();

            ZipEntry theEntry;
            while ((theEntry = zipStream.GetNextEntry()) != null)
            {
                // Only the file-name part is compared, so an entry at any folder depth can match a
                // loader. Directory entries give an empty name and are skipped.
                string entryFileName = Path.GetFileName(theEntry.Name);
                if (!string.IsNullOrEmpty(entryFileName))
                {
                    foreach (var config in m_LoaderList)
                    {
                        // The match ignores case, and the loop does not stop at the first match,
                        // so every loader with this EntryName parses the entry in list order.
                        if (string.Compare(config.EntryName, entryFileName, true) == 0)
                        {
                            try
                            {
                                // The loader reads the current entry's decompressed bytes straight
                                // from the zip stream, so it must finish parsing before
                                // GetNextEntry moves to the next entry.
                                config.FileStream = zipStream;
                                Array arrObj = config.Parse();
                                // Null or empty results are dropped, so a later lookup finds no
                                // key for that table. Adding a second table whose element type
                                // name is already present makes Add throw ArgumentException, which
                                // the catch below logs and counts as a failure.
                                if (arrObj != null && arrObj.Length > 0)
                                {
                                    object obj = arrObj.GetValue(0);
                                    Type configType = obj.GetType();
                                    _config.Add(configType.Name, arrObj);
                                }
                            }
                            catch (Exception ex)
                            {
                                bRet = false;
                                if (User != null)
                                {
                                    User.Log(string.Format("{0} error: {1}", entryFileName, ex.Message));
                                }
                            }
                        }
                    }
                }
            }
            zipStream.Close();

            // With the list emptied, a second load without a new InitDict call matches nothing. It
            // leaves _config empty and still returns true.
            m_LoaderList.Clear();

            return bRet;
        }

        /// <summary>
        /// Returns the text in the version archive that starts at res/config/config.cfg and runs up
        /// to, but not including, the next newline; a carriage return before that newline stays in
        /// the result. Only the first entry for which NativeDecryptApi.HasDefineConfigName returns
        /// true is read. The result is an empty string on null input, when no entry qualifies, when
        /// the marker or a following newline is missing, or on any exception.
        /// </summary>
        public string FindConfigUrl(byte[] versionData)
        {
            string strUrl = string.Empty;
            if (versionData == null)
            {
                return strUrl;
            }
            try
            {
                string value = "res/config/config.cfg";

                MemoryStream memStream = new MemoryStream(versionData);

                ZipInputStream zipStream = new ZipInputStream(memStream);

                ZipEntry theEntry;
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    string entryFileName = Path.GetFileName(theEntry.Name);
                    if (!string.IsNullOrEmpty(entryFileName) && NativeDecryptApi.HasDefineConfigName(entryFileName, true))
                    {
                        // The buffer is sized from the zip stream's Length for the current entry
                        // and reuses the versionData variable; the caller's array is not changed.
                        versionData = new byte[zipStream.Length];

                        zipStream.Read(versionData, 0, (int)zipStream.Length);

                        string strResult = Encoding.UTF8.GetString(versionData);
                        int idx = strResult.IndexOf(value);
                        // A break here leaves strUrl empty and stops the scan, so later qualifying
                        // entries are never tried.
                        if (idx == -1)
                            break;
                        // Example: if a line of the entry reads res/config/config.cfg?v=7 followed
                        // by a newline, idx is at the start of res and idx1 at that newline, so
                        // Substring with length idx1 - idx yields res/config/config.cfg?v=7
                        // without the newline.
                        int idx1 = strResult.IndexOf('\n', idx);
                        if (idx1 == -1)
                            break;

                        strUrl = strResult.Substring(idx, idx1 - idx);
                        break;
                    }
                }
                zipStream.Close();
                memStream.Close();
            }
            catch (Exception ex)
            {
                User.Log("LoadConfigUrl: " + ex.Message);
            }

            return strUrl;
        }

        // Try to find the config data backup file
        public string FindBackupFile()
        {
            // Orders the files in the startup folder with the FileSort comparer built from
            // LastWriteTime and Desc. It returns the full path of the first file whose lower-cased
            // name starts with bak_ and ends with .cfg, or an empty string when there is none.
            string strFile = string.Empty;
            DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath);
            FileInfo[] fiArr = dirInfo.GetFiles();
            Array.Sort(fiArr, new FileSort(FileOrder.LastWriteTime, FileAsc.Desc));
            foreach (FileInfo fi in fiArr)
            {
                string strFileName = fi.Name.ToLower();
                if (strFileName.StartsWith("bak_") && strFileName.EndsWith(".cfg"))
                {
                    strFile = Path.Combine(Application.StartupPath, fi.Name);
                    break;
                }
            }

            return strFile;
        }

        /// <summary>
        /// Looks for the exact backup of one version: versionId 1024 gives bak_1024.cfg in the
        /// startup folder. Returns the full path when the file exists and an empty string
        /// otherwise, so callers test the result with string.IsNullOrEmpty.
        /// </summary>
        public string FindBackupFile(string versionId)
        {
            string strFile = Path.Combine(Application.StartupPath, string.Format("bak_{0}.cfg", versionId));
            if (File.Exists(strFile))
            {
                return strFile;
            }
            return string.Empty;
        }

        // Save data to file
        public void SaveBackup(byte[] cfgData, string versionId)
        {
            // Writes the archive bytes as bak_{versionId}.cfg. Null data does nothing. An existing
            // backup for the same version is never overwritten, and that early return also leaves
            // the backups of other versions in place.
            if (cfgData == null)
            {
                return;
            }

            string strNewDataFile = Path.Combine(Application.StartupPath, string.Format("bak_{0}.cfg", versionId));
            if (File.Exists(strNewDataFile))
                return;

            // If there old file , delete it
            string[] fileList = Directory.GetFiles(Application.StartupPath, "*.cfg");
            // Every other bak_*.cfg is deleted before the new file is written: after a save for
            // version 100, a save for 101 leaves only bak_101.cfg. The name is checked again
            // because the *.cfg search pattern can also match longer extensions such as .cfgx, and
            // ToLower makes the check ignore case.
            foreach (string fileName in fileList)
            {
                string strFileName = Path.GetFileName(fileName).ToLower();
                if (strFileName.StartsWith("bak_") && strFileName.EndsWith(".cfg"))
                {
                    File.Delete(fileName);
                }
            }

            // FileMode.Create would truncate a file of that name, but the earlier Exists check
            // means none is present here.
            FileStream fs = new FileStream(strNewDataFile, FileMode.Create, FileAccess.Write);
            fs.Write(cfgData, 0, cfgData.Length);
            fs.Close();
        }

        /// <summary>
        /// Parses a zip archive file the way LoadFromStream does, but adds to the existing tables
        /// instead of clearing them, and can write each parsed table as XML. It returns how many
        /// entries produced a non-empty table that was stored and, when a folder is given,
        /// exported. It needs InitDict first and empties the loader list on success.
        /// </summary>
        public int ImportConfigArchive(string filePath, string targetXmlFolder)
        {
            int nMergeCount = 0;
            string strClassName = string.Empty;
            try
            {
                // The path is trimmed of surrounding spaces before opening. A failure to open or
                // read the archive lands in the outer catch, which shows a message box and returns
                // the count reached so far.
                ZipInputStream zipStream = new ZipInputStream(File.OpenRead(filePath.Trim()));

                ZipEntry theEntry;
                string nPackerFlag = " ";
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    nPackerFlag = Path.GetDirectoryName(theEntry.Name);
                    if (nPackerFlag.IndexOf("\\") >= 0)
                    {
                        nPackerFlag = nPackerFlag.Substring(0, nPackerFlag.IndexOf("\\") + 1);
                    }
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // Only the first loader whose EntryName matches the entry's file name is
                        // used; both the success path and the failure path break out of the loop.
                        foreach (var config in m_LoaderList)
                        {
                            if (string.Compare(config.EntryName, fileName, true) == 0)
                            {
                                // Kept so that both the per-entry log and the outer message box
                                // can name the loader that was matched last.
                                strClassName = config.GetType().Name;
                                try
                                {
                                    config.FileStream = zipStream;
                                    Array arrObj = config.Parse();
                                    if (arrObj != null && arrObj.Length > 0)
                                    {
                                        object obj = arrObj.GetValue(0);
                                        Type configType = obj.GetType();
                                        // _config is not cleared in this method, so a table whose
                                        // element type name is already loaded makes Add throw. The
                                        // catch logs it, and the entry is skipped without being
                                        // exported or counted.
                                        _config.Add(configType.Name, arrObj);

                                        if (!string.IsNullOrEmpty(targetXmlFolder))
                                        {
                                            // The XML file is named after the entry, so entry
                                            // x.bin becomes x.bin.xml in targetXmlFolder. An
                                            // existing file of that name is deleted first, and a
                                            // null or empty folder skips the export.
                                            string outputXml = Path.Combine(targetXmlFolder, fileName + ".xml");
                                            if (File.Exists(outputXml))
                                            {
                                                File.Delete(outputXml);
                                            }
                                            config.SaveToXml(outputXml, arrObj);
                                        }
                                        // The count rises only after the export succeeds, so if
                                        // SaveToXml throws, the table stays in _config but is not
                                        // counted.
                                        nMergeCount++;
                                    }
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    if (User != null)
                                    {
                                        User.Log(string.Format("{0} error: {1}", strClassName, ex.Message));
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                zipStream.Close();

                m_LoaderList.Clear();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\r\nClassName:   " + strClassName);
            }
            return nMergeCount;
        }

        /// <summary>
        /// The only lookup that tolerates an absent table: it returns null instead of throwing.
        /// className must be the element type name used as the key at load time.
        /// </summary>
        public Array GetConfigList(string className)
        {
            if (_config.ContainsKey(className))
            {
                return _config[className];
            }
            return null;
        }

        /// <summary>
        /// Linear scan for the first row with the given id, or null if none. Like the other lookups
        /// that index _config without checking, it throws KeyNotFoundException when the table was
        /// not loaded.
        /// </summary>
        public CityPosConfig getCityPos(int id)
        {
            CityPosConfig result = null;
            Array arrObj = _config["CityPosConfig"];

            foreach (object obj in arrObj)
            {
                CityPosConfig config = obj as CityPosConfig;
                if (config.id == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies every row into a new list. The list can be changed freely, but its items are the
        /// same objects held in _config.
        /// </summary>
        public List<CityConfig> GetCityList()
        {
            List<CityConfig> resultList = new List<CityConfig>();
            Array arrObj = _config["CityConfig"];

            foreach (object obj in arrObj)
            {
                resultList.Add(obj as CityConfig);
            }
            return resultList;
        }

        /// <summary>
        /// Returns the first city row with a matching id, or null.
        /// </summary>
        public CityConfig getCity(int id)
        {
            CityConfig result = null;
            Array arrObj = _config["CityConfig"];

            foreach (object obj in arrObj)
            {
                CityConfig config = obj as CityConfig;
                if (config.id == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses exact, case-sensitive name equality; if names repeat, the first row wins.
        /// </summary>
        public CityConfig GetCityByName(string name)
        {
            CityConfig result = null;
            Array arrObj = _config["CityConfig"];

            foreach (object obj in arrObj)
            {
                CityConfig config = obj as CityConfig;
                if (config.name == name)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all path rows in table order as a fresh list over the shared row objects.
        /// </summary>
        public List<CityPathConfig> getCityPath()
        {
            List<CityPathConfig> resultList = new List<CityPathConfig>();
            Array arrObj = _config["CityPathConfig"];

            foreach (object obj in arrObj)
            {
                resultList.Add(obj as CityPathConfig);
            }
            return resultList;
        }

        /// <summary>
        /// Collects every row for the city, ordered by ascending id. It returns null, not an empty
        /// list, when no row matches, so callers must test for null. The match uses string.Compare
        /// without ignoring case.
        /// </summary>
        public List<OpenCityConfig> GetOpenCityConfigListByName(string cityName)
        {
            List<OpenCityConfig> resCityConfigList = null;
            Array arrObj = _config["OpenCityConfig"];

            foreach (object obj in arrObj)
            {
                OpenCityConfig config = obj as OpenCityConfig;
                if (string.Compare(config.cityName, cityName) == 0)
                {
                    if (resCityConfigList == null)
                    {
                        resCityConfigList = new List<OpenCityConfig>();
                    }
                    resCityConfigList.Add(config);
                }
            }
            if (resCityConfigList != null)
            {
                // Sorting is skipped for a single row, which is already in order.
                if (resCityConfigList.Count > 1)
                {
                    resCityConfigList.Sort(new IDSortComparer());
                }
            }

            return resCityConfigList;
        }

        /// <summary>
        /// Orders by id ascending by returning the difference: ids 7 and 3 give 4, so the row with
        /// 3 sorts first.
        /// </summary>
        private class IDSortComparer : IComparer<OpenCityConfig>
        {
            public int Compare(OpenCityConfig x, OpenCityConfig y)
            {
                // 按ID从小到大排序
                return x.id - y.id;
            }
        }

        /// <summary>
        /// Returns the first task with the id, or null.
        /// </summary>
        public PlayerTaskConfig GetPlayerTaskById(int id)
        {
            PlayerTaskConfig result = null;
            Array arrObj = _config["PlayerTaskConfig"];

            foreach (object obj in arrObj)
            {
                PlayerTaskConfig config = obj as PlayerTaskConfig;
                if (config.id == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all tasks of the type in table order, or an empty list when none match.
        /// </summary>
        public List<PlayerTaskConfig> GetPlayerTasksByType(string type)
        {
            List<PlayerTaskConfig> retList = new List<PlayerTaskConfig>();
            Array arrObj = _config["PlayerTaskConfig"];

            foreach (object obj in arrObj)
            {
                PlayerTaskConfig config = obj as PlayerTaskConfig;
                if (config.type == type)
                {
                    retList.Add(config);
                }
            }
            return retList;
        }

        /// <summary>
        /// Matches on duplicateId rather than on a field named id.
        /// </summary>
        public TeamInstanceDuplicateConfig GetTeamInstanceDuplicate(int id)
        {
            TeamInstanceDuplicateConfig result = null;
            Array arrObj = _config["TeamInstanceDuplicateConfig"];

            foreach (object obj in arrObj)
            {
                TeamInstanceDuplicateConfig config = obj as TeamInstanceDuplicateConfig;
                if (config.duplicateId == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads times from the first row only and ignores any further rows. Throws if the table
        /// was not loaded.
        /// </summary>
        public int GetTeamInstanceTimes()
        {
            TeamInstanceTimesConfig config = _config["TeamInstanceTimesConfig"].GetValue(0) as TeamInstanceTimesConfig;
            return config.times;
        }

        /// <summary>
        /// Compares city names ignoring case; the first matching row is returned.
        /// </summary>
        public WorldCloudConfig GetWorldCloudByCity(string name)
        {
            WorldCloudConfig result = null;
            Array arrObj = _config["WorldCloudConfig"];

            foreach (object obj in arrObj)
            {
                WorldCloudConfig config = obj as WorldCloudConfig;
                if (string.Compare(config.city, name, true) == 0)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        public PatrolInfoConfig GetPatrolInfoById(int id)
        {
            PatrolInfoConfig result = null;
            Array arrObj = _config["PatrolInfoConfig"];

            foreach (object obj in arrObj)
            {
                PatrolInfoConfig config = obj as PatrolInfoConfig;
                if (config.id == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches nm against nameId and returns null when no hero has that nameId.
        /// </summary>
        public HeroConfig getHero(string nm)
        {
            HeroConfig result = null;
            Array arrObj = _config["HeroConfig"];

            foreach (object obj in arrObj)
            {
                HeroConfig config = obj as HeroConfig;
                if (config.nameId == nm)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the cost row whose starLevel equals star, or null.
        /// </summary>
        public StarUpgradeConfig getHeroUpStarCost(int star)
        {
            StarUpgradeConfig result = null;
            Array arrObj = _config["StarUpgradeConfig"];

            foreach (object obj in arrObj)
            {
                StarUpgradeConfig config = obj as StarUpgradeConfig;
                if (config.starLevel == star)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares nm with each item's name field using exact, case-sensitive equality.
        /// </summary>
        public ItemConfig getItemByItemID(string nm)
        {
            ItemConfig result = null;
            Array arrObj = _config["ItemConfig"];

            foreach (object obj in arrObj)
            {
                ItemConfig config = obj as ItemConfig;
                if (config.name == nm)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Passing ALL includes every type; otherwise type must match exactly. In both cases, rows
        /// whose realName equals the marker string compared below are left out.
        /// </summary>
        public List<ItemConfig> GetItemListByType(string itemType)
        {
            List<ItemConfig> makeItemList = new List<ItemConfig>();
            Array arrObj = _config["ItemConfig"];

            foreach (object obj in arrObj)
            {
                ItemConfig config = obj as ItemConfig;
                if (itemType == "ALL" || config.type == itemType)
                {
                    if (config.realName != "废弃")
                    {
                        makeItemList.Add(config);
                    }
                }
            }
            return makeItemList;
        }

        /// <summary>
        /// Finds the first item whose type is the string 120 and whose value1 equals heroName; null
        /// when none matches.
        /// </summary>
        public ItemConfig getHeroUpStarItem(string heroName)
        {
            ItemConfig result = null;
            Array arrObj = _config["ItemConfig"];

            foreach (object obj in arrObj)
            {
                ItemConfig config = obj as ItemConfig;
                if (config.type == "120" && config.value1 == heroName)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Exact match on stepId, or null.
        /// </summary>
        public GuideStepConfig getGuideByStepId(string id)
        {
            GuideStepConfig result = null;
            Array arrObj = _config["GuideStepConfig"];

            foreach (object obj in arrObj)
            {
                GuideStepConfig config = obj as GuideStepConfig;
                if (config.stepId == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the row that follows the first row with stepId id, so the step sequence is the
        /// table's own order. Example: for steps a, b, c, id b gives c, while id c, being last, and
        /// an unknown id both give null.
        /// </summary>
        public GuideStepConfig getNextGuideByStepId(string id)
        {
            GuideStepConfig result = null;
            Array arrObj = _config["GuideStepConfig"];

            bool bFind = false;
            for (int i = 0; i < arrObj.Length; i++)
            {
                GuideStepConfig config = arrObj.GetValue(i) as GuideStepConfig;
                if (bFind)
                {
                    result = config;
                    break;
                }
                else if (config.stepId == id)
                {
                    bFind = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches the city ignoring case; if a city has several rows, the first wins.
        /// </summary>
        public MinjuHeroConfig GetMinjuHeroByCity(string cityName)
        {
            MinjuHeroConfig result = null;
            Array arrObj = _config["MinjuHeroConfig"];

            foreach (object obj in arrObj)
            {
                MinjuHeroConfig config = obj as MinjuHeroConfig;
                if (string.Compare(config.city, cityName, true) == 0)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the city name, ignoring case, with the cityid field.
        /// </summary>
        public CityOpenEventConfig GetCityOpenEventByName(string cityName)
        {
            CityOpenEventConfig result = null;
            Array arrObj = _config["CityOpenEventConfig"];

            foreach (object obj in arrObj)
            {
                CityOpenEventConfig config = obj as CityOpenEventConfig;
                if (string.Compare(config.cityid, cityName, true) == 0)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first explore row with the id, or null.
        /// </summary>
        public worldexploreConfig GetWorldExploreById(int id)
        {
            worldexploreConfig result = null;
            Array arrObj = _config["worldexploreConfig"];

            foreach (object obj in arrObj)
            {
                worldexploreConfig config = obj as worldexploreConfig;
                if (config.id == id)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches weatherId exactly; null when that weather is not listed.
        /// </summary>
        public NorthMarchWeatherConfig getNorthMarchWeatherConfigs(int weatherId)
        {
            NorthMarchWeatherConfig result = null;
            Array arrObj = _config["NorthMarchWeatherConfig"];

            foreach (object obj in arrObj)
            {
                NorthMarchWeatherConfig config = obj as NorthMarchWeatherConfig;
                if (config.weatherId == weatherId)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts the color name to an index with ColorEnum.GetColorIdx. It then returns the
        /// first row whose armyType, grade and color all match, with phase compared against grade.
        /// </summary>
        public HeroGrowConfig GetHeroGrowConfig(string armyType, int phase, string color)
        {
            HeroGrowConfig result = null;
            Array arrObj = _config["HeroGrowConfig"];

            int colorIdx = (int)ColorEnum.GetColorIdx(color);

            foreach (object obj in arrObj)
            {
                HeroGrowConfig config = obj as HeroGrowConfig;
                if (config.armyType == armyType
                    && config.grade == phase
                    && config.color == colorIdx)
                {
                    result = config;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a building code in param1 to a table key, finds the row whose public level field
        /// equals param2, and wraps that row with BuildingUpConfig.create. MY and BMY have no table
        /// and return null. An unrecognised code falls back to the same table as MC. A key whose
        /// table was not loaded throws KeyNotFoundException.
        /// </summary>
        public BuildingUpConfig getBuildingUpConfig(string param1, int param2)
        {
            Array arrObj = null;
            switch (param1)
            {
                case "JC":
                    arrObj = _config["iop8291172"];
                    break;
                case "LC":
                    arrObj = _config["yut8290922"];
                    break;
                case "MC":
                    arrObj = _config["ranchUpInfoConfig"];
                    break;
                case "MH":
                    arrObj = _config["ProduceRecord"];
                    break;
                case "NT":
                    arrObj = _config["ProduceRecordDefinition"];
                    break;
                case "OFFICE":
                    arrObj = _config["OfficialUpInfoConfig"];
                    break;
                case "SP":
                    arrObj = _config["shopUpInfoConfig"];
                    break;
                case "YK":
                    arrObj = _config["qwe8291219"];
                    break;
                case "GJF":
                    arrObj = _config["tyu8291468"];
                    break;
                case "JTK":
                    arrObj = _config["IronDepotUpInfoConfig"];
                    break;
                case "LTC":
                    arrObj = _config["IronfactoryUpInfoConfig"];
                    break;
                case "MY":
                    break;
                case "BMY":
                    break;
                default:
                    arrObj = _config["ranchUpInfoConfig"];
                    break;
            }

            if (arrObj == null)
            {
                return null;
            }

            object resultConfig = null;
            // The tables here have unrelated element types, so level is read by reflection. Rows
            // without a public field named level are skipped, and the cast expects that field to
            // be an int.
            foreach (object obj in arrObj)
            {
                Type t = obj.GetType();
                FieldInfo fi = t.GetField("level");
                if (fi != null)
                {
                    int value = (int)fi.GetValue(obj);
                    if (value == param2)
                    {
                        resultConfig = obj;
                        break;
                    }
                }
            }
            // Returns null when no row has that level, for example when param2 is above the
            // highest level in the table.
            if (resultConfig != null)
            {
                return BuildingUpConfig.create(resultConfig);
            }

            return null;
        }

        /// <summary>
        /// Returns the highest level among rows whose playLevel the player has reached, whatever
        /// the row order, or 0 if none qualify. Example: rows (level 1, playLevel 10), (2, 20) and
        /// (3, 30) with player level 25 give 2.
        /// </summary>
        public int GetOfficeUpgradeLimitLevel(int nPlayerLevel)
        {
            Array arrObj = _config["OfficialUpInfoConfig"];
            int nLevel = 0;
            foreach (object obj in arrObj)
            {
                OfficialUpInfoConfig config = obj as OfficialUpInfoConfig;
                if (nPlayerLevel >= config.playLevel)
                {
                    if (nLevel < config.level)
                    {
                        nLevel = config.level;
                    }
                }
            }
            return nLevel;
        }

        /// <summary>
        /// Returns the trials named shilianName that open on weekday nWeekDay at difficulty
        /// strDifficult. The result is an empty list when the trial table was not loaded.
        /// </summary>
        public List<TrialConfig> GetTrialsForWeek(int nWeekDay, int nPlayerLevel, string shilianName, string strDifficult)
        {
            List<TrialConfig> listShilian = new List<TrialConfig>();
            if (_config.ContainsKey("TrialConfig"))
            {
                Array arrObj = _config["TrialConfig"];
                // 设置周几开放。
                string strFieldName = "week" + nWeekDay;

                // 难度
                int nDiffLevel = 0;
                // The weekday picks a bool field by name, so nWeekDay 3 reads field week3. The
                // difficulty label is turned back into its key by searching DIFFICULT_LEVEL_MAP; a
                // label not in the map leaves the key at 0.
                foreach (int key in TrialConfig.DIFFICULT_LEVEL_MAP.Keys)
                {
                    if (strDifficult == TrialConfig.DIFFICULT_LEVEL_MAP[key])
                    {
                        nDiffLevel = key;
                        break;
                    }
                }

                foreach (object obj in arrObj)
                {
                    TrialConfig config = obj as TrialConfig;
                    // A row qualifies only if its needLevel equals that difficulty key and is not
                    // above the player level, and its name matches exactly. Its weekday field must
                    // also exist and be true; a missing weekday field skips the row.
                    if (config.needLevel <= nPlayerLevel
                        && config.needLevel == nDiffLevel
                        && config.name == shilianName)
                    {
                        Type t = config.GetType();
                        FieldInfo fi = t.GetField(strFieldName);
                        if (fi != null)
                        {
                            bool bExist = (bool)fi.GetValue(config);
                            if (bExist)
                            {
                                listShilian.Add(config);
                            }
                        }
                    }
                }
            }
            return listShilian;
        }

        /// <summary>
        /// Lists the difficulty labels for one trial name that the player level allows. Distinct
        /// needLevel values are gathered, sorted ascending and mapped through DIFFICULT_LEVEL_MAP,
        /// and values without a label are dropped. Example: needLevels 10, 30, 10, 50 with player
        /// level 40 keep 10 and 30 and give their two labels in that order.
        /// </summary>
        public List<string> GetTrialDifficulties(int nPlayerLevel, string name)
        {
            List<string> resultList = new List<string>();
            if (_config.ContainsKey("TrialConfig"))
            {
                Array arrObj = _config["TrialConfig"];

                List<int> levelList = new List<int>();
                // 取出所有难度
                foreach (object obj in arrObj)
                {
                    TrialConfig config = obj as TrialConfig;
                    if (config.needLevel <= nPlayerLevel && config.name == name && !levelList.Contains(config.needLevel))
                    {
                        levelList.Add(config.needLevel);
                    }
                }
                // sort
                levelList.Sort();
                foreach (int key in levelList)
                {
                    if (TrialConfig.DIFFICULT_LEVEL_MAP.ContainsKey(key))
                    {
                        resultList.Add(TrialConfig.DIFFICULT_LEVEL_MAP[key]);
                    }
                }
            }
            return resultList;
        }

        // 获取试炼副本分组列表
        public List<string> GetTrialNames(int nPlayerLevel)
        {
            // Returns the distinct trial names whose needLevel the player has reached, in
            // first-seen table order; empty when the table is absent.
            List<string> resultList = new List<string>();
            if (_config.ContainsKey("TrialConfig"))
            {
                Array arrObj = _config["TrialConfig"];

                foreach (object obj in arrObj)
                {
                    TrialConfig config = obj as TrialConfig;
                    if (config.needLevel <= nPlayerLevel && !resultList.Contains(config.name))
                    {
                        resultList.Add(config.name);
                    }
                }
            }
            return resultList;
        }

        // 精英副本城市分组
        public List<EliteFBGroupConfig> GetEliteFBGroupList(int nPlayerLevel)
        {
            // Returns the chapters whose level is at most the player level, in table order; empty
            // when the table is absent.
            List<EliteFBGroupConfig> resultList = new List<EliteFBGroupConfig>();
            if (_config.ContainsKey("EliteFBGroupConfig"))
            {
                Array arrObj = _config["EliteFBGroupConfig"];

                foreach (object obj in arrObj)
                {
                    EliteFBGroupConfig config = obj as EliteFBGroupConfig;
                    if (config.level <= nPlayerLevel)
                    {
                        resultList.Add(config);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Finds the chapter whose id equals nChapter, or null. Unlike the lookups that index
        /// _config directly, a missing table also gives null.
        /// </summary>
        public EliteFBGroupConfig GetEliteFBGroupByChapter(int nChapter)
        {
            EliteFBGroupConfig resultConfig = null;
            if (_config.ContainsKey("EliteFBGroupConfig"))
            {
                Array arrObj = _config["EliteFBGroupConfig"];

                foreach (object obj in arrObj)
                {
                    EliteFBGroupConfig config = obj as EliteFBGroupConfig;
                    if (config.id == nChapter)
                    {
                        resultConfig = config;
                        break;
                    }
                }
            }
            return resultConfig;
        }

        /// <summary>
        /// Matches on fbid; null when no row matches or the table was not loaded.
        /// </summary>
        public EliteFBOneConfig GetEliteFBOneById(int fbId)
        {
            EliteFBOneConfig resultConfig = null;
            if (_config.ContainsKey("EliteFBOneConfig"))
            {
                Array arrObj = _config["EliteFBOneConfig"];

                foreach (object obj in arrObj)
                {
                    EliteFBOneConfig config = obj as EliteFBOneConfig;
                    if (config.fbid == fbId)
                    {
                        resultConfig = config;
                        break;
                    }
                }
            }
            return resultConfig;
        }

        /// <summary>
        /// Reads the stage ids in fields fb1 to fb5 by reflection and resolves each with
        /// GetEliteFBOneById, keeping that order. Fields that do not exist and ids with no row are
        /// skipped, so a chapter can yield fewer than five stages. The cast expects each field to
        /// be an int.
        /// </summary>
        public List<EliteFBOneConfig> GetEliteFBOnesByGroup(EliteFBGroupConfig groupConfig)
        {
            List<EliteFBOneConfig> resultList = new List<EliteFBOneConfig>();

            Type t = groupConfig.GetType();
            for (int i = 1; i <= 5; i++)
            {
                FieldInfo fi = t.GetField("fb" + i);
                if (fi != null)
                {
                    int fb = (int)fi.GetValue(groupConfig);
                    EliteFBOneConfig config = GetEliteFBOneById(fb);
                    if (config != null)
                    {
                        resultList.Add(config);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns chapters of the table keyed GameConfigEntry whose level is at most the player
        /// level, filtered the same way as GetEliteFBGroupList.
        /// </summary>
        public List<GameConfigEntry> GetEliteFB2GroupList(int nPlayerLevel)
        {
            List<GameConfigEntry> resultList = new List<GameConfigEntry>();
            if (_config.ContainsKey("GameConfigEntry"))
            {
                Array arrObj = _config["GameConfigEntry"];

                foreach (object obj in arrObj)
                {
                    GameConfigEntry config = obj as GameConfigEntry;
                    if (config.level <= nPlayerLevel)
                    {
                        resultList.Add(config);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns the row of the GameConfigEntry table whose id equals nChapter, or null,
        /// including when the table is absent.
        /// </summary>
        public GameConfigEntry GetEliteFB2Group(int nChapter)
        {
            GameConfigEntry resultConfig = null;
            if (_config.ContainsKey("GameConfigEntry"))
            {
                Array arrObj = _config["GameConfigEntry"];

                foreach (object obj in arrObj)
                {
                    GameConfigEntry config = obj as GameConfigEntry;
                    if (config.id == nChapter)
                    {
                        resultConfig = config;
                        break;
                    }
                }
            }
            return resultConfig;
        }

        /// <summary>
        /// Matches on fbid in the EliteFBDetail2Config table; null when absent.
        /// </summary>
        public EliteFBDetail2Config GetEliteFB2ById(int fbId)
        {
            EliteFBDetail2Config resultConfig = null;
            if (_config.ContainsKey("EliteFBDetail2Config"))
            {
                Array arrObj = _config["EliteFBDetail2Config"];

                foreach (object obj in arrObj)
                {
                    EliteFBDetail2Config config = obj as EliteFBDetail2Config;
                    if (config.fbid == fbId)
                    {
                        resultConfig = config;
                        break;
                    }
                }
            }
            return resultConfig;
        }

        /// <summary>
        /// Uses the same fb1 to fb5 resolution as GetEliteFBOnesByGroup, but looks up
        /// EliteFBDetail2Config rows through GetEliteFB2ById.
        /// </summary>
        public List<EliteFBDetail2Config> GetEliteFB2ByGroup(GameConfigEntry groupConfig)
        {
            List<EliteFBDetail2Config> resultList = new List<EliteFBDetail2Config>();

            Type t = groupConfig.GetType();
            for (int i = 1; i <= 5; i++)
            {
                FieldInfo fi = t.GetField("fb" + i);
                if (fi != null)
                {
                    int fb = (int)fi.GetValue(groupConfig);
                    EliteFBDetail2Config config = GetEliteFB2ById(fb);
                    if (config != null)
                    {
                        resultList.Add(config);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns all reward rows sharing prizeId, in table order. With bViewOnly true, only rows
        /// whose isView is set are kept; with false, every matching row is returned.
        /// </summary>
        public List<EliteFBRandomRewardConfig> GetRandomRewardsById(int prizeId, bool bViewOnly)
        {
            List<EliteFBRandomRewardConfig> resultList = new List<EliteFBRandomRewardConfig>();

            if (_config.ContainsKey("EliteFBRandomRewardConfig"))
            {
                Array arrObj = _config["EliteFBRandomRewardConfig"];

                foreach (object obj in arrObj)
                {
                    EliteFBRandomRewardConfig config = obj as EliteFBRandomRewardConfig;
                    if (config.id == prizeId)
                    {
                        if (!bViewOnly || config.isView)
                        {
                            resultList.Add(config);
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Maps the shop type code to the table's element type name and returns the first row whose
        /// key equals configId. An unknown code, a table that was not loaded, or no matching key
        /// gives null.
        /// </summary>
        public ShopItemConfig GetShopItem(string type, int configId)
        {
            string strConfigClass = string.Empty;
            switch (type)
            {
                case "BLACK":
                    strConfigClass = "BlackShopItemConfig";
                    break;
                case "EXPLOIT":
                    strConfigClass = "DuweifuShopItemConfig";
                    break;
                case "ARMAMENT":
                    strConfigClass = "JunxiepuShopItemConfig";
                    break;
                case "GOODS":
                    strConfigClass = "ZahuopuShopItemConfig";
                    break;
                case "VALUABLE":
                    strConfigClass = "TreasureShopItemConfig";
                    break;
                case "CORPS":
                    strConfigClass = "LegionShopItemConfig";
                    break;
                case "LONGMARCH":
                    strConfigClass = "LongMarchItemShopItemConfig";
                    break;
                case "CSKING":
                    strConfigClass = "KingShopItemConfig";
                    break;
                case "ARENA":
                    strConfigClass = "TournamentShopItemConfig";
                    break;

                case "TRAVEL":
                    strConfigClass = "AdventureMapShopItemConfig";
                    break;
            }
            if (!string.IsNullOrEmpty(strConfigClass) && _config.ContainsKey(strConfigClass))
            {
                Array arrObj = _config[strConfigClass];

                foreach (object obj in arrObj)
                {
                    ShopItemConfig config = obj as ShopItemConfig;
                    if (config.key == configId)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Both cityName and mode must match exactly; the first such row is returned, otherwise
        /// null.
        /// </summary>
        public NewKillBanditConfig getNewBanditConfig(string ctName, string mode)
        {
            if (_config.ContainsKey("NewKillBanditConfig"))
            {
                Array arrObj = _config["NewKillBanditConfig"];
                foreach (object obj in arrObj)
                {
                    NewKillBanditConfig config = obj as NewKillBanditConfig;
                    if (config.cityName == ctName && config.mode == mode)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first row whose ID equals the argument, or null when there is none or the
        /// table is absent.
        /// </summary>
        public LongMarchShopConfig getLongMarchShopConfig(int ID)
        {
            if (_config.ContainsKey("LongMarchShopConfig"))
            {
                Array arrObj = _config["LongMarchShopConfig"];
                foreach (object obj in arrObj)
                {
                    LongMarchShopConfig config = obj as LongMarchShopConfig;
                    if (config.ID == ID)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first row with the id, or null when there is none or the table is absent.
        /// </summary>
        public LongMarchCityConfig getLongMarchCityConfig(int id)
        {
            if (_config.ContainsKey("LongMarchCityConfig"))
            {
                Array arrObj = _config["LongMarchCityConfig"];
                foreach (object obj in arrObj)
                {
                    LongMarchCityConfig config = obj as LongMarchCityConfig;
                    if (config.id == id)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches type exactly; null when no row has it or the table is absent.
        /// </summary>
        public VipFuncitonOpenLevelConfig getVIPFuncOpenConfig(string type)
        {
            if (_config.ContainsKey("VipFuncitonOpenLevelConfig"))
            {
                Array arrObj = _config["VipFuncitonOpenLevelConfig"];
                foreach (object obj in arrObj)
                {
                    VipFuncitonOpenLevelConfig config = obj as VipFuncitonOpenLevelConfig;
                    if (config.type == type)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counts the reward thresholds reached: every row whose score is at most nZhanji adds one,
        /// whatever the row order. Example: scores 100, 300 and 600 with nZhanji 350 give 2; an
        /// absent table gives 0.
        /// </summary>
        public int GetNWRewardStep(int nZhanji)
        {
            int ret = 0;
            if (_config.ContainsKey("NWScoreRewardsConfig"))
            {
                Array arrObj = _config["NWScoreRewardsConfig"];

                foreach (object obj in arrObj)
                {
                    NWScoreRewardsConfig config = obj as NWScoreRewardsConfig;
                    if (nZhanji >= config.score)
                    {
                        ret++;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Throws KeyNotFoundException if the table was not loaded, because it indexes _config
        /// without checking.
        /// </summary>
        public FiefCommandingOfficeConfig getFiefCommandingOfficeConfig(int id)
        {
            FiefCommandingOfficeConfig resultConfig = null;
            Array arrObj = _config["FiefCommandingOfficeConfig"];

            foreach (object obj in arrObj)
            {
                FiefCommandingOfficeConfig config = obj as FiefCommandingOfficeConfig;
                if (config.id == id)
                {
                    resultConfig = config;
                    break;
                }
            }
            return resultConfig;
        }

        /// <summary>
        /// Returns the rows whose openLv is at most the player level, in table order.
        /// </summary>
        public List<FiefCommandingOfficeConfig> GetFiefCommandingOfficeConfigListyByLevel(int nPlayerLevel)
        {
            List<FiefCommandingOfficeConfig> resultList = new List<FiefCommandingOfficeConfig>();
            Array arrObj = _config["FiefCommandingOfficeConfig"];

            foreach (object obj in arrObj)
            {
                FiefCommandingOfficeConfig config = obj as FiefCommandingOfficeConfig;
                if (config.openLv <= nPlayerLevel)
                {
                    resultList.Add(config);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Copies every row into a new list; throws if the table is absent.
        /// </summary>
        public List<FactoryExtraProduceConfig> GetFactoryExtraProduceConfigList()
        {
            List<FactoryExtraProduceConfig> resultList = new List<FactoryExtraProduceConfig>();
            Array arrObj = _config["FactoryExtraProduceConfig"];

            foreach (object obj in arrObj)
            {
                FactoryExtraProduceConfig config = obj as FactoryExtraProduceConfig;
                resultList.Add(config);
            }
            return resultList;
        }
    }
}
