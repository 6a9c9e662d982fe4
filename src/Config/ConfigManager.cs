/*
 * Holds a game's configuration tables in memory and answers lookups over them. Each table is keyed
 * by the runtime type name of its row class. InitDict builds a list of per-table
 * BinaryConfigReader loaders. LoadFromBytes, LoadFromFile and LoadFromStream then walk a zip
 * archive, hand each entry whose file name matches a loader's EntryName to that loader, and store
 * the parsed array; ImportArchive does the same and can also write each table to XML. Both loading
 * paths empty the loader list afterward, so InitDict must be called again before every load.
 * Backup helpers keep a single bak_<version>.cfg copy of the raw archive beside the executable,
 * and ReadConfigUrl pulls one line out of a version archive.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

using ICSharpCode.SharpZipLib.Zip;

using KingAssist;
using KingAssist.Game;

namespace KingAssist.Config
{
	/// <summary>
	/// Every lookup below scans its table linearly and returns the first match in file order, so
	/// duplicate keys inside a table resolve to the earliest row.
	/// </summary>
	class ConfigManager
	{
		/// <summary>
		/// Parsers tried against each zip entry. InitDict fills it and every load empties it, so it
		/// serves only one pass.
		/// </summary>
		List<BinaryConfigReader> m_LoaderList;

		public string GameVersion { get; set; }

		/// <summary>
		/// Parsed tables keyed by the runtime type name of the row class, not by the loader or
		/// entry name, so lookups use names such as CityConfig. A table that parsed to zero rows
		/// never gets an entry.
		/// </summary>
		private Dictionary<string, Array> _config;

		/// <summary>
		/// Receives load and parse error messages through LogInfo.
		/// </summary>
		public KingAssist.FrameWork.ActionHost User;

		public ConfigManager( )
		{
			_config = new Dictionary<string, Array>();
		}

		/// <summary>
		/// Rebuilds the loader list from scratch. In ImportArchive the first loader in this order
		/// whose EntryName matches an entry wins, while LoadFromStream tries every match.
		/// </summary>
		public void InitDict()
		{
			m_LoaderList = new List<BinaryConfigReader>( );
			m_LoaderList.Add( new CityPosConfigLoader( ) );
			m_LoaderList.Add( new CityPathConfigLoader( ) );
			m_LoaderList.Add( new CityConfigLoader( ) );
			m_LoaderList.Add( new CityIndustryInfoConfigLoader( ) );
			m_LoaderList.Add( new CityOpenEventLoader( ) );
			m_LoaderList.Add( new HeroConfigLoader( ) );
			m_LoaderList.Add( new HeroEuqipmentConfigLoader( ) );
			m_LoaderList.Add( new HeroGetUpCostConfigLoader( ) );
			m_LoaderList.Add( new ProduceLevelConfigLoader( ) );
			m_LoaderList.Add( new OpenCityConfigLoader( ) );
			m_LoaderList.Add( new TeamInstanceDuplicateConfigLoader( ) );
			m_LoaderList.Add( new PlayerTaskConfigLoader( ) );
			m_LoaderList.Add( new TeamInstanceTimesConfigLoader( ) );
			m_LoaderList.Add( new TeamInstanceRefreshConfigLoader( ) );
			m_LoaderList.Add( new WorldCloudConfigLoader( ) );
			m_LoaderList.Add( new PatrolInfoConfigLoader( ) );
			m_LoaderList.Add( new MainGuideConfigLoader( ) );
			m_LoaderList.Add( new ItemConfigLoader( ) );
			m_LoaderList.Add( new buildingInfoConfigLoader( ) );
			m_LoaderList.Add( new ProduceLevelConfigReader( ) );
			m_LoaderList.Add( new ShopUpgradeCapConfigLoader( ) );
			m_LoaderList.Add( new cashboxUpInfoConfigLoader( ) );
			m_LoaderList.Add( new shopUpInfoConfigLoader( ) );
			m_LoaderList.Add( new OfficialUpInfoConfigLoader( ) );
			m_LoaderList.Add( new farmlandUpInfoConfigLoader( ) );
			m_LoaderList.Add( new ranchUpInfoConfigLoader( ) );
			m_LoaderList.Add( new factoryUpInfoConfigLoader( ) );
			m_LoaderList.Add( new MinjuHeroConfigLoader( ) );
			m_LoaderList.Add( new EliteFBExtraConfigLoader( ) );
			m_LoaderList.Add( new FuncGuideDataConfigLoader( ) );
			m_LoaderList.Add( new EliteFBGroupConfigLoader( ) );
			m_LoaderList.Add( new EliteFBOneConfigLoader( ) );
			m_LoaderList.Add( new EliteFBRandomRewardConfigLoader( ) );
			m_LoaderList.Add( new IronfactoryUpInfoConfigLoader( ) );
			m_LoaderList.Add( new HeroGrowConfigLoader( ) );
			m_LoaderList.Add( new IronDepotUpInfoConfigLoader( ) );
			m_LoaderList.Add( new worldexploreConfigLoader( ) );
			m_LoaderList.Add( new VipFuncitonOpenLevelConfigLoader( ) );
			m_LoaderList.Add( new KillBanditDropAddConfigLoader() );
			m_LoaderList.Add( new KillBanditDropConfigLoader() );
			m_LoaderList.Add( new KillBanditInstanceConfigLoader() );
			m_LoaderList.Add( new JunxiepuShopItemConfigLoader() );
			m_LoaderList.Add( new ZahuopuShopItemConfigLoader() );
			m_LoaderList.Add( new TreasureShopItemConfigLoader() );
			m_LoaderList.Add( new DuweifuShopItemConfigLoader() );
			m_LoaderList.Add( new BlackShopItemConfigLoader() );
			m_LoaderList.Add( new LegionShopItemConfigLoader() );
			m_LoaderList.Add( new EliteFBGroup2ConfigLoader( ) );
			m_LoaderList.Add( new EliteFBDetail2ConfigLoader( ) );
			m_LoaderList.Add( new EliteLv2PosConfigLoader( ) );
			m_LoaderList.Add( new PlayerRandomNameFirstLoader() );
			m_LoaderList.Add( new PlayerRandomNameLastLoader() );
			m_LoaderList.Add( new PlayerRandomNamePrefixLoader() );
			m_LoaderList.Add( new NewKillBanditConfigLoader( ) );
			m_LoaderList.Add( new NorthMarchConfigLoader() );
			m_LoaderList.Add( new NorthMarchWeatherConfigLoader() );
			m_LoaderList.Add( new LongMarchItemShopItemConfigLoader() );
			m_LoaderList.Add( new KingShopItemConfigLoader() );
			m_LoaderList.Add( new TournamentShopItemConfigLoader() );
			m_LoaderList.Add( new LongMarchCityConfigLoader() );
			m_LoaderList.Add( new LongMarchShopConfigLoader() );
			m_LoaderList.Add( new NWScoreRewardsConfigLoader() );
			m_LoaderList.Add( new FiefCommandingOfficeConfigLoader() );
			m_LoaderList.Add( new FactoryExtraProduceConfigLoader() );
			m_LoaderList.Add(new AdventureMapShopItemConfigLoader());
			m_LoaderList.Add(new YunbiaoTaskConfigLoader());
		}

		#region Load

		/// <summary>
		/// 从byte[]中载入配置数据
		/// </summary>
		public bool LoadFromBytes( byte[] cfgData )
		{
			bool bResult = true;
			// A null buffer returns false at once without touching the loaded tables.
			if ( cfgData == null )
			{
				return false;
			}

			try
			{
				// Wraps the whole buffer as a zip stream. LoadFromStream clears the existing
				// tables before reading, so a load that throws part way can leave them partly
				// filled.
				MemoryStream zipStream = new MemoryStream( cfgData );
				bResult = LoadFromStream( zipStream );
				zipStream.Close( );
			}
			catch ( Exception ex )
			{
				// Exceptions from opening the zip or from LoadFromStream become false and are
				// logged; errors inside single entries are handled by LoadFromStream itself.
				bResult = false;
				User.LogInfo( "LoadFromBytes: " + ex.Message );
			}

			return bResult;
		}

		/// <summary>
		/// 从压缩包中读入游戏配置数据
		/// </summary>
		public bool LoadFromFile( string strFile )
		{
			bool bResult = true;
			try
			{
				// Opens the archive read-only; a missing or locked file throws here and is
				// reported as false.
				FileStream fileStream = File.OpenRead( strFile );
				bResult = LoadFromStream( fileStream );
				fileStream.Close();
			}
			catch ( Exception ex )
			{
				bResult = false;
				User.LogInfo( "LoadFromFile: " + ex.Message );
			}
			return bResult;
		}
		
		/// <summary>
		/// 从stream中读入游戏配置数据
		/// </summary>
		public bool LoadFromStream( Stream stream )
		{
			bool bResult = true;
			// Every loader reads from this one stream, which after GetNextEntry yields only the
			// bytes of the current entry.
			ZipInputStream oZipIn = new ZipInputStream( stream );

			// Clearing first makes each load a full replacement of the tables rather than a merge.
			_config.Clear();

			ZipEntry theEntry;
			while ( ( theEntry = oZipIn.GetNextEntry( ) ) != null )
			{
				// Only the file-name part is matched, so folder structure inside the archive is
				// ignored and directory entries, whose file name is empty, are skipped.
				string strFileName = Path.GetFileName(theEntry.Name);
				if ( !string.IsNullOrEmpty(strFileName) )
				{
					// There is no break after a match: every loader whose EntryName equals this
					// name, ignoring case, is given the entry.
					foreach ( BinaryConfigReader eachLoader in m_LoaderList )
					{
						if ( string.Compare(eachLoader.EntryName, strFileName, true) == 0 )
						{
							try
							{
								eachLoader.FileStream = oZipIn;
								Array configEntities = eachLoader.Parse();
								// Empty or null results are dropped, because the dictionary key
								// comes from the first row's type.
								if ( configEntities != null && configEntities.Length > 0 )
								{
									object entity = configEntities.GetValue( 0 );
									Type t = entity.GetType( );
									// Dictionary.Add throws if two tables produce the same row
									// type; that lands in the catch below just like a parse error.
									_config.Add( t.Name, configEntities );
								}
							}
							catch ( Exception ex )
							{
								// One failing entry marks the whole load false, but the loop goes
								// on, so the other tables are still stored.
								bResult = false;
								if ( User != null )
								{
									User.LogInfo( string.Format( "{0} error: {1}", strFileName, ex.Message ) );
								}
							}
						}
					}
				}
			}
			oZipIn.Close( );
			// Emptying the loader list means InitDict must run again before the next
			// LoadFromStream or ImportArchive call.
			m_LoaderList.Clear();
			return bResult;
		}

		/// <summary>
		/// Scans a version archive for the first entry that ConfigEntryBinder.IsXmlFile accepts,
		/// decodes it as UTF-8, and returns the text from res/config/config.cfg up to the next
		/// newline. It returns an empty string on null input, when no such entry exists, when the
		/// keyword or a following newline is missing, or after a logged error.
		/// </summary>
		public string ReadConfigUrl( byte[] versionData )
		{
			string strResult = string.Empty;
			if ( versionData == null )
			{
				return strResult;
			}

			try
			{
				string strKeyword = "res/config/config.cfg";
				MemoryStream versionStream = new MemoryStream( versionData );
				ZipInputStream oZipIn = new ZipInputStream( versionStream );
				ZipEntry theEntry;

				while ( ( theEntry = oZipIn.GetNextEntry( ) ) != null )
				{
					string strFileName = Path.GetFileName( theEntry.Name );
					if ( !string.IsNullOrEmpty( strFileName ) && NativeDecryptApi.VerifyStringFlag(strFileName, true) )
					{
						// The entry's reported length sizes the buffer, and one Read call is used
						// to fill it.
						versionData = new byte[oZipIn.Length];
						oZipIn.Read(versionData, 0, (int)oZipIn.Length);

						string contexsBySecurity = Encoding.UTF8.GetString(versionData);
						int startPos = contexsBySecurity.IndexOf(strKeyword);
						// If the first XML entry lacks the keyword, no later entry is tried.
						if (startPos == -1)
						{
							break;
						}
						// Only \n ends the cut, so with text res/config/config.cfg=abc followed by
						// \r\n the result is res/config/config.cfg=abc with the \r still attached.
						int endPos = contexsBySecurity.IndexOf('\n', startPos);
						if (endPos == -1)
						{
							break;
						}
						strResult = contexsBySecurity.Substring(startPos, endPos - startPos);
						// Whatever the outcome, only the first XML entry is ever examined.
						break;
					}
				}
				oZipIn.Close( );
				versionStream.Close( );
			}
			catch ( Exception ex )
			{
				User.LogInfo( "LoadConfigUrl: " + ex.Message );
			}
			return strResult;
		}

		/// <summary>
		/// Sorts the files in the startup folder with FileSort set to LastWriteTime and Desc. It
		/// returns the full path of the first file whose name starts with bak_ and ends with .cfg,
		/// or an empty string when there is none.
		/// </summary>
		public string FindLatestBackup( )
		{
			string strLastConfigPath = string.Empty;
			DirectoryInfo dir = new DirectoryInfo( Application.StartupPath );
			FileInfo[] files = dir.GetFiles( );

			Array.Sort( files, new FileSort( FileOrder.LastWriteTime, FileAsc.Desc ) );

			foreach ( FileInfo fi in files )
			{
				// Lowercasing makes the match case-insensitive, so BAK_7.CFG also qualifies.
				string fileName = fi.Name.ToLower( );
				if ( fileName.StartsWith( "bak_" ) && fileName.EndsWith( ".cfg" ) )
				{
					strLastConfigPath = Path.Combine( Application.StartupPath, fi.Name );
					break;
				}
			}
			return strLastConfigPath;
		}

		public string GetBackupPath( string versionId )
		{
			// A versionId of 105 gives bak_105.cfg in the startup folder. The path is returned
			// only if that file already exists, otherwise an empty string.
			string strLastConfigPath = Path.Combine( Application.StartupPath, string.Format( "bak_{0}.cfg", versionId ) );
			if ( File.Exists( strLastConfigPath ) )
			{
				return strLastConfigPath;
			}
			return string.Empty;
		}

		public void SaveBackup( byte[] cfgData, string versionId )
		{
			if ( cfgData == null )
			{
				return;
			}

			string strLastConfigPath = Path.Combine( Application.StartupPath, string.Format( "bak_{0}.cfg", versionId ) );
			// An existing backup for the same version means nothing is written and any other
			// backups stay as they are.
			if ( File.Exists( strLastConfigPath ) )
			{
				return;
			}

			// Before writing, every bak_*.cfg in the startup folder is deleted, so after a
			// successful save only this version's backup remains. Other .cfg files without the
			// bak_ prefix are untouched.
			string[] fileNameArray = Directory.GetFiles( Application.StartupPath, "*.cfg" );
			foreach ( var fileName in fileNameArray )
			{
				string shortName = Path.GetFileName( fileName ).ToLower( );
				if ( shortName.StartsWith( "bak_" ) && shortName.EndsWith( ".cfg" ) )
				{
					File.Delete( fileName );
				}
			}

			// FileMode.Create would truncate an existing file, but the check above means the file
			// is new here.
			FileStream backUpFileStream = new FileStream( strLastConfigPath, FileMode.Create, FileAccess.Write );
			backUpFileStream.Write( cfgData, 0, cfgData.Length );
			backUpFileStream.Close();
		}
		
		/// <summary>
		/// 从一个Zip文件中解压游戏配置数据
		/// </summary>
		/// <param name="targetXmlFolder">目标解压路径</param>
		/// <returns>解压配置档的个数</returns>
		public int ImportArchive(string filePath, string targetXmlFolder)
		{
			// Counts only tables that parsed to at least one row and were stored; this is the
			// return value.
			int decompressCfgTableCount = 0;

			// Holds the last matched loader's class name so the outer error message can name it.
			string className = string.Empty;
			try
			{
				// The path is trimmed of surrounding whitespace before opening.
				ZipInputStream oZipIn = new ZipInputStream(File.OpenRead(filePath.Trim()));
				ZipEntry theEntry;
				string xmlFileName = " ";

				while ((theEntry = oZipIn.GetNextEntry()) != null)
				{
					xmlFileName = Path.GetDirectoryName(theEntry.Name);
					if (xmlFileName.IndexOf("\\") >= 0)
					{
						xmlFileName = xmlFileName.Substring(0, xmlFileName.IndexOf("\\") + 1);
					}
					string strFileName = Path.GetFileName(theEntry.Name);
					if (!string.IsNullOrEmpty(strFileName))
					{
						// Unlike LoadFromStream, the dictionary is not cleared first, so these
						// tables join any already held. A row type already present makes Add
						// throw; that is logged and the table is not counted.
						foreach (BinaryConfigReader eachLoader in m_LoaderList)
						{
							if (string.Compare(eachLoader.EntryName, strFileName, true) == 0)
							{
								className = eachLoader.GetType().Name;
								try
								{
									eachLoader.FileStream = oZipIn;
									Array configEntities = eachLoader.Parse();
									if (configEntities != null && configEntities.Length > 0)
									{
										object entity = configEntities.GetValue(0);
										Type t = entity.GetType();
										_config.Add(t.Name, configEntities);

										// A null or empty target folder means tables are only
										// loaded, not exported. Otherwise each table goes to the
										// entry name plus .xml, so city.bin becomes city.bin.xml,
										// replacing any old file.
										if (!string.IsNullOrEmpty(targetXmlFolder))
										{
											string xmlFilePath = Path.Combine(targetXmlFolder, strFileName + ".xml");
											if (File.Exists(xmlFilePath))
											{
												File.Delete(xmlFilePath);
											}
											eachLoader.SaveToXml(xmlFilePath, configEntities);
										}
										++decompressCfgTableCount;
									}
									// Both success and failure stop at the first matching loader,
									// so later loaders with the same EntryName are never tried
									// here.
									break;
								}
								catch (Exception ex)
								{
									if (User != null)
									{
										User.LogInfo(string.Format("{0} error: {1}", className, ex.Message));
									}
									break;
								}
							}
						}
					}
				}
				oZipIn.Close();
				// As in LoadFromStream, the loader list is emptied, so InitDict must run again
				// before reuse.
				m_LoaderList.Clear();
			}
			catch (Exception ex)
			{
				// Errors outside the per-table catch, such as a missing archive, are shown in a
				// message box, and the count reached so far is returned.
				MessageBox.Show(ex.Message + "\r\nClassName:   " + className);
			}

			return decompressCfgTableCount;
		}
		#endregion

		/// <summary>
		/// 获取配置文件
		/// </summary>
		public Array GetConfigList(string configKey)
		{
			// Returns null for an absent table. Most lookups below index the dictionary directly
			// and throw KeyNotFoundException when their table was never loaded.
			if ( _config.ContainsKey( configKey ) )
			{
				return _config[configKey];
			}
			return null;
		}

		public CityPosConfig getCityPos( int id )
		{
			CityPosConfig thirdPos = null;

			// Returns the first row with a matching id, or null.
			Array cityPoss = _config["CityPosConfig"];
			foreach ( object pos in cityPoss )
			{
				CityPosConfig posTmp = pos as CityPosConfig;
				if ( posTmp.id == id )
				{
					thirdPos = posTmp;
					break;
				}
			}

			return thirdPos;
		}

		#region Map Config
		/// <summary>
		/// 世界地图城池位置接口
		/// </summary>
		public List<CityConfig> GetCityList()
		{
			List<CityConfig> mapArea = new List<CityConfig>();

			// Copies every row into a new list in table order, so callers can change the list
			// without affecting the stored array.
			Array worldMapAreas = _config["CityConfig"];
			foreach ( object area in worldMapAreas )
			{
				CityConfig warea = area as CityConfig;
				mapArea.Add( warea );
			}
			return mapArea;
		}

		public CityConfig getCity( int id )
		{
			CityConfig mapArea = null;

			// Returns the first city with this id, or null when none matches.
			Array worldMapAreas = _config["CityConfig"];
			foreach ( object area in worldMapAreas )
			{
				CityConfig warea = area as CityConfig;
				if ( warea.id == id )
				{
					mapArea = warea;
					break;
				}
			}

			return mapArea;
		}

		public CityConfig GetCityByName( string name )
		{
			CityConfig mapArea = null;

			// Name comparison is exact and case-sensitive.
			Array worldMapAreas = _config["CityConfig"];
			foreach (object area in worldMapAreas)
			{
				CityConfig warea = area as CityConfig;
				if (warea.name == name)
				{
					mapArea = warea;
					break;
				}
			}

			return mapArea;
		}

		public List<CityPathConfig> getCityPath()
		{
			List<CityPathConfig> canForward = new List<CityPathConfig>();

			// Returns every path row in table order.
			Array sysMapWays = _config["CityPathConfig"];
			foreach ( object way in sysMapWays )
			{
				canForward.Add( way as CityPathConfig );
			}

			return canForward;
		}

		/// <summary>
		/// 可出征城池配置项
		/// </summary>
		public List<OpenCityConfig> GetOpenCityConfigListByName(string cityName)
		{
			// Stays null when no row matches, so callers get null rather than an empty list.
			List<OpenCityConfig> series = null;
			Array openCitys = _config["OpenCityConfig"];
			foreach ( object city in openCitys )
			{
				OpenCityConfig cityConfig = city as OpenCityConfig;
				// Culture-aware, case-sensitive comparison of each row's cityName.
				if (string.Compare(cityConfig.cityName, cityName, StringComparison.CurrentCulture) == 0)
				{
					if (series == null)
					{
						series = new List<OpenCityConfig>();
					}
					series.Add(cityConfig);
				}
			}
			// Sorts only when two or more rows matched; the result is ascending by id.
			if ( series != null && series.Count > 1 )
			{
				series.Sort(new IDSortComparer());
			}
			return series;
		}

		/// <summary>
		/// id排序比较器
		/// </summary>
		private class IDSortComparer : IComparer<OpenCityConfig>
		{
			public int Compare(OpenCityConfig x, OpenCityConfig y)
			{
				// Subtracting gives ascending order: ids 3 and 7 give -4, so 3 comes first.
				return x.id - y.id;
			}
		}

		public PlayerTaskConfig GetIndustryInfoById( int id )
		{
			PlayerTaskConfig city = null;

			// Searches the PlayerTaskConfig table for the first row with this id.
			Array cityIndustrys = _config["PlayerTaskConfig"];
			foreach ( object entry in cityIndustrys )
			{
				PlayerTaskConfig eachIndustryInfoEntry = entry as PlayerTaskConfig;
				if ( eachIndustryInfoEntry.id == id )
				{
					city = eachIndustryInfoEntry;
					break;
				}
			}

			return city;
		}

		public List<PlayerTaskConfig> GetIndustryInfosByType(string type)
		{
			List<PlayerTaskConfig> citys = new List<PlayerTaskConfig>();

			Array cityIndustrys = _config["PlayerTaskConfig"];
			foreach ( object city in cityIndustrys )
			{
				PlayerTaskConfig cityTmp = city as PlayerTaskConfig;
				// Exact string match on type; no match gives an empty list, not null.
				if ( cityTmp.type == type )
				{
					citys.Add( cityTmp );
				}
			}
			return citys;
		}

		public CityOpenEvent GetCityOpenEventByName( string cityName )
		{
			CityOpenEvent city = null;

			Array cityOpenEvents = _config["CityOpenEvent"];
			foreach ( object cityEvent in cityOpenEvents )
			{
				CityOpenEvent cityEventTmp = cityEvent as CityOpenEvent;
				// Matches each row's cityid field against cityName, ignoring case.
				if ( string.Compare( cityEventTmp.cityid, cityName, true ) == 0 )
				{
					city = cityEventTmp;
					break;
				}
			}

			return city;
		}

		public worldexploreConfig GetWorldExploreConfig( int id )
		{
			worldexploreConfig exploreConfig = null;

			// Returns the first explore row with this id, or null.
			Array exploreConfigs = _config["worldexploreConfig"];
			foreach ( object item in exploreConfigs )
			{
				worldexploreConfig exploreTmp = item as worldexploreConfig;
				if ( exploreTmp.id == id )
				{
					exploreConfig = exploreTmp;
					break;
				}
			}

			return exploreConfig;
		}

		public NorthMarchWeatherConfig getNorthMarchWeatherConfigs( int weatherId )
		{
			NorthMarchWeatherConfig weatherConfig = null;

			Array weatherConfigs = _config["NorthMarchWeatherConfig"];
			foreach ( object item in weatherConfigs )
			{
				NorthMarchWeatherConfig weatherTmp = item as NorthMarchWeatherConfig;
				// Matches on weatherId rather than a generic id field.
				if ( weatherTmp.weatherId == weatherId )
				{
					weatherConfig = weatherTmp;
					break;
				}
			}

			return weatherConfig;
		}
		#endregion
		
		#region TeamInstance Config
		public TeamInstanceDuplicateConfig GetDuplicateConfigById( int id )
		{
			TeamInstanceDuplicateConfig tempTeamInstance = null;

			Array teamInstances = _config["TeamInstanceDuplicateConfig"];
			foreach ( object teamInstance in teamInstances )
			{
				TeamInstanceDuplicateConfig tempTeamInstanceOut = teamInstance as TeamInstanceDuplicateConfig;
				// Matches on duplicateId, not a generic id field.
				if ( tempTeamInstanceOut.duplicateId == id )
				{
					tempTeamInstance = tempTeamInstanceOut;
					break;
				}
			}

			return tempTeamInstance;
		}

		public int GetTeamInstanceTimes()
		{
			// Only row 0's times is used. Empty tables are never stored, so an unloaded table
			// makes the indexer throw.
			TeamInstanceTimesConfig config = _config["TeamInstanceTimesConfig"].GetValue(0) as TeamInstanceTimesConfig;
			return config.times;
		}
		#endregion

		#region WorldCloud Config
		public WorldCloudConfig GetWorldCloudByCity(string name)
		{
			WorldCloudConfig cloudConfig = null;

			Array worldClouds = _config["WorldCloudConfig"];
			foreach (object worldCloud in worldClouds)
			{
				WorldCloudConfig cloudConfigTmp = worldCloud as WorldCloudConfig;
				// City name matched ignoring case.
				if (string.Compare(cloudConfigTmp.city, name, true) == 0)
				{
					cloudConfig = cloudConfigTmp;
					break;
				}
			}

			return cloudConfig;
		}
		#endregion

		#region PatrolInfoConfig Config
		public PatrolInfoConfig GetPatrolInfo( int id )
		{
			PatrolInfoConfig patrolInfo = null;

			// Returns the first patrol row with this id, or null.
			Array patrolInfos = _config["PatrolInfoConfig"];
			foreach ( object patrol in patrolInfos )
			{
				PatrolInfoConfig patrolTmp = patrol as PatrolInfoConfig;
				if (patrolTmp.id == id )
				{
					patrolInfo = patrolTmp;
					break;
				}
			}

			return patrolInfo;
		}
		#endregion

		#region Hero Config
		public HeroConfig getHero(string nm)
		{
			HeroConfig tempHero = null;

			Array heroes = _config["HeroConfig"];
			foreach ( object hero in heroes )
			{
				HeroConfig tempHeroOut = hero as HeroConfig;
				// Matches nameId exactly and case-sensitively.
				if ( tempHeroOut.nameId == nm )
				{
					tempHero = tempHeroOut;
					break;
				}
			}

			return tempHero;
		}

		public HeroGetUpCostConfig getHeroUpStarCost(int star)
		{
			HeroGetUpCostConfig tempHeroGetUpCost = null;

			Array heroUpStarCosts = _config["HeroGetUpCostConfig"];
			foreach ( object heroUpStarCost in heroUpStarCosts )
			{
				HeroGetUpCostConfig tempHeroGetUpCostOut = heroUpStarCost as HeroGetUpCostConfig;
				// Returns the first cost row for this star level, or null.
				if ( tempHeroGetUpCostOut.starLevel == star )
				{
					tempHeroGetUpCost = tempHeroGetUpCostOut;
					break;
				}
			}

			return tempHeroGetUpCost;
		}

		public ItemConfig getItemByItemID(string nm)
		{
			ItemConfig tempItem = null;

			Array items = _config["ItemConfig"];
			foreach ( object item in items )
			{
				ItemConfig tempItemOut = item as ItemConfig;
				// Matches nameId exactly; null when no item has it.
				if ( tempItemOut.nameId == nm )
				{
					tempItem = tempItemOut;
					break;
				}
			}

			return tempItem;
		}

		public List<ItemConfig> GetItemListByType(string itemType)
		{
			List<ItemConfig> items = new List<ItemConfig>();

			Array itemArray = _config["ItemConfig"];
			foreach (object item in itemArray)
			{
				ItemConfig tempItemOut = item as ItemConfig;
				// itemType ALL selects every type; rows whose showName is 废弃 (discarded) are left
				// out either way.
				if (itemType == "ALL" || tempItemOut.type == itemType)
				{
					if (tempItemOut.showName != "废弃")
					{
						items.Add(tempItemOut);
					}
				}
			}

			return items;
		}

		public ItemConfig getHeroUpStarItem(string heroName)
		{
			ItemConfig tempItem = null;

			Array items = _config["ItemConfig"];
			foreach ( object item in items )
			{
				ItemConfig tempItemOut = item as ItemConfig;
				// Returns the first item whose type string is 120 and whose value1 equals
				// heroName.
				if ( tempItemOut.type == "120" && tempItemOut.value1 == heroName )
				{
					tempItem = tempItemOut;
					break;
				}
			}

			return tempItem;
		}

		public HeroGrowConfig GetHeroGrowConfig(string armyType, int phase, string color)
		{
			HeroGrowConfig growConfig = null;

			Array growConfigs = _config["HeroGrowConfig"];
			// The color string is converted once through ColorEnum.GetColorIdx and compared with
			// each row's color index; armyType, grade and color must all match.
			int colorIdx = ColorEnum.GetColorIdx(color);
			foreach ( object item in growConfigs )
			{
				HeroGrowConfig growTmp = item as HeroGrowConfig;
				if ( growTmp.armyType == armyType && growTmp.grade == phase && growTmp.color == colorIdx )
				{
					growConfig = growTmp;
					break;
				}
			}

			return growConfig;
		}
		#endregion

		#region Building Config
		public BuildingUpConfig getBuildingUpConfig(string param1, int param2)
		{
			Array configs = null;
			// Maps a building code to a table key. MY and BMY leave configs null, so the method
			// returns null, and any unlisted code falls back to ranchUpInfoConfig. Keys are read
			// with the indexer, so a key that is not among the loaded type names throws
			// KeyNotFoundException.
			switch ( param1 )
			{
				case "JC":
					configs = _config["ProduceLevelConfig2"];
					break;
				case "LC":
					configs = _config["ShopUpgradeCapConfig"];
					break;
				case "MC":
					configs = _config["ranchUpInfoConfig"];
					break;
				case "MH":
					configs = _config["ProduceLevelConfig"];
					break;
				case "NT":
					configs = _config["FarmlandUpInfoConfig"];
					break;
				case "OFFICE":
					configs = _config["OfficialUpInfoConfig"];
					break;
				case "SP":
					configs = _config["shopUpInfoConfig"];
					break;
				case "YK":
					configs = _config["UpgradeConfig"];
					break;
				case "GJF":
					configs = _config["FactoryUpgradeInfo"];
					break;
				case "JTK":
					configs = _config["IronDepotUpInfoConfig"];
					break;
				case "LTC":
					configs = _config["IronfactoryUpInfoConfig"];
					break;
				case "MY":
					break;
				case "BMY":
					break;
				default:
					configs = _config["ranchUpInfoConfig"];
					break;
			}

			if ( configs == null )
			{
				return null;
			}

			object found = null;
			// The tables have different row types, so level is read through reflection. Rows
			// without a public level field are skipped, and the field must hold an int for the
			// unboxing cast. For example, param2 5 picks the first row whose level is 5.
			foreach ( object item in configs )
			{
				Type type = item.GetType();
				FieldInfo levelField = type.GetField("level");
				if ( levelField != null )
				{
					int level = (int)levelField.GetValue(item);
					if ( level == param2 )
					{
						found = item;
						break;
					}
				}
			}

			if ( found != null )
			{
				// The matching row is passed to BuildingUpConfig.create; no match returns null.
				return BuildingUpConfig.create(found);
			}
			return null;
		}

		public int GetOfficeUpgradeLimitLevel(int nPlayerLevel)
		{
			// Returns the highest level among rows whose playLevel is at most the player level,
			// whatever the row order, or 0 if none qualify. With rows (level 1, playLevel 1), (2,
			// 10), (3, 20) and player level 15, the result is 2.
			Array officeConfigs = _config["OfficialUpInfoConfig"];
			int nLimitLevel = 0;
			foreach ( object item in officeConfigs )
			{
				OfficialUpInfoConfig officeTmp = item as OfficialUpInfoConfig;
				if ( nPlayerLevel >= officeTmp.playLevel && nLimitLevel < officeTmp.level )
				{
					nLimitLevel = officeTmp.level;
				}
			}
			return nLimitLevel;
		}
		#endregion

		#region Trials Config
		public List<TrialsConfig> GetTrainingsForDay(int nWeekDay, int nPlayerLevel, string shilianName, string strDifficult)
		{
			List<TrialsConfig> trainings = new List<TrialsConfig>();

			// A missing table gives an empty list instead of throwing.
			if ( _config.ContainsKey( "TrialsConfig" ) )
			{
				Array records = _config["TrialsConfig"];
				// The weekday picks the bool column by name, so 3 reads week3; a day with no such
				// field matches nothing.
				string weekFieldName = "week" + nWeekDay;
				int nDifficultLevel = 0;
				// Reverse lookup from difficulty label to its key; an unknown label leaves 0.
				foreach ( int key in TrialsConfig.DIFFICULT_LEVEL_MAP.Keys )
				{
					if ( strDifficult == TrialsConfig.DIFFICULT_LEVEL_MAP[key] )
					{
						nDifficultLevel = key;
						break;
					}
				}

				foreach ( object item in records )
				{
					TrialsConfig trialsTmp = item as TrialsConfig;
					// needLevel is both the level gate and the difficulty key. A row qualifies
					// only when its needLevel equals the chosen key, does not exceed the player
					// level, and the trial name matches exactly.
					if ( trialsTmp.needLevel <= nPlayerLevel && trialsTmp.needLevel == nDifficultLevel && trialsTmp.name == shilianName )
					{
						Type type = trialsTmp.GetType();
						FieldInfo weekField = type.GetField(weekFieldName);
						if ( weekField != null )
						{
							// The week field must be a bool for this unboxing cast.
							bool bOpen = (bool)weekField.GetValue(trialsTmp);
							if ( bOpen )
							{
								trainings.Add(trialsTmp);
							}
						}
					}
				}
			}

			return trainings;
		}

		public List<string> GetTrainingDifficulties(int nPlayerLevel, string name)
		{
			List<string> difficulties = new List<string>();

			if ( _config.ContainsKey( "TrialsConfig" ) )
			{
				Array records = _config["TrialsConfig"];
				List<int> levels = new List<int>();
				foreach ( object item in records )
				{
					TrialsConfig trialsTmp = item as TrialsConfig;
					// Each distinct needLevel within reach is collected once.
					if ( trialsTmp.needLevel <= nPlayerLevel && trialsTmp.name == name && !levels.Contains(trialsTmp.needLevel) )
					{
						levels.Add(trialsTmp.needLevel);
					}
				}
				// Levels are sorted ascending, then mapped to labels, and levels with no label in
				// DIFFICULT_LEVEL_MAP are dropped. needLevels 40, 20, 40 at player level 50 give
				// the label for 20, then for 40.
				levels.Sort();
				foreach ( int level in levels )
				{
					if ( TrialsConfig.DIFFICULT_LEVEL_MAP.ContainsKey(level) )
					{
						difficulties.Add(TrialsConfig.DIFFICULT_LEVEL_MAP[level]);
					}
				}
			}

			return difficulties;
		}

		public List<string> GetTrainingNames(int nPlayerLevel)
		{
			List<string> names = new List<string>();

			if ( _config.ContainsKey( "TrialsConfig" ) )
			{
				Array records = _config["TrialsConfig"];
				foreach ( object item in records )
				{
					TrialsConfig trialsTmp = item as TrialsConfig;
					// Distinct names in first-seen table order, limited to trials the player level
					// reaches.
					if ( trialsTmp.needLevel <= nPlayerLevel && !names.Contains(trialsTmp.name) )
					{
						names.Add(trialsTmp.name);
					}
				}
			}

			return names;
		}
		#endregion

		#region EliteFB Config
		public List<StagePrizeConfig> GetEliteFBGroupsByLevel(int nPlayerLevel)
		{
			List<StagePrizeConfig> groups = new List<StagePrizeConfig>();

			if (_config.ContainsKey("StagePrizeConfig"))
			{
				Array fbGroups = _config["StagePrizeConfig"];
				foreach (object one in fbGroups)
				{
					StagePrizeConfig tmp = one as StagePrizeConfig;
					// Keeps groups whose level is at most the player level, in table order; an
					// unloaded table gives an empty list.
					if (tmp.level <= nPlayerLevel)
					{
						groups.Add(tmp);
					}
				}
			}

			return groups;
		}

		public StagePrizeConfig GetEliteFBGroupByChapter(int nChapter)
		{
			StagePrizeConfig fbInstance = null;

			if (_config.ContainsKey("StagePrizeConfig"))
			{
				Array fbInstances = _config["StagePrizeConfig"];
				foreach (object one in fbInstances)
				{
					StagePrizeConfig tmp = one as StagePrizeConfig;
					// The chapter number is matched against the group's id.
					if (tmp.id == nChapter)
					{
						fbInstance = tmp;
						break;
					}
				}
			}

			return fbInstance;
		}

		public EliteFBOneConfig GetEliteFBDetailById(int fbId)
		{
			EliteFBOneConfig fbInstance = null;

			if (_config.ContainsKey("EliteFBOneConfig"))
			{
				Array fbInstances = _config["EliteFBOneConfig"];
				foreach (object one in fbInstances)
				{
					EliteFBOneConfig tmp = one as EliteFBOneConfig;
					// Matches fbid; null when absent or when the table was not loaded.
					if (tmp.fbid == fbId)
					{
						fbInstance = tmp;
						break;
					}
				}
			}

			return fbInstance;
		}
		
		public List<EliteFBOneConfig> GetEliteFBDetailsByGroup(StagePrizeConfig groupConfig)
		{
			List<EliteFBOneConfig> oneEliteFBs = new List<EliteFBOneConfig>();
			// Reads fields fb1 through fb5 by reflection and resolves each id through
			// GetEliteFBDetailById, keeping slot order. Absent fields and ids with no detail row
			// are skipped: fb1=101 and fb2=0, with no row for 0, yields only 101's detail. The
			// fields must hold ints, and each slot rescans the detail table.
			Type type = groupConfig.GetType();
			for (int index = 1; index <= 5; ++index )
			{
				FieldInfo fb = type.GetField("fb" + index);
				if (fb != null)
				{
					int nEliteFBID = (int)fb.GetValue(groupConfig);
					EliteFBOneConfig fbConfig = GetEliteFBDetailById(nEliteFBID);
					if ( fbConfig != null )
					{
						oneEliteFBs.Add(fbConfig);
					}
				}
			}
			return oneEliteFBs;
		}

		public List<EliteFBGroup2Config> GetEliteFB2GroupsByLevel(int nPlayerLevel)
		{
			List<EliteFBGroup2Config> groups = new List<EliteFBGroup2Config>();

			if (_config.ContainsKey("EliteFBGroup2Config"))
			{
				Array fbGroups = _config["EliteFBGroup2Config"];
				foreach (object one in fbGroups)
				{
					EliteFBGroup2Config tmp = one as EliteFBGroup2Config;
					// Keeps groups whose level is at most the player level; an unloaded table
					// gives an empty list.
					if (tmp.level <= nPlayerLevel)
					{
						groups.Add(tmp);
					}
				}
			}

			return groups;
		}

		public EliteFBGroup2Config GetEliteFB2Group(int nChapter)
		{
			EliteFBGroup2Config fbGroup = null;

			if (_config.ContainsKey("EliteFBGroup2Config"))
			{
				Array fbGroups = _config["EliteFBGroup2Config"];
				foreach (object one in fbGroups)
				{
					EliteFBGroup2Config tmp = one as EliteFBGroup2Config;
					// The chapter number is matched against the group's id.
					if (tmp.id == nChapter)
					{
						fbGroup = tmp;
						break;
					}
				}
			}

			return fbGroup;
		}

		public EliteFBDetail2Config GetEliteFB2ById(int fbId)
		{
			EliteFBDetail2Config fbInstance = null;

			if (_config.ContainsKey("EliteFBDetail2Config"))
			{
				Array fbInstances = _config["EliteFBDetail2Config"];
				foreach (object one in fbInstances)
				{
					EliteFBDetail2Config tmp = one as EliteFBDetail2Config;
					// Matches fbid in the EliteFBDetail2Config table; null when absent.
					if (tmp.fbid == fbId)
					{
						fbInstance = tmp;
						break;
					}
				}
			}

			return fbInstance;
		}

		public List<EliteFBDetail2Config> GetEliteFB2ByGroup(EliteFBGroup2Config groupConfig)
		{
			List<EliteFBDetail2Config> eliteFBs = new List<EliteFBDetail2Config>();
			Type type = groupConfig.GetType();
			// Same five-slot walk as GetEliteFBDetailsByGroup, resolved against
			// EliteFBDetail2Config through GetEliteFB2ById.
			for (int index = 1; index <= 5; ++index )
			{
				FieldInfo fb = type.GetField("fb" + index);
				if (fb != null)
				{
					int nEliteFBID = (int)fb.GetValue(groupConfig);
					EliteFBDetail2Config fbConfig = GetEliteFB2ById(nEliteFBID);
					if ( fbConfig != null )
					{
						eliteFBs.Add(fbConfig);
					}
				}
			}
			return eliteFBs;
		}

		public List<EliteFbRewardConfig> GetPrizes(int prizeId, bool bViewOnly)
		{
			List<EliteFbRewardConfig> items = new List<EliteFbRewardConfig>();
			if (_config.ContainsKey("EliteFbRewardConfig"))
			{
				Array configRecord = _config["EliteFbRewardConfig"];
				foreach (object item in configRecord)
				{
					EliteFbRewardConfig rndItem = item as EliteFbRewardConfig;
					// id is not unique here, so every row sharing prizeId is returned. With
					// bViewOnly, only rows flagged isView are kept.
					if (rndItem.id == prizeId)
					{
						if ( !bViewOnly || rndItem.isView )
						{
							items.Add(rndItem);
						}
					}
				}
			}

			return items;
		}
		#endregion

		#region Shop Config
		public ShopItemConfig GetShopItem(string type, int configId)
		{
			string configKey = string.Empty;
			// Translates a shop type code to its table key. An unlisted code leaves the key empty
			// and the result null, as does a table that was not loaded.
			switch ( type )
			{
				case "BLACK":
					configKey = "BlackShopItemConfig";
					break;
				case "EXPLOIT":
					configKey = "DuweifuShopItemConfig";
					break;
				case "ARMAMENT":
					configKey = "JunxiepuShopItemConfig";
					break;
				case "GOODS":
					configKey = "ZahuopuShopItemConfig";
					break;
				case "VALUABLE":
					configKey = "TreasureShopItemConfig";
					break;
				case "CORPS":
					configKey = "LegionShopItemConfig";
					break;
				case "LONGMARCH":
					configKey = "LongMarchItemShopItemConfig";
					break;
				case "CSKING":
					configKey = "KingShopItemConfig";
					break;
				case "ARENA":
					configKey = "TournamentShopItemConfig";
					break;
				case "TRAVEL":
					configKey = "AdventureMapShopItemConfig";
					break;
			}

			ShopItemConfig shopItem = null;
			if ( !string.IsNullOrEmpty(configKey) && _config.ContainsKey(configKey) )
			{
				Array records = _config[configKey];
				foreach ( object item in records )
				{
					ShopItemConfig itemTmp = item as ShopItemConfig;
					// Matches each row's key field to configId.
					if ( itemTmp.key == configId )
					{
						shopItem = itemTmp;
						break;
					}
				}
			}

			return shopItem;
		}
		#endregion

		#region Guide Config
		public GuideStepConfig getGuideByStepId(string id)
		{
			GuideStepConfig tempGuide = null;

			Array guides = _config["GuideStepConfig"];
			foreach ( object guide in guides )
			{
				GuideStepConfig tempGuideOut = guide as GuideStepConfig;
				// Matches stepId exactly; null when absent.
				if ( tempGuideOut.stepId == id )
				{
					tempGuide = tempGuideOut;
					break;
				}
			}

			return tempGuide;
		}

		public GuideStepConfig getNextGuideByStepId(string id)
		{
			GuideStepConfig tempGuide = null;

			Array guides = _config["GuideStepConfig"];
			bool findId = false;
			// Returns the row directly after the first row whose stepId matches, by table
			// position. The result is null when the id is missing or belongs to the last row.
			for ( int i = 0; i < guides.Length; i++ )
			{
				GuideStepConfig tempGuideOut = guides.GetValue( i ) as GuideStepConfig;
				if ( findId )
				{
					tempGuide = tempGuideOut;
					break;
				}
				else if ( tempGuideOut.stepId == id )
				{
					findId = true;
				}
			}

			return tempGuide;
		}
		#endregion

		#region
		public MinjuHeroConfig GetMinjuHeroByCity(string cityName)
		{
			MinjuHeroConfig minju = null;

			Array minjus = _config["MinjuHeroConfig"];
			foreach ( object mj in minjus )
			{
				MinjuHeroConfig minju_tm = mj as MinjuHeroConfig;
				// City name matched ignoring case.
				if ( String.Compare( minju_tm.city, cityName, true ) == 0 )
				{
					minju = minju_tm;
					break;
				}
			}

			return minju;
		}
		#endregion
		
		#region Destiny Config
		public NewKillBanditConfig getNewBanditConfig(string ctName, string mode)
		{
			NewKillBanditConfig config = null;

			if ( _config.ContainsKey( "NewKillBanditConfig" ) )
			{
				Array servants = _config["NewKillBanditConfig"];
				foreach ( object servant in servants )
				{
					NewKillBanditConfig config_tm = servant as NewKillBanditConfig;
					// Both city name and mode must match exactly.
					if ( config_tm.cityName == ctName && config_tm.mode == mode )
					{
						config = config_tm;
						break;
					}
				}
			}

			return config;
		}
		#endregion

		#region LongMarch config
		public LongMarchShopConfig getLongMarchShopConfig(int ID)
		{
			LongMarchShopConfig lmCfg = null;

			if ( _config.ContainsKey( "LongMarchShopConfig" ) )
			{
				Array cfgs = _config["LongMarchShopConfig"];
				foreach ( object cfg in cfgs )
				{
					LongMarchShopConfig cfg_tm = cfg as LongMarchShopConfig;
					// Matches the ID field; an unloaded table gives null.
					if ( cfg_tm.ID == ID )
					{
						lmCfg = cfg_tm;
						break;
					}
				}
			}

			return lmCfg;
		}

		public LongMarchCityConfig getLongMarchCityConfig(int id)
		{
			LongMarchCityConfig lmCfg = null;

			if ( _config.ContainsKey( "LongMarchCityConfig" ) )
			{
				Array cfgs = _config["LongMarchCityConfig"];
				foreach ( object cfg in cfgs )
				{
					LongMarchCityConfig cfg_tm = cfg as LongMarchCityConfig;
					// Matches id; an unloaded table gives null.
					if ( cfg_tm.id == id )
					{
						lmCfg = cfg_tm;
						break;
					}
				}
			}

			return lmCfg;
		}
		#endregion


		#region VIP config
		public VipFuncitonOpenLevelConfig getVIPFuncOpenConfig(string type)
		{
			VipFuncitonOpenLevelConfig tempCfg = null;

			if ( _config.ContainsKey( "VipFuncitonOpenLevelConfig" ) )
			{
				Array Cfgs = _config["VipFuncitonOpenLevelConfig"];
				foreach ( object servant in Cfgs )
				{
					VipFuncitonOpenLevelConfig cfg_tm = servant as VipFuncitonOpenLevelConfig;
					// Returns the first row whose type string matches exactly.
					if ( cfg_tm.type == type )
					{
						tempCfg = cfg_tm;
						break;
					}
				}
			}

			return tempCfg;
		}
		#endregion

		#region NorthWar config
		public int GetNWRewardStep(int nZhanji)
		{
			int nStep = 0;

			if (_config.ContainsKey("NWScoreRewardsConfig"))
			{
				Array Cfgs = _config["NWScoreRewardsConfig"];
				foreach (object servant in Cfgs)
				{
					NWScoreRewardsConfig cfg_tm = servant as NWScoreRewardsConfig;
					// Counts the thresholds reached instead of finding one row, so order does not
					// matter. Scores 100, 300, 600 with nZhanji 350 give 2, and an unloaded table
					// gives 0.
					if (nZhanji >= cfg_tm.score)
					{
						nStep++;
					}
				}
			}

			return nStep;
		}
		#endregion

		#region Allod
		public FiefCommandingOfficeConfig getFiefCommandingOfficeConfig(int id)
		{
			FiefCommandingOfficeConfig commandingOfficeConfig = null;

			Array commandingOfficeConfigs = _config["FiefCommandingOfficeConfig"];
			foreach (object config in commandingOfficeConfigs)
			{
				FiefCommandingOfficeConfig tempConfig = config as FiefCommandingOfficeConfig;
				// Returns the first office row with this id, or null.
				if (tempConfig.id == id)
				{
					commandingOfficeConfig = tempConfig;
					break;
				}
			}

			return commandingOfficeConfig;
		}

		public List<FiefCommandingOfficeConfig> GetFiefCommandingOfficeConfigListyByLevel(int nPlayerLevel)
		{
			List<FiefCommandingOfficeConfig> configs = new List<FiefCommandingOfficeConfig>();

			Array commandingOfficeConfigs = _config["FiefCommandingOfficeConfig"];
			foreach (object config in commandingOfficeConfigs)
			{
				FiefCommandingOfficeConfig tempConfig = config as FiefCommandingOfficeConfig;
				// Keeps rows whose openLv is at most the player level, in table order.
				if (tempConfig.openLv <= nPlayerLevel )
				{
					configs.Add(tempConfig);
				}
			}

			return configs;
		}

		public List<FactoryExtraProduceConfig> GetFactoryExtraProduceConfigList()
		{
			List<FactoryExtraProduceConfig> lstFactoryExtraProduceConfig = new List<FactoryExtraProduceConfig>();

			// Returns every row in table order; throws if the table was not loaded.
			Array Records = _config["FactoryExtraProduceConfig"];
			foreach (object item in Records)
			{
				FactoryExtraProduceConfig cfgItem = item as FactoryExtraProduceConfig;
				lstFactoryExtraProduceConfig.Add(cfgItem);
			}

			return lstFactoryExtraProduceConfig;
		}
		#endregion

        #region YunbiaoTask
        public YunbiaoTaskConfig getYunbiaoTaskConfig(int id)
        {
            YunbiaoTaskConfig cfg = null;

            Array Records = _config["YunbiaoTaskConfig"];
            foreach (object item in Records)
            {
                YunbiaoTaskConfig cfgItem = item as YunbiaoTaskConfig;
                // Returns the first task row with this id, or null; the table must have been
                // loaded.
                if (cfgItem.id == id)
                {
                    cfg = cfgItem;
                    break;
                }
            }

            return cfg;
        }
        #endregion
    }
}
