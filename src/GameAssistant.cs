/*
 * Central controller of the helper. The constructor registers one handler per game-server message
 * key in m_MessageHandles and builds the per-feature API objects around this instance.
 * DispatchActionResult and DispatchActionResponse then route each incoming message to its
 * handlers, and those handlers update the shared GameSession and raise the map, city and troop
 * events. A second TCP link to the helper's own server carries typed packets that drive the VIP
 * state, the window title and the recharge prompts. A third link, opened per exchange, uploads or
 * downloads the XML settings. Login runs on its own thread. LoadGameSettings must finish before
 * the city data and UI are used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;
using NetConnect;

namespace KingAssist
{
/// <summary>
/// Shared hub for the whole helper. Timer callbacks, the login thread, network receive callbacks
/// and the UI thread all reach this object, so anything that touches the form goes through
/// BeginInvoke.
/// </summary>
internal class GameAssistant : BaseAssistant
{
    private HttpParser m_NetConnect;
    private MainForm m_TopForm;
    private bool m_bExited;
    /// <summary>
    /// Maps a message key to its handlers in registration order. It is guarded by locking the
    /// dictionary itself, both when handlers are added or removed and while they are dispatched.
    /// </summary>
    private Dictionary<string, List<HttpParser.MessageHandler>> m_MessageHandles;
    private GameSession m_Player;
    private ConfigManager m_GameConfig;
    public int sessionCounter;
    /// <summary>
    /// Set when the helper-server link drops while the helper is still running. ServerDisConnected
    /// reads it to decide when to stop reconnecting to the game.
    /// </summary>
    private bool m_bDisConnectWithMySrv;
    public ServerConnection helperClient;
    /// <summary>
    /// Created disabled. LoadGameSettings starts it at a 60-second period, and each tick sends a
    /// time sync to the helper server.
    /// </summary>
    private System.Threading.Timer m_ReceiveTimer;
    /// <summary>
    /// One-shot timer armed only when VIP time is under two days. It fires at the moment of expiry
    /// and calls RefreshTitleCallback.
    /// </summary>
    private System.Threading.Timer m_TipTimer;
    /// <summary>
    /// Created by LoginThreadProc once a session exists. It requests the server time every 120
    /// seconds.
    /// </summary>
    private System.Threading.Timer m_SystemPingTimer;
    /// <summary>
    /// CityRelation values are reused as the helper's VIP state. Normal is the start value before
    /// the helper server answers. Ally means personal VIP, IsCorpVIP means the corps VIP is the
    /// larger one, and Enemy means no time is left (trial).
    /// </summary>
    public CityRelation vipState;
    private IntHandler evt_MapRefreshed;
    private IntHandler evt_CitySituationUpdated;
    private ActionHandler evt_MyTroopsUpdated;
    private IntHandler evt_CityNationWarEnd;
    public LoginMessage loginApi;
    public ServerTimeMessage serverTimeApi;
    public PlayerApi playerApi;
    public HeroApi heroApi;
    public ManorMessage manorApi;
    public WorldMessage worldApi;
    public CityMessage cityApi;
    public CampaignMessage campaignApi;
    public TaskMessage m_MessageTask;
    public TeamDuplicateMessage miscApi;
    public PatrolMessage m_MessagePatrol;
    public EmailMessage m_MessageEmail;
    public BagMessage m_MessageBag;
    public ArenaService rankApi;
    public NationalWarMessage nationalWarApi;
    public CorpsMessage corpsApi;
    public ActivityMessage activityApi;
    public VipApi m_MessageVip;
    public ShopMessage notifyApi;
    public MilitiaMessage m_MessageMilitia;
    public LongMarchMessage longMarchApi;
    public BanditsMessage banditsApi;
    public RogueMessage m_MessageRogue;
    public NorthMarchMessage northApi;
    public ResearchApi researchApi;
    public SignInRewardMessage m_MessageSignIn;
    public TravelMessage travelApi;
    public BossWarMessage m_MessageBossWar;
    private TaskAutoClaimer m_CampaignDailyClearHandle;
    private GuideTask m_FormCasualMaster;
    public AutoUpgrader m_ActionUpgrade;
    /// <summary>
    /// Event that GotoCity blocks on while travelling. OnSCTransportPark sets it when the park city
    /// equals m_NeeadArrivedCityId.
    /// </summary>
    private ManualResetEvent m_ArriveCityMutex;
    /// <summary>
    /// City id that GotoCity is waiting to reach, or 0 when nothing is waiting.
    /// </summary>
    private int m_NeeadArrivedCityId;
    public BattleController MapNavigator;
    public RandomNameGenerator ConfigLoader;
    /// <summary>
    /// Separate helper-server connection that is used only for one cloud-settings exchange at a
    /// time.
    /// </summary>
    private ServerConnection m_ConnectForUpdateSet;
    /// <summary>
    /// True while a cloud exchange is in flight. A second upload or download request is ignored
    /// until OnCloudSettingRecvData completes and clears it.
    /// </summary>
    private bool m_bCloudSetting;
    public ICloudSettingDlg CloudSettingUI;
    public bool PauseCorpWar;
    public bool PausePersonalWar;
    /// <summary>
    /// One-shot timer that ServerDisConnected schedules and ReConnectTimerCallback reschedules.
    /// </summary>
    private System.Threading.Timer m_ReConnectTimer;
    private bool m_bAutoReConnect;
    /// <summary>
    /// Failed relogin attempts in the current reconnect run. It is reset to 0 on success.
    /// </summary>
    private int m_ReConnectNum;
    /// <summary>
    /// Game-server disconnects counted over the whole session. It is never reset.
    /// </summary>
    private int m_nTotalDisConnectNum;
    private int m_nDebugKeyTimes;

    /// <summary>
    /// Several handlers below have empty bodies, but registering them still puts their key in
    /// m_MessageHandles. As a result, DispatchActionResult checks those messages for an error style
    /// and logs when it finds one.
    /// </summary>
    private void OnEmailNotice(string result)
    {
    }

    private void OnNWActiveMessage(string result)
    {
    }

    private void OnSCAcceptNotify(string result)
    {
    }

    private void OnSCAcceptTask(string result)
    {
    }

    private void OnSCAppear(string result)
    {
    }

    private void OnSCAssultResult(string result)
    {
    }

    /// <summary>
    /// Applies a bag delta to Player.BagItems under a lock on that list, so readers never see a
    /// half-applied change. Deletions are processed first, then updates, and a single tips line
    /// such as "Name + 3, Other - 1" is logged when LogResChange is set.
    /// </summary>
    public void UpdateBagItem(SCBagUpdateVo bagUpdateVo)
    {
        lock (Player.BagItems)
        {
            if (bagUpdateVo.deleted != null && bagUpdateVo.deleted.Length > 0)
            {
                // Each deleted entry is an item idx. Only the first matching bag slot is removed,
                // and an idx that is not in the bag is ignored.
                foreach (object o in bagUpdateVo.deleted)
                {
                    int idx = (int)o;
                    for (int i = Player.BagItems.Count - 1; i >= 0; i--)
                    {
                        if (idx == Player.BagItems[i].idx)
                        {
                            Player.BagItems.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            // Only a non-null update array is processed. The deletion step above skips both null
            // and empty arrays.
            if (bagUpdateVo.updated != null)
            {
                List<string> changes = new List<string>();
                foreach (DisplayItemVo itemVo in bagUpdateVo.updated)
                {
                    bool bFound = false;
                    string name = string.Empty;
                    int diff = 0;
                    foreach (BagItemVo bagItem in Player.BagItems)
                    {
                        // An existing entry counts as matched when its idx matches. The stored
                        // count is overwritten, and diff holds the signed change. For example,
                        // stored 5 and new 8 gives a diff of 3.
                        if (bagItem.idx == itemVo.idx)
                        {
                            name = bagItem.realName;
                            diff = itemVo.n - bagItem.n;
                            bagItem.n = itemVo.n;
                            bFound = true;
                            break;
                        }
                    }
                    // When no entry matched, a new BagItemVo is built from the update. Its display
                    // name is taken from the item config when one exists for nm, and the whole new
                    // count is reported as the change.
                    if (!bFound)
                    {
                        BagItemVo newItem = new BagItemVo(itemVo);
                        ItemConfig itemConfig = Config.getItemByItemID(newItem.nm);
                        if (itemConfig != null)
                        {
                            newItem.realName = itemConfig.showName;
                        }
                        Player.BagItems.Add(newItem);
                        name = newItem.realName;
                        diff = newItem.n;
                    }
                    // A positive diff is shown as "+ n". Zero or a negative diff is shown as "-
                    // |n|", so stored 8 and new 5 logs "Name - 3".
                    if (diff > 0)
                    {
                        changes.Add(string.Format("{0} + {1}", name, diff));
                    }
                    else
                    {
                        changes.Add(string.Format("{0} - {1}", name, -diff));
                    }
                }
                if (changes.Count > 0 && LogResChange)
                {
                    m_Logger.LogTips(string.Join(", ", changes.ToArray()));
                }
            }
        }
    }

    /// <summary>
    /// Handler for bag-update pushes. It parses the JSON into a delta and applies it through
    /// UpdateBagItem.
    /// </summary>
    private void OnSCBagUpdate(string result)
    {
        SCBagUpdateVo bagUpdateVo = new SCBagUpdateVo();
        bagUpdateVo.Parse(result);
        UpdateBagItem(bagUpdateVo);
    }

    private void OnSCCampN(string result)
    {
    }

    private void OnSCChangeEnemies(string result)
    {
    }

    /// <summary>
    /// Updates one city's situation from a push and then notifies both map and situation listeners
    /// with the city id. Cities that are unknown to Player.Cities are ignored.
    /// </summary>
    private void OnSCCitySituation(string result)
    {
        SCCitySituationVo situationVo = new SCCitySituationVo();
        situationVo.Parse(result);
        CityInfo cityInfo = Player.Cities.GetCityInfoByID(situationVo.st.id);
        if (cityInfo != null)
        {
            // The first situation for a city is stored as is. Later ones are handed to
            // AccountMerger.Merge together with the stored object, so that object reference stays
            // in place.
            if (cityInfo.citySituationVo == null)
            {
                cityInfo.citySituationVo = situationVo.st;
            }
            else
            {
                AccountMerger.Merge(situationVo.st, cityInfo.citySituationVo);
            }
            // City status is recomputed before the events fire, so listeners read the updated
            // state.
            Player.UpdateCityStatus();
            if (evt_MapRefreshed != null)
            {
                evt_MapRefreshed(cityInfo.id);
            }
            if (evt_CitySituationUpdated != null)
            {
                evt_CitySituationUpdated(cityInfo.id);
            }
        }
    }

    private void OnSCCommonNotify(string result)
    {
    }

    private void OnSCCorpsMessageNum(string result)
    {
    }

    private void OnSCCorpsPropertiesUpdate(string result)
    {
    }

    private void OnSCDissolutionTeam(string result)
    {
    }

    private void OnSCDuplicateBattleReplay(string result)
    {
    }

    private void OnSCDuplicateHeroChange(string result)
    {
        SCDuplicateHeroChangeVo changeVo = new SCDuplicateHeroChangeVo();
        changeVo.Parse(result);
        Player.TeamDuplicate.UpdateTeamPlayerInfo(changeVo);
    }

    private void OnSCDuplicatePlayerChange(string result)
    {
        SCDuplicatePlayerChangeVo changeVo = new SCDuplicatePlayerChangeVo();
        changeVo.Parse(result);
        Player.TeamDuplicate.UpdateTeamPlayerInfo(changeVo);
    }

    private void OnSCEnergyInfo(string result)
    {
    }

    private void OnSCEnterCampaign(string result)
    {
    }

    private void OnSCEnterCity(string result)
    {
    }

    private void OnSCErrorMessage(string result)
    {
    }

    private void OnSCFight(string result)
    {
    }

    private void OnSCFightResult(string result)
    {
    }

    private void OnSCHeroChange(string result)
    {
    }

    private void OnSCHeroOpen(string result)
    {
    }

    /// <summary>
    /// Replaces or updates one hero in Player.Heroes from a push.
    /// </summary>
    private void OnSCHeroUpdate(string result)
    {
        SCHeroUpdateVo heroUpdateVo = new SCHeroUpdateVo();
        heroUpdateVo.Parse(result);
        Player.Heroes.UpdateHero(heroUpdateVo.hero);
    }

    private void OnSCIdentityChange(string result)
    {
    }

    private void OnSCKickOutCorps(string result)
    {
    }

    private void OnSCLoginWithAnotherClient(string result)
    {
    }

    /// <summary>
    /// Keeps Player.Buildings.ManorHeroes in step with pushes. A positive heroIndex adds or merges
    /// an entry. Any other index removes the entry that occupies the same field.
    /// </summary>
    private void OnSCManorHero(string result)
    {
        SCManorHeroVo manorHeroVo = new SCManorHeroVo();
        manorHeroVo.Parse(result);
        // New indexes are added directly. Existing ones are merged with the stored object through
        // AccountMerger.Merge.
        if (manorHeroVo.heroIndex > 0)
        {
            if (!Player.Buildings.ManorHeroes.ContainsKey(manorHeroVo.heroIndex))
            {
                Player.Buildings.ManorHeroes.Add(manorHeroVo.heroIndex, manorHeroVo);
                return;
            }
            AccountMerger.Merge(manorHeroVo, Player.Buildings.ManorHeroes[manorHeroVo.heroIndex]);
            return;
        }
        // Removal is matched by field rather than by index, because the push for a freed field
        // carries no usable index. Only the first match is removed.
        int removeKey = -1;
        foreach (int key in Player.Buildings.ManorHeroes.Keys)
        {
            if (Player.Buildings.ManorHeroes[key].field == manorHeroVo.field)
            {
                removeKey = key;
                break;
            }
        }
        // Keys are assumed to be positive, since only heroIndex > 0 is ever added above, so -1
        // means that no field matched.
        if (removeKey > 0)
        {
            Player.Buildings.ManorHeroes.Remove(removeKey);
        }
    }

    private void OnSCMarketNotify(string result)
    {
    }

    private void OnSCMarqueeMessage(string result)
    {
    }

    private void OnSCMarqueeMessageOffLine(string result)
    {
    }

    private void OnSCMenghuoArrive(string result)
    {
    }

    private void OnSCMenghuoGo(string result)
    {
    }

    private void OnSCMilitiaTrainExpMessage(string result)
    {
    }

    /// <summary>
    /// Replaces the nation-war troop list and raises MyTroopsUpdated with no arguments. Listeners
    /// re-read the list themselves.
    /// </summary>
    private void OnSCMyTroops(string result)
    {
        SCMyTroopsVo troopsVo = new SCMyTroopsVo();
        troopsVo.Parse(result);
        Player.m_NationWarInfo.UpdateTroops(troopsVo);
        if (evt_MyTroopsUpdated != null)
        {
            evt_MyTroopsUpdated();
        }
    }

    private void OnSCNationalWarReport(string result)
    {
    }

    /// <summary>
    /// On a national war result, the city's situation is reset to "IDLE" and the map is told to
    /// redraw that city. It does nothing for unknown cities or for cities with no situation stored
    /// yet.
    /// </summary>
    private void OnSCNationalWarResult(string result)
    {
        SCNationalWarResultVo warResultVo = new SCNationalWarResultVo();
        warResultVo.Parse(result);
        CityInfo cityInfo = Player.Cities.FindCity(warResultVo.city);
        if (cityInfo != null && cityInfo.citySituationVo != null)
        {
            cityInfo.citySituationVo.st = "IDLE";
            if (evt_MapRefreshed != null)
            {
                evt_MapRefreshed(cityInfo.id);
            }
        }
    }

    private void OnSCNewHRank(string result)
    {
    }

    private void OnSCNpcDeclare(string result)
    {
    }

    private void OnSCNpcWarFinish(string result)
    {
    }

    private void OnSCNWHRank(string result)
    {
    }

    private void OnSCNWPRank(string result)
    {
    }

    /// <summary>
    /// Marks a city open at the given level and redraws that city on the map.
    /// </summary>
    private void OnSCOpenCity(string result)
    {
        SCOpenCityVo openCityVo = new SCOpenCityVo();
        openCityVo.Parse(result);
        Player.Cities.OpenCity(openCityVo.cityId, openCityVo.level);
        if (evt_MapRefreshed != null)
        {
            evt_MapRefreshed(openCityVo.cityId);
        }
    }

    private void OnSCPlayerJsonMessage(string result)
    {
    }

    private void OnSCPlayerMessage(string result)
    {
    }

    private void OnSCPrepare(string result)
    {
    }

    private void OnSCPrompt(string result)
    {
    }

    /// <summary>
    /// Reloads the player's resources from a property push, refreshes the user info panel, and logs
    /// the change summary that Load returns through its out parameter.
    /// </summary>
    private void OnSCProp(string result)
    {
        PlayerPropertiesResponseVo propVo = new PlayerPropertiesResponseVo();
        propVo.Parse(result);
        string tips;
        Player.Resources.Load(propVo, out tips);
        m_TopForm.m_flashCtrl.UpdateUserInfo();
        if (!string.IsNullOrEmpty(tips) && LogResChange)
        {
            m_Logger.LogTips(tips);
        }
    }

    private void OnSCPveWin(string result)
    {
    }

    private void OnSCTransportInfo(string result)
    {
    }

    /// <summary>
    /// Records the city where the player's unit parked. If GotoCity is waiting for exactly this
    /// city, the waiter is released and the wait target cleared; the city panel is updated either
    /// way.
    /// </summary>
    private void OnSCTransportPark(string result)
    {
        SCTransportParkVo parkVo = new SCTransportParkVo();
        parkVo.Parse(result);
        Player.m_CurCityID = parkVo.cityId;
        if (Player.m_CurCityID == m_NeeadArrivedCityId)
        {
            m_NeeadArrivedCityId = 0;
            m_ArriveCityMutex.Set();
        }
        m_TopForm.m_cityCtrl.SetPlayerCity(parkVo.cityId);
    }

    private void OnSCTransportUnit(string result)
    {
    }

    private void OnSCUpdateCityTaskTrace(string result)
    {
    }

    private void OnSCUpdateStation(string result)
    {
    }

    /// <summary>
    /// Merges the pushed task list into Player.DisplayTasks through UpdateTask.
    /// </summary>
    private void OnSCUpdateTaskTrace(string result)
    {
        TaskListVo taskListVo = new TaskListVo();
        taskListVo.Parse(result);
        UpdateTask(taskListVo.tasks);
    }

    private void OnSCUpdNum(string result)
    {
    }

    private void OnSCUseItemReceive(string result)
    {
    }

    private void OnSCVipExpChange(string result)
    {
    }

    private void OnSCWarDailyKillNotice(string result)
    {
    }

    private void OnSCWarReport(string result)
    {
    }

    private void OnSCWarRound(string result)
    {
    }

    private void OnSCWayState(string result)
    {
    }

    private void OnSCWorldMoveEvent(string result)
    {
    }

    private void OnWarDailyKillNotice(string result)
    {
    }

    /// <summary>
    /// Delegate types for the events below. IntHandler carries a city id, or -1 when the whole map
    /// changed.
    /// </summary>
    public delegate void IntHandler(int n);
    public delegate void ActionHandler();

    /// <summary>
    /// The event accessors are marked Synchronized, which locks this instance, so subscribing and
    /// unsubscribing from several threads cannot lose a handler.
    /// </summary>
    public event IntHandler MapRefreshed
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            evt_MapRefreshed += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            evt_MapRefreshed -= value;
        }
    }
    public event IntHandler CitySituationUpdated
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            evt_CitySituationUpdated += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            evt_CitySituationUpdated -= value;
        }
    }
    public event ActionHandler MyTroopsUpdated
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            evt_MyTroopsUpdated += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            evt_MyTroopsUpdated -= value;
        }
    }
    public event IntHandler CityNationWarEnd
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            evt_CityNationWarEnd += value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            evt_CityNationWarEnd -= value;
        }
    }

    /// <summary>
    /// When false, bag and resource changes are still applied but not written to the tips log.
    /// </summary>
    public bool LogResChange = true;
    /// <summary>
    /// Remaining VIP time shown in the title. It holds the larger of the personal and corps values
    /// once the helper server has answered.
    /// </summary>
    public TimeSpan vipRemaining = new TimeSpan(0, 0, 0, 0);

    /// <summary>
    /// Personal and corps VIP time as last reported by the helper server. GotoRechargeCorpDlg shows
    /// the corps value rounded to days.
    /// </summary>
    public TimeSpan m_spPersonVIPLeft = new TimeSpan(0, 0, 0, 0);

    public TimeSpan m_spCorpVIPLeft = new TimeSpan(0, 0, 0, 0);

    /// <summary>
    /// Builds the controller in a fixed order: timers and connections first (all timers disabled),
    /// then the message table, then the handler registrations, and last the API objects, which each
    /// receive this instance.
    /// </summary>
    public GameAssistant(MainForm mainForm)
    {
        // The list of hero names used for automatic upgrading is static, so it is filled only by
        // the first instance.
        if (s_MainUpgradeHeroList == null)
        {
            s_MainUpgradeHeroList = new List<string>();
            s_MainUpgradeHeroList.Add("徐晃");
            s_MainUpgradeHeroList.Add("许褚");
            s_MainUpgradeHeroList.Add("曹仁");
            s_MainUpgradeHeroList.Add("贾诩");
            s_MainUpgradeHeroList.Add("吕绮玲");
        }
        m_TopForm = mainForm;
        m_NetConnect = new HttpParser(this);
        m_bDisConnectWithMySrv = false;

        // The helper-server link reports drops and incoming packets to this object. It is
        // connected later, in LoadGameSettings.
        helperClient = new ServerConnection("user");
        helperClient.Client.DisConnectedServer += new TcpCli.CloseConnectEventHandler(OnCloseConnectWithMyServer);
        helperClient.Client.RecvData += new TcpCli.ReceiveDataHandler(OnReceiveDataFromMyServer);
        m_ReceiveTimer = new System.Threading.Timer(new System.Threading.TimerCallback(KeepAliveCallback),
            m_ReceiveTimer, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        m_TipTimer = new System.Threading.Timer(new System.Threading.TimerCallback(RefreshTitleCallback),
            m_TipTimer, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

        // The message table must exist before any AddActionHandler call below, and before the API
        // objects are constructed.
        m_MessageHandles = new Dictionary<string, List<HttpParser.MessageHandler>>();

        m_Player = GameSession.CreateInstance();
        m_GameConfig = new ConfigManager();
        m_GameConfig.User = this;

        MapNavigator = new BattleController(this);
        m_ConnectForUpdateSet = new ServerConnection("UpdateSetting");

        vipState = CityRelation.Normal;

        // m_bAutoReConnect is true from construction on, so every game-server drop schedules a
        // relogin.
        m_ReConnectTimer = new System.Threading.Timer(new TimerCallback(ReConnectTimerCallback), m_ReConnectTimer,
                Timeout.Infinite, Timeout.Infinite);
        m_bAutoReConnect = true;
        m_nTotalDisConnectNum = 0;
        m_ReConnectNum = 0;

        m_NeeadArrivedCityId = 0;
        // Starts unsignalled. GotoCity resets it again before each wait.
        m_ArriveCityMutex = new ManualResetEvent(false);

        m_CampaignDailyClearHandle = new TaskAutoClaimer(this);

        // Each key is the action name that DispatchActionResult receives. Adding a second handler
        // under the same key appends to that key's list instead of replacing the first.
        AddActionHandler("EmailNotice", new HttpParser.MessageHandler(OnEmailNotice));
        AddActionHandler("NWActiveMessage", new HttpParser.MessageHandler(OnNWActiveMessage));
        AddActionHandler("SCAcceptNotify", new HttpParser.MessageHandler(OnSCAcceptNotify));
        AddActionHandler("SCAcceptTask", new HttpParser.MessageHandler(OnSCAcceptTask));
        AddActionHandler("SCAppear", new HttpParser.MessageHandler(OnSCAppear));
        AddActionHandler("SCAssultResult", new HttpParser.MessageHandler(OnSCAssultResult));
        AddActionHandler("SCBagUpdate", new HttpParser.MessageHandler(OnSCBagUpdate));
        AddActionHandler("SCCampN", new HttpParser.MessageHandler(OnSCCampN));
        AddActionHandler("SCChangeEnemies", new HttpParser.MessageHandler(OnSCChangeEnemies));
        AddActionHandler("SCCitySituation", new HttpParser.MessageHandler(OnSCCitySituation));
        AddActionHandler("SCCommonNotify", new HttpParser.MessageHandler(OnSCCommonNotify));
        AddActionHandler("SCCorpsMessageNum", new HttpParser.MessageHandler(OnSCCorpsMessageNum));
        AddActionHandler("SCCorpsPropertiesUpdate", new HttpParser.MessageHandler(OnSCCorpsPropertiesUpdate));
        AddActionHandler("SCDissolutionTeam", new HttpParser.MessageHandler(OnSCDissolutionTeam));
        AddActionHandler("SCDuplicateBattleReplay", new HttpParser.MessageHandler(OnSCDuplicateBattleReplay));
        AddActionHandler("SCDuplicateHeroChange", new HttpParser.MessageHandler(OnSCDuplicateHeroChange));
        AddActionHandler("SCDuplicatePlayerChange", new HttpParser.MessageHandler(OnSCDuplicatePlayerChange));
        AddActionHandler("SCEnergyInfo", new HttpParser.MessageHandler(OnSCEnergyInfo));
        AddActionHandler("SCEnterCampaign", new HttpParser.MessageHandler(OnSCEnterCampaign));
        AddActionHandler("SCEnterCity", new HttpParser.MessageHandler(OnSCEnterCity));
        AddActionHandler("SCErrorMessage", new HttpParser.MessageHandler(OnSCErrorMessage));
        AddActionHandler("SCFight", new HttpParser.MessageHandler(OnSCFight));
        AddActionHandler("SCFightResult", new HttpParser.MessageHandler(OnSCFightResult));
        AddActionHandler("SCHeroChange", new HttpParser.MessageHandler(OnSCHeroChange));
        AddActionHandler("SCHeroOpen", new HttpParser.MessageHandler(OnSCHeroOpen));
        AddActionHandler("SCHeroUpdate", new HttpParser.MessageHandler(OnSCHeroUpdate));
        AddActionHandler("SCIdentityChange", new HttpParser.MessageHandler(OnSCIdentityChange));
        AddActionHandler("SCKickOutCorps", new HttpParser.MessageHandler(OnSCKickOutCorps));
        AddActionHandler("SCLoginWithAnotherClient", new HttpParser.MessageHandler(OnSCLoginWithAnotherClient));
        AddActionHandler("SCManorHero", new HttpParser.MessageHandler(OnSCManorHero));
        AddActionHandler("SCMarketNotify", new HttpParser.MessageHandler(OnSCMarketNotify));
        AddActionHandler("SCMarqueeMessage", new HttpParser.MessageHandler(OnSCMarqueeMessage));
        AddActionHandler("SCMarqueeMessageOffLine", new HttpParser.MessageHandler(OnSCMarqueeMessageOffLine));
        AddActionHandler("SCMenghuoArrive", new HttpParser.MessageHandler(OnSCMenghuoArrive));
        AddActionHandler("SCMenghuoGo", new HttpParser.MessageHandler(OnSCMenghuoGo));
        AddActionHandler("SCMilitiaTrainExpMessage", new HttpParser.MessageHandler(OnSCMilitiaTrainExpMessage));
        AddActionHandler("SCMyTroops", new HttpParser.MessageHandler(OnSCMyTroops));
        AddActionHandler("SCNationalWarReport", new HttpParser.MessageHandler(OnSCNationalWarReport));
        AddActionHandler("SCNationalWarResult", new HttpParser.MessageHandler(OnSCNationalWarResult));
        AddActionHandler("SCNewHRank", new HttpParser.MessageHandler(OnSCNewHRank));
        AddActionHandler("SCNpcDeclare", new HttpParser.MessageHandler(OnSCNpcDeclare));
        AddActionHandler("SCNpcWarFinish", new HttpParser.MessageHandler(OnSCNpcWarFinish));
        AddActionHandler("SCNWHRank", new HttpParser.MessageHandler(OnSCNWHRank));
        AddActionHandler("SCNWPRank", new HttpParser.MessageHandler(OnSCNWPRank));
        AddActionHandler("SCOpenCity", new HttpParser.MessageHandler(OnSCOpenCity));
        AddActionHandler("SCPlayerJsonMessage", new HttpParser.MessageHandler(OnSCPlayerJsonMessage));
        AddActionHandler("SCPlayerMessage", new HttpParser.MessageHandler(OnSCPlayerMessage));
        AddActionHandler("SCPrepare", new HttpParser.MessageHandler(OnSCPrepare));
        AddActionHandler("SCPrompt", new HttpParser.MessageHandler(OnSCPrompt));
        AddActionHandler("SCProp", new HttpParser.MessageHandler(OnSCProp));
        AddActionHandler("SCPveWin", new HttpParser.MessageHandler(OnSCPveWin));
        AddActionHandler("SCTransportInfo", new HttpParser.MessageHandler(OnSCTransportInfo));
        AddActionHandler("SCTransportPark", new HttpParser.MessageHandler(OnSCTransportPark));
        AddActionHandler("SCTransportUnit", new HttpParser.MessageHandler(OnSCTransportUnit));
        AddActionHandler("SCUpdateCityTaskTrace", new HttpParser.MessageHandler(OnSCUpdateCityTaskTrace));
        AddActionHandler("SCUpdateStation", new HttpParser.MessageHandler(OnSCUpdateStation));
        AddActionHandler("SCUpdateTaskTrace", new HttpParser.MessageHandler(OnSCUpdateTaskTrace));
        AddActionHandler("SCUpdNum", new HttpParser.MessageHandler(OnSCUpdNum));
        AddActionHandler("SCUseItemReceive", new HttpParser.MessageHandler(OnSCUseItemReceive));
        AddActionHandler("SCVipExpChange", new HttpParser.MessageHandler(OnSCVipExpChange));
        AddActionHandler("SCWarDailyKillNotice", new HttpParser.MessageHandler(OnSCWarDailyKillNotice));
        AddActionHandler("SCWarReport", new HttpParser.MessageHandler(OnSCWarReport));
        AddActionHandler("SCWarRound", new HttpParser.MessageHandler(OnSCWarRound));
        AddActionHandler("SCWayState", new HttpParser.MessageHandler(OnSCWayState));
        AddActionHandler("SCWorldMoveEvent", new HttpParser.MessageHandler(OnSCWorldMoveEvent));
        AddActionHandler("WarDailyKillNotice", new HttpParser.MessageHandler(OnWarDailyKillNotice));
        // Every API object is built with this instance, which gives it the shared connection,
        // session and dispatcher.
        loginApi = new LoginMessage(this);
        serverTimeApi = new ServerTimeMessage(this);
        playerApi = new PlayerApi(this);
        heroApi = new HeroApi(this);
        manorApi = new ManorMessage(this);
        worldApi = new WorldMessage(this);
        cityApi = new CityMessage(this);
        campaignApi = new CampaignMessage(this);
        m_MessageTask = new TaskMessage(this);
        miscApi = new TeamDuplicateMessage(this);
        m_MessagePatrol = new PatrolMessage(this);
        m_MessageEmail = new EmailMessage(this);
        m_MessageBag = new BagMessage(this);
        rankApi = new ArenaService(this);
        nationalWarApi = new NationalWarMessage(this);
        corpsApi = new CorpsMessage(this);
        activityApi = new ActivityMessage(this);
        m_MessageVip = new VipApi(this);
        notifyApi = new ShopMessage(this);
        m_MessageMilitia = new MilitiaMessage(this);
        longMarchApi = new LongMarchMessage(this);
        banditsApi = new BanditsMessage(this);
        m_MessageRogue = new RogueMessage(this);
        northApi = new NorthMarchMessage(this);
        researchApi = new ResearchApi(this);
        m_MessageSignIn = new SignInRewardMessage(this);
        travelApi = new TravelMessage(this);
        m_MessageBossWar = new BossWarMessage(this);
    }

    /// <summary>
    /// 游戏服务器连接
    /// </summary>
    public HttpParser NETConnect
    {
        get { return m_NetConnect; }
    }

    public bool IsExited
    {
        get { return m_bExited; }
    }

    /// <summary>
    /// 玩家信息
    /// </summary>
    public GameSession Player
    {
        get { return m_Player; }
    }

    /// <summary>
    /// 游戏配置信息
    /// </summary>
    public ConfigManager Config
    {
        get { return m_GameConfig; }
    }

    public MainForm TopForm
    {
        get { return m_TopForm; }
    }

    public bool IsTopFormReady
    {
        get { return m_TopForm.IsTopFormReady; }
    }

    /// <summary>
    /// Reopens the game client and its web context. UpdateAutoUpgradeUI calls CloseFlash first and
    /// then this, to reload the client after auto-upgrade.
    /// </summary>
    public void OpenFlash()
    {
        m_NetConnect.ReopenFlash();
        m_TopForm.recreateWebContext();
    }

    /// <summary>
    /// Tears down in the reverse order of OpenFlash: the web context first, then the proxy.
    /// </summary>
    public void CloseFlash()
    {
        m_TopForm.closeWebContext();
        m_NetConnect.CloseProxy();
    }

    /// <summary>
    /// Loads the game's static data and, only on success, initialises the city data, the UI and the
    /// helper-server link. Any exception inside the load is logged and counts as failure. On
    /// failure a message box is shown and nothing after it runs.
    /// </summary>
    public override void LoadGameSettings()
    {
        bool t = false;
        try
        {
            // An empty result means no config address was obtained, and the newest local backup is
            // tried instead.
            string strResult = m_GameConfig.ReadConfigUrl(NETConnect.GetConfigUrlData());
            m_GameConfig.GameVersion = NETConnect.Version;
            if (string.IsNullOrEmpty(strResult))
            {
                string s = m_GameConfig.FindLatestBackup();
                if (!string.IsNullOrEmpty(s))
                {
                    m_GameConfig.InitDict();
                    t = m_GameConfig.LoadFromFile(s);
                }
            }
            else
            {
                m_GameConfig.InitDict();
                byte[] b = null;
                // The address's text after its first '=' is used as a version key. For example,
                // "path=123" gives v = "123". Without a '=' the key is empty and a download is
                // always attempted.
                string[] ss = strResult.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                string v = ss.Length > 1 ? ss[1] : string.Empty;
                string pathin = m_GameConfig.GetBackupPath(v);
                // A backup already stored for this version is read from disk instead of
                // downloading again. In that case b stays null.
                if (!string.IsNullOrEmpty(pathin))
                {
                    t = m_GameConfig.LoadFromFile(pathin);
                }
                else
                {
                    b = NETConnect.GetRemoteHttpFileBytes(strResult, string.Empty);
                    t = m_GameConfig.LoadFromBytes(b);
                }
                // If the first source fails, a second address is read from NativeDecryptApi into a
                // 128-character buffer, and the same backup-or-download steps run again with that
                // address's version key.
                if (!t)
                {
                    StringBuilder newResult = new StringBuilder(128);
                    NativeDecryptApi.ReadWideText(newResult, newResult.Capacity);
                    m_GameConfig.InitDict();
                    ss = newResult.ToString().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    v = ss.Length > 1 ? ss[1] : string.Empty;
                    pathin = m_GameConfig.GetBackupPath(v);
                    if (!string.IsNullOrEmpty(pathin))
                    {
                        t = m_GameConfig.LoadFromFile(pathin);
                    }
                    else
                    {
                        b = NETConnect.GetRemoteHttpFileBytes(newResult.ToString(), string.Empty);
                        t = m_GameConfig.LoadFromBytes(b);
                    }
                }
                // The loaded data is kept as a backup only when loading succeeded and a version
                // key exists, which passes b to SaveBackup.
                if (t && !string.IsNullOrEmpty(v))
                {
                    m_GameConfig.SaveBackup(b, v);
                }
            }
        }
        catch (Exception e)
        {
            OutputDebugString("ImportArchive Error：" + e.Message);
        }

        if (!t)
        {
            MessageBox.Show("加载游戏数据异常，请重启程序");
            return;
        }
        // Cities must be initialised from the loaded config before the tab control and city panel
        // are set up, because SetCityDict receives Player.Cities.m_CityDict.
        Player.Cities.Init(m_GameConfig);
        ConfigLoader = new RandomNameGenerator(m_GameConfig);
        m_TopForm.InitTabControl();
        m_TopForm.m_flashCtrl.Init(this);
        m_TopForm.m_cityCtrl.SetCityDict(Player.Cities.m_CityDict);
        m_TopForm.KeyDown += new KeyEventHandler(m_LoginForm_KeyDown);
        // The helper server is contacted only after game data is ready. Its VIP replies drive
        // EnableFunctions on controls that were initialised just above.
        helperClient.Connect();
        m_ReceiveTimer.Change(1000 * 60, 1000 * 60);
    }

    /// <summary>
    /// Runs on a thread-pool thread after a game-server drop. Each call tries one relogin. Failures
    /// reschedule themselves only while fewer than 3 attempts have been made, so at most three
    /// relogins run per reconnect run.
    /// </summary>
    public void ReConnectTimerCallback(object state)
    {
        m_ReConnectNum++;
        OutputDebugString(string.Format("第{0}次重新连接开始", m_ReConnectNum));
        try
        {
            if (!NETConnect.ReLogin())
            {
                // For example, attempts 1 and 2 fail and reschedule after ReconnectSeconds.
                // Attempt 3 fails and stops, leaving the counter at 3 until a later success resets
                // it.
                if (m_ReConnectNum < 3)
                {
                    m_ReConnectTimer.Change(SettingStore.Inst().ReconnectSeconds * 1000, Timeout.Infinite);
                }
                else
                {
                    OutputDebugString("重新连接失败");
                }
            }
            else
            {
                // On success the timer is disabled and the counter reset, so the next drop starts
                // a fresh run of three attempts.
                m_ReConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
                m_ReConnectNum = 0;
                OutputDebugString("重新连接成功");
            }
        }
        catch (System.Exception)
        { }
    }

    /// <summary>
    /// Sends a time sync once a minute so the helper-server link stays active.
    /// </summary>
    public void KeepAliveCallback(object state)
    {
        helperClient.SendTimeSync();
    }

    /// <summary>
    /// Fires on a pool thread at VIP expiry. If the helper still thinks it is VIP, the recharge
    /// prompt is marshalled onto the UI thread.
    /// </summary>
    public void RefreshTitleCallback(object state)
    {
        if (vipState == CityRelation.Ally || vipState == CityRelation.IsCorpVIP)
        {
            m_TopForm.BeginInvoke(new ActionHandler(ShowVipRechargeRequired));
        }
    }

    /// <summary>
    /// A drop caused by Exit closing the link is ignored, because m_bExited is set first.
    /// </summary>
    private void OnCloseConnectWithMyServer()
    {
        if (!m_bExited)
        {
            m_bDisConnectWithMySrv = true;
            OutputDebugString("--------和辅助服务器断开连接---------------");
        }
    }

    /// <summary>
    /// Handles every packet from the helper server. The payload is decrypted only when its length
    /// is positive; otherwise strMsg stays empty. Each s._type branch then updates the VIP fields
    /// and the UI. UI work is posted with BeginInvoke because this runs on the network thread. The
    /// method always returns true.
    /// </summary>
    private bool OnReceiveDataFromMyServer(NetSession s)
    {
        string strMsg = string.Empty;
        if (s.PacketLength > 0)
        {
            strMsg = SessionHost.DecryptBytes(s.PendingData, s.PacketOffset, s.PacketLength);
        }
        // Type 0 carries an error text that is shown directly.
        if (s._type == 0)
        {
            m_TopForm.ShowError(strMsg);
        }
        else if (s._type == 3)
        { }
        else if (s._type == 95)
        {
            // Type 95 is acted on only from LevelRequired up; below that level the helper is free.
            // The payload is split on ';', and its second field is the remaining time in seconds.
            if (m_Player.Resources.LEVEL >= LevelRequired)
            {
                string[] results = strMsg.Split(';');
                int nSeconds = 0;
                int.TryParse(results[1], out nSeconds);
                // Zero, negative or unparsable seconds (TryParse yields 0) bring up the recharge
                // prompt instead of updating the time.
                if (nSeconds <= 0)
                {
                    m_TopForm.BeginInvoke(new ActionHandler(ShowVipRechargeRequired));
                }
                else
                {
                    if (!m_TopForm.m_flashCtrl.Enabled)
                    {
                        m_TopForm.m_flashCtrl.EnableFunctions();
                    }
                    vipRemaining = new TimeSpan(0, 0, nSeconds);
                    m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
                    // The tip timer is armed only under two days, which also keeps seconds times
                    // 1000 within Int32. For example, 86400 s arms the timer at 86,400,000 ms.
                    if (vipRemaining.TotalDays < 2)
                    {
                        // 要离到期日期很近了才需要检测
                        m_TipTimer.Change(((Int32)vipRemaining.TotalSeconds) * 1000, Timeout.Infinite);
                    }
                }
            }
        }
        else if (s._type == 8)
        {
            // Type 8 is a ')'-separated list of flag and value pairs. The first pair is personal
            // time and the optional second pair is corps time. A flag of "1" means the value is in
            // days; any other flag means seconds.
            string[] time = strMsg.Split(')');
            if (time.Length >= 2)
            {
                int iRight = 0;
                int.TryParse(time[1], out iRight);
                if (time[0] == "1")
                {
                    m_spPersonVIPLeft = new TimeSpan(iRight, 0, 0, 0);
                }
                else
                {
                    m_spPersonVIPLeft = new TimeSpan(0, 0, iRight);
                }
                // Without the corps pair, m_spCorpVIPLeft keeps its previous value, which is zero
                // until something sets it.
                if (time.Length >= 4)
                {
                    int.TryParse(time[3], out iRight);
                    if (time[2] == "1")
                    {
                        m_spCorpVIPLeft = new TimeSpan(iRight, 0, 0, 0);
                    }
                    else
                    {
                        m_spCorpVIPLeft = new TimeSpan(0, 0, iRight);
                    }
                }
                // The larger of the two times becomes vipRemaining. For example, personal 3 days
                // and corps 5 days gives 5 days.
                vipRemaining = m_spCorpVIPLeft > m_spPersonVIPLeft ? m_spCorpVIPLeft : m_spPersonVIPLeft;
                // With no time left, the state becomes Enemy (trial) and the player's level is
                // reported with an account key built as "<Server after its first '.'>|<account>".
                // For example, a server "s1.host" and account "bob" give "host|bob".
                if (vipRemaining.TotalSeconds <= 0)
                {
                    vipState = CityRelation.Enemy;
                    if (m_Player.Resources.LEVEL >= LevelRequired)
                    {
                        string account = m_NetConnect.Server;
                        account = account.Substring(account.IndexOf('.') + 1);
                        account = string.Format("{0}|{1}", account, m_Player.LoginInfo.account);
                        helperClient.SendReportLevel(account, m_Player.Resources.LEVEL);
                    }
                    else if (!string.IsNullOrEmpty(m_Player.LoginInfo.account))
                    {
                        string account = m_NetConnect.Server;
                        account = account.Substring(account.IndexOf('.') + 1);
                        account = string.Format("{0}|{1}", account, m_Player.LoginInfo.account);
                        helperClient.SendReportLevel(account, m_Player.Resources.LEVEL);
                        if (!m_TopForm.m_flashCtrl.Enabled)
                        {
                            m_TopForm.m_flashCtrl.EnableFunctions();
                        }

                        m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
                    }
                }
                else
                {
                    // A corps time strictly greater than personal time selects IsCorpVIP. Ties and
                    // larger personal time select Ally, which also re-announces the server and
                    // login.
                    if (m_spCorpVIPLeft > m_spPersonVIPLeft)
                    {
                        vipState = CityRelation.IsCorpVIP;
                    }
                    else
                    {
                        vipState = CityRelation.Ally;
                        helperClient.SendSelectServer(GetServerKey(), GetLoginName());
                    }
                    if (vipRemaining.TotalDays < 2)
                    {
                        // 要离到期日期很近了才需要检测
                        m_TipTimer.Change(((Int32)vipRemaining.TotalSeconds) * 1000, Timeout.Infinite);
                    }
                    if (!m_TopForm.m_flashCtrl.Enabled)
                    {
                        m_TopForm.m_flashCtrl.EnableFunctions();
                    }

                    m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
                }
            }
        }
        else if (s._type == 9)
        {
            // Type 9 asks for the nickname to be sent when the second ')' field is exactly
            // "NoNick".
            string[] res = strMsg.Split(')');
            if (res.Length >= 2 && !string.IsNullOrEmpty(res[1])
                && res[1] == "NoNick")
            {
                helperClient.SendSetNickname(GetServerKey(), GetLoginName(), m_Player.LoginInfo.nickName);
            }
        }
        else if (s._type == 7)
        {
            // Type 7 is the reply to a personal card. A reply containing "OOO" is split on ')',
            // where field 1 is the number of days added and field 2 the days now remaining. Any
            // other text is shown as is.
            if (strMsg.Contains("OOO"))
            {
                string[] time = strMsg.Split(')');
                string notiove = string.Format("成功充值{0}天，剩余{1}天", time[1], time[2]);
                m_TopForm.BeginInvoke(new MainForm.MessageHandler(ShowMessage), new object[] { notiove });

                vipState = CityRelation.Ally;

                // After a successful recharge the personal time is set from the remaining days and
                // the expiry tip timer is cancelled, because the time was just extended.
                vipRemaining = m_spPersonVIPLeft = new TimeSpan(int.Parse(time[2]), 0, 0, 0);
                m_TipTimer.Change(Timeout.Infinite, Timeout.Infinite);

                if (!m_TopForm.m_flashCtrl.Enabled)
                {
                    m_TopForm.m_flashCtrl.EnableFunctions();
                }
                m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
            }
            else
            {
                m_TopForm.BeginInvoke(new MainForm.MessageHandler(ShowMessage), new object[] { strMsg });
            }
        }
        else if (s._type == 13)
        {
            // Type 13 mirrors type 7 for a corps card, setting IsCorpVIP and the corps time
            // instead.
            if (strMsg.Contains("OOO"))
            {
                string[] time = strMsg.Split(')');
                string notiove = string.Format("成功为势力充值{0}天，剩余{1}天", time[1], time[2]);
                m_TopForm.BeginInvoke(new MainForm.MessageHandler(ShowMessage), new object[] { notiove });

                vipState = CityRelation.IsCorpVIP;

                vipRemaining = m_spCorpVIPLeft = new TimeSpan(int.Parse(time[2]), 0, 0, 0);
                m_TipTimer.Change(Timeout.Infinite, Timeout.Infinite);

                if (!m_TopForm.m_flashCtrl.Enabled)
                {
                    m_TopForm.m_flashCtrl.EnableFunctions();
                }
                m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
            }
            else
            {
                m_TopForm.BeginInvoke(new MainForm.MessageHandler(ShowMessage), new object[] { strMsg });
            }
        }
        return true;
    }

    private void m_LoginForm_KeyDown(object sender, KeyEventArgs e)
    {
    }

    public override void RefreshMainForm()
    {
        m_TopForm.RefreshUI();
    }

    public override bool PreExit()
    {
        return base.PreExit();
    }

    /// <summary>
    /// Shows a modal validation form on the main form and returns the entered answer, or an empty
    /// string if the user did not confirm.
    /// </summary>
    public override string ShowValidateCode(string Website)
    {
        ValidateForm formValidate = new ValidateForm(this, Website);
        if (formValidate.ShowDialog(this.m_TopForm) == DialogResult.OK)
        {
            return formValidate.Answer;
        }

        return string.Empty;
    }

    /// <summary>
    /// Shuts everything down in order. The last query is sent, the exit flag is set, the game
    /// client and message table are cleared, the game connection is closed, all three timers are
    /// stopped and disposed, and finally the helper link is closed.
    /// </summary>
    public override void Exit()
    {
        // A personal VIP sends one last role query, and the 500 ms pause gives it time to go out
        // before the link closes.
        if (vipState == CityRelation.Ally)
        {
            helperClient.SendQueryRole(GetServerKey(), GetLoginName());
            System.Threading.Thread.Sleep(500);
        }
        // This is set before helperClient.Close so that OnCloseConnectWithMyServer treats the
        // resulting drop as expected.
        m_bExited = true;
        m_TopForm.m_flashCtrl.Exit();
        foreach (var vals in m_MessageHandles.Values)
        {
            vals.Clear();
        }
        m_MessageHandles.Clear();
        m_NetConnect.Exit();

        m_ReConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
        m_ReConnectTimer.Dispose();
        m_ReceiveTimer.Change(Timeout.Infinite, Timeout.Infinite);
        m_ReceiveTimer.Dispose();
        m_TipTimer.Change(Timeout.Infinite, Timeout.Infinite);
        m_TipTimer.Dispose();
        helperClient.Close();
        base.Exit();
    }

    /// <summary>
    /// Posts method to invoker's UI thread only while the controller has not exited. Once exiting,
    /// calls are dropped rather than queued onto a closing form.
    /// </summary>
    public void InvokeIfRunning(Control invoker, Delegate method, params object[] args)
    {
        if (!IsExited)
        {
            invoker.BeginInvoke(method, args);
        }
    }

    /// <summary>
    /// Registers handle under key. Several handlers may share a key and run in the order they were
    /// added.
    /// </summary>
    public void AddActionHandler(string key, HttpParser.MessageHandler handle)
    {
        lock (m_MessageHandles)
        {
            if (!m_MessageHandles.ContainsKey(key))
            {
                List<HttpParser.MessageHandler> li = new List<HttpParser.MessageHandler>();
                li.Add(handle);
                m_MessageHandles.Add(key, li);
            }
            else
            {
                m_MessageHandles[key].Add(handle);
            }
        }
    }

    /// <summary>
    /// Removes the most recently added handler for key, whatever it was, and drops the key once its
    /// list is empty. Unknown keys are ignored.
    /// </summary>
    public void RemoveActionHandler(string key)
    {
        lock (m_MessageHandles)
        {
            if (m_MessageHandles.ContainsKey(key))
            {
                m_MessageHandles[key].RemoveAt(m_MessageHandles[key].Count - 1);
                if (m_MessageHandles[key].Count == 0)
                {
                    m_MessageHandles.Remove(key);
                }
            }
        }
    }

    /// <summary>
    /// 根据游戏服务器返回的消息进行相应的处理
    /// </summary>
    /// <param name="Action"> 消息名称 </param>
    /// <param name="strResult"> 响应值（一般为Json格式字符串） </param>
    public override void DispatchActionResult(string Action, string strResult)
    {
        // The lock is held while handlers run, so registration from another thread waits until
        // dispatch finishes. Monitor locks are re-entrant, so a handler on the same thread can
        // still add or remove entries.
        lock (m_MessageHandles)
        {
            if (m_MessageHandles.ContainsKey(Action))
            {
                // A result containing the ERROR style is logged once and skips every handler for
                // that key. This check happens only for registered keys.
                if (strResult.Contains("\"style\":\"ERROR\""))
                {
                    m_Logger.LogImportant("游戏服务返回错误");
                    return;
                }
                List<HttpParser.MessageHandler> li = m_MessageHandles[Action];
                // An index loop over the live list is used, so a handler that appends to the same
                // key during dispatch is also called in this pass.
                for (int i = 0; i < li.Count; i++)
                {
                    HttpParser.MessageHandler handle = li[i];
                    handle(strResult);
                }
            }
        }
    }

    /// <summary>
    /// Same routing as DispatchActionResult but without the error-style check, so handlers here
    /// also receive error payloads.
    /// </summary>
    public override void DispatchActionResponse(string Action, string strResult)
    {
        lock (m_MessageHandles)
        {
            if (m_MessageHandles.ContainsKey(Action))
            {
                List<HttpParser.MessageHandler> li = m_MessageHandles[Action];
                for (int i = 0; i < li.Count; i++)
                {
                    HttpParser.MessageHandler handle = li[i];
                    handle(strResult);
                }
            }
        }
    }

    #region 界面上相关事件处理

    /// <summary>
    /// 重新连接游戏服务器
    /// </summary>
    public override void ReConectWar()
    {
        // Reconnects the game TCP link on the UI thread.
        m_TopForm.BeginInvoke(new ActionHandler(NETConnect.ReConnectTCPServer));
    }

    /// <summary>
    /// 游戏socket与游戏服务器断开连接
    /// </summary>
    public override void ServerDisConnected()
    {
        // Schedules a relogin after each game-server drop. Once more than 10 drops have happened
        // and the helper-server link is also down, the proxy is closed and no more relogins are
        // tried.
        if (m_bAutoReConnect)
        {
            m_nTotalDisConnectNum++;
            if (m_nTotalDisConnectNum > 10
                && m_bDisConnectWithMySrv)
            {
                OutputDebugString("用户被顶下游戏次数超过10次，不再重连游戏服务器。请关闭辅助重新登录。");
                NETConnect.CloseProxy();
                return;
            }
            int s = SettingStore.Inst().ReconnectSeconds;
            m_ReConnectNum = 0;
            OutputDebugString(string.Format("根据用户设置{0}秒后重新连接开始", s));
            // The delay comes from the user setting. For example, 30 seconds schedules
            // ReConnectTimerCallback once after 30,000 ms.
            m_ReConnectTimer.Change(s * 1000, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Builds the window title as "nickname-server" plus a VIP suffix, and must run on the UI
    /// thread. Days are rounded to the nearest whole day: 2.6 days shows 3, and anything up to 1
    /// day shows the "less than 1 day" text.
    /// </summary>
    private void UpdateVipTimeUI()
    {
        string strTitle = string.Format("{0}-{1}",
            Player.LoginInfo.nickName,
            NETConnect.ServerTitle);
        if (vipState == CityRelation.Ally ||
            vipState == CityRelation.IsCorpVIP)
        {
            string timeVip = string.Empty;
            if (vipRemaining.TotalDays > 1)
            {
                timeVip = string.Format("{0}天", (int)(vipRemaining.TotalDays + 0.5));
            }
            else
            {
                timeVip = "少于1天";
            }
            if (vipState == CityRelation.IsCorpVIP)
            {
                strTitle += "--军团VIP剩余" + timeVip;
            }
            else
            {
                strTitle += "--VIP剩余" + timeVip;
            }
        }
        else if (vipState == CityRelation.Enemy)
        {
            // In the trial state, players at or above LevelRequired see the remaining time, and
            // lower players see only the trial mark.
            if (m_Player.Resources.LEVEL >= LevelRequired)
            {
                string timeVip = string.Empty;
                if (vipRemaining.TotalDays > 1)
                {
                    timeVip = string.Format("{0}天", (int)(vipRemaining.TotalDays + 0.5));
                }
                else
                {
                    timeVip = "少于1天";
                }
                strTitle += "--试用剩余" + timeVip;
            }
            else
            {
                strTitle += "--试用";
            }
        }
        m_TopForm.Text = strTitle;
    }

    #endregion 界面上相关事件处理

    /// <summary>
    /// Ping timer callback that keeps the server clock in step.
    /// </summary>
    private void SystemPingTimerCallback(object state)
    {
        serverTimeApi.ReqServeTime();
    }

    /// <summary>
    /// Runs the whole login on a background thread. It fetches server info, connects TCP, logs in,
    /// and, only if a session id came back, sends the session and requests every data set the
    /// helper needs, ending with LoginFinish and the last info calls.
    /// </summary>
    private void LoginThreadProc()
    {
        ServerInfoResponseVo serverInfo = loginApi.ServerInfo();
        NETConnect.ConnectTCP(serverInfo.tcpHost, serverInfo.tcpPorts);
        LoginRequestVo loginReq = new LoginRequestVo();
        loginReq.loginCode = NETConnect.LoginCode;
        loginReq.type = "WEB_BROWSER";
        loginApi.Login(loginReq);
        // Without a session the thread just ends, and no ping timer is created.
        if (!string.IsNullOrEmpty(NETConnect.Session))
        {
            string session = "{\"session\":\"" + NETConnect.Session + "\"}";
            NETConnect.SendSessionData(session);
            playerApi.GetProperties();
            heroApi.GetPlayerHeroList();
            serverTimeApi.ReqServeTime();
            // The ping timer starts after the first explicit server-time request and repeats every
            // 120 seconds.
            m_SystemPingTimer = new System.Threading.Timer(new TimerCallback(SystemPingTimerCallback), m_SystemPingTimer, 120000, 120000);
            worldApi.GetAllOpenedCities();
            cityApi.GetPlayerCityInfo();
            corpsApi.GetJoinedCorps();
            campaignApi.eliteGetAllInfos();
            nationalWarApi.GetNationalWarInfo();
            worldApi.WorldSituation();
            heroApi.GetVisitHeroInfoList();
            manorApi.getManorInfo();
            m_MessageBag.getBagInfo();
            m_MessageEmail.openInBox();
            worldApi.GetExploredWorldArea();
            campaignApi.getLeftTimes();
            m_MessageTask.getTaskTraceInfo();
            northApi.northCitySituation();
            loginApi.LoginFinish();
            m_MessageSignIn.getInfo();
            m_MessageBossWar.openInfo();
        }
    }

    /// <summary>
    /// Starts LoginThreadProc on a new foreground thread, so the UI stays responsive during the
    /// blocking calls.
    /// </summary>
    public void StartLoginThread()
    {
        Thread loginThread = new Thread(new ThreadStart(LoginThreadProc));
        loginThread.Start();
    }

    #region 消息控制功能函数

    /// <summary>
    /// Init环节完成
    /// </summary>
    /// <param name="loginInfo"> 玩家登陆信息 </param>
    public void OnLoginInfoReceived(string loginInfo)
    {
        // Parses the login info and derives the tutorial step, the platform name and the session,
        // then initialises settings and logging and refreshes the title.
        Player.LoginInfo.Parse(loginInfo);
        int guideStep = -1;
        // The guide value -1 means the tutorial is done. TryParse gives 0 for a value that is not
        // a number, so such a value is treated as an active tutorial.
        int.TryParse(Player.LoginInfo.guide, out guideStep);
        if (guideStep < -1)
        {
            Player.m_guideStep = "0";
        }
        else
        {
            Player.m_guideStep = Player.LoginInfo.guide;
        }

        // A GuideTask is created only once, and only while the tutorial is unfinished.
        // ContinueAutomation starts it.
        if (guideStep != -1 && m_FormCasualMaster == null)
        {
            m_FormCasualMaster = new GuideTask(this);
        }

        // The area index is derived from the server name only once. A value that is already set is
        // kept.
        if (ServerIndex < 0)
        {
            ServerIndex = AccountMerger.GetServerAreaIndex(m_NetConnect.Server);
        }
        string serverDomain = AccountMerger.GetServerDomain(m_NetConnect.Server);
        // The platform name is the first platform whose domain matches the server's domain,
        // ignoring case. With no match, or when the match is the catch-all platform, the domain
        // itself is used.
        foreach (ServerInfo pdu in MainForm.s_PlatformMap.Values)
        {
            if (!string.IsNullOrEmpty(pdu.ServerDomain)
                && string.Compare(serverDomain, pdu.ServerDomain, true) == 0)
            {
                PlatName = pdu.Name;
                break;
            }
        }
        if (string.IsNullOrEmpty(PlatName) || PlatName.Contains("其他平台"))
        {
            PlatName = serverDomain;
        }
        NETConnect.Session = Player.LoginInfo.sessionId;
        // Settings are keyed by account, server and login name, so this must run after the session
        // and platform are known.
        InitSetting(m_Player.LoginInfo.account, m_NetConnect.Server, m_NetConnect.LoginName);

        m_Logger.InitLog(GetLoginName(), m_NetConnect.Server);

        m_TopForm.BeginInvoke(new ActionHandler(UpdateVipTimeUI));
    }

    /// <summary>
    /// Resumes automation after login. The tutorial runs first if one is pending; otherwise a
    /// player below level 30 starts auto-upgrade. The VIP state then decides whether functions are
    /// enabled or a helper-server login is sent.
    /// </summary>
    public void ContinueAutomation()
    {
        // A tutorial that is already running is not started twice.
        if (m_FormCasualMaster != null && !m_FormCasualMaster.IsWorking)
        {
            m_Logger.LogTips("开始自动运行新手引导, 请等待新手引导全部完成再操作");
            m_FormCasualMaster.Start();
        }
        else if (Player.Resources.LEVEL < 30)
        {
            ConfirmAutoUpgrade();
        }
        // For a personal VIP the server is re-announced, the expiry tip is armed when under two
        // days remain, and functions are enabled.
        if (vipState == CityRelation.Ally)
        {
            helperClient.SendSelectServer(GetServerKey(), GetLoginName());
            if (vipRemaining.TotalDays < 2)
            {
                m_TipTimer.Change(((Int32)vipRemaining.TotalSeconds) * 1000, Timeout.Infinite);
            }
            m_TopForm.m_flashCtrl.EnableFunctions();
            return;
        }
        // In the Normal state the helper server has not answered yet, so a login is sent with the
        // platform prefix and the corps name, which may be empty.
        if (vipState == CityRelation.Normal)
        {
            string corpsName = "";
            if (m_Player.m_CorpInfo.m_MyCorp != null)
            {
                corpsName = m_Player.m_CorpInfo.m_MyCorp.corpsName;
            }
            helperClient.SendLogin(string.Format("{0}_", PlatName), GetLoginName(), true, corpsName);
            return;
        }
        // In the remaining states (corps VIP or trial), this only enables functions below
        // LevelRequired. Packet type 8 handles the rest.
        if (m_Player.Resources.LEVEL < LevelRequired)
        {
            m_TopForm.m_flashCtrl.EnableFunctions();
        }
    }

    /// <summary>
    /// 新手引导完成
    /// </summary>
    public void OnGuideFinished()
    {
        // Disposes the tutorial runner, marks the guide as done (-1) locally and on the server,
        // then moves on to auto-upgrade.
        if (m_FormCasualMaster != null)
        {
            m_FormCasualMaster.Dispose();
            m_FormCasualMaster = null;
        }
        Player.m_guideStep = "-1";
        NETConnect.Guide = "-1";
        m_Logger.LogTips("新手引导全部完成");
        playerApi.UpdateGuideSequence("MAIN", "-1");
        ConfirmAutoUpgrade();
    }

    /// <summary>
    /// Runs on the UI thread through ConfirmAutoUpgrade. It starts one AutoUpgrader unless the
    /// DisableUpgrade setting is exactly "1", and an existing upgrader is never replaced.
    /// </summary>
    private void BeginUpgradeMainChapter()
    {
        string disableUpgrade = GetSetting("AutoUpgrade", "DisableUpgrade");
        if (string.IsNullOrEmpty(disableUpgrade) || disableUpgrade != "1")
        {
            // The task trace is requested just before the upgrader starts, so that it begins with
            // current tasks.
            if (m_ActionUpgrade == null)
            {
                m_MessageTask.getTaskTraceInfo();
                m_Logger.LogTips("开始自动升级, 请等待自动升级完成再操作");
                m_ActionUpgrade = new AutoUpgrader(this);
                m_ActionUpgrade.Start();
            }
        }
    }

    /// <summary>
    /// Reports true while the tutorial runner works or the upgrader is in the Doing state. While a
    /// tutorial runner exists, only its state counts.
    /// </summary>
    public bool IsAutoUpgrading()
    {
        if (m_FormCasualMaster != null)
        {
            return m_FormCasualMaster.IsWorking;
        }
        return m_ActionUpgrade == null ? false : m_ActionUpgrade.WorkStatus == ActionStatus.Doing;
    }

    /// <summary>
    /// Posts BeginUpgradeMainChapter to the UI thread.
    /// </summary>
    private void ConfirmAutoUpgrade()
    {
        m_TopForm.BeginInvoke(new ActionHandler(BeginUpgradeMainChapter));
    }

    /// <summary>
    /// Logs the upgrader's final state and refreshes the auto-upgrade UI. After a full run the game
    /// client is reloaded from level 29 on; below that, the user is warned that the client may be
    /// out of sync.
    /// </summary>
    public void OnAutoUpgradeFinished()
    {
        if (m_ActionUpgrade == null)
        {
            return;
        }
        if (m_ActionUpgrade.WorkStatus == ActionStatus.PostDo)
        {
            m_Logger.LogTips("自动升级完成");
            // Level 29 or more means the main chapter run reached its end, so the client is
            // reloaded to match the server data.
            if (Player.Resources.LEVEL >= 29)
            {
                m_TopForm.m_flashCtrl.BeginInvoke(new ActionHandler(UpdateAutoUpgradeUI));
            }
            else
            {
                m_Logger.LogImportant("Flash页面和实际数据可能已经不同步，建议点击\"刷新Flash\"按钮刷新");
            }
        }
        else if (m_ActionUpgrade.WorkStatus == ActionStatus.Undo)
        {
            m_Logger.LogTips("自动升级已暂停");
        }
        // The upgrade panel is refreshed in every case, including Undo (paused) and any other
        // state.
        m_TopForm.m_flashCtrl.BeginInvoke(new ActionHandler(m_TopForm.m_flashCtrl.UpdateAutoUpgradeUI));
    }

    /// <summary>
    /// Hides the upgrade panel and, when the game client is shown, reloads it by closing and
    /// reopening.
    /// </summary>
    private void UpdateAutoUpgradeUI()
    {
        m_TopForm.m_flashCtrl.HideAutoUpgradeUI();
        if (!m_TopForm.NoFlashMode)
        {
            CloseFlash();
            OpenFlash();
        }
    }

    /// <summary>
    /// 更新已开通城信息
    /// </summary>
    /// <param name="openCities"> 已开通城ID</param>
    public void UpdateOpenedCity(System.Array openCities)
    {
        // Adds the opened cities and redraws with -1 rather than a city id, so listeners refresh
        // the whole map.
        Player.Cities.InsertOpenedCities(openCities);
        if (evt_MapRefreshed != null)
        {
            evt_MapRefreshed(-1);
        }
    }

    /// <summary>
    /// 更新玩家所在城信息
    /// </summary>
    /// <param name="cityID"> 所在城ID </param>
    /// <param name="cityState"> 当前城状态 </param>
    public void UpdatePlayerCityInfo(int cityID, string cityState)
    {
        // Records the current city and its state and moves the marker in the city panel.
        Player.m_CurCityID = cityID;
        Player.m_CityState = cityState;
        m_TopForm.m_cityCtrl.SetPlayerCity(cityID);
    }

    /// <summary>
    /// 更新已打关卡信息
    /// </summary>
    public void UpdateChapter(int curChapter)
    {
        // Stores the reached chapter and triggers a full map refresh.
        Player.CurrentChapter = curChapter;
        if (evt_MapRefreshed != null)
        {
            evt_MapRefreshed(-1);
        }
    }

    /// <summary>
    /// Moves the player to dstID along a path from Player.Cities. It returns null when no path
    /// exists, and otherwise returns the server's reply. It can block the calling thread until the
    /// unit parks, so it must not run on the UI thread when waiting.
    /// </summary>
    public GoResponseVo GotoCity(int dstID, bool bWaitForArrive)
    {
        GoResponseVo goRes = null;
        List<int> wayList = Player.Cities.SearchPath(Player.m_CurCityID, dstID);
        if (wayList != null)
        {
            GoRequestVo goReq_ = new GoRequestVo();
            System.Collections.ArrayList goParams = new System.Collections.ArrayList(wayList);
            // The path is sent as an object array of city ids, in the order SearchPath returns
            // them.
            goReq_.path = goParams.ToArray();

            goRes = worldApi.Go(goReq_);

            if (goRes != null && goRes.ok)
            {
                CityInfo sourceCityInfo = Player.Cities.GetCityInfoByID(Player.m_CurCityID);
                CityInfo destCityInfo = Player.Cities.GetCityInfoByID(dstID);
                // The arrival time minus the server time in milliseconds gives the travel time
                // that is logged. For example, 45,000 ms shows as 00:00:45.
                TimeSpan ts = new TimeSpan(0, 0, (int)((goRes.unit.ArriveTime - Player.GetServerTimeMillis()) / 1000));
                OutputDebugString(string.Format("从{0}移动到{1}, {2}后到达", sourceCityInfo.name, destCityInfo.name, ts));

                SCTransportUnitMsg msgToFlash = new SCTransportUnitMsg();
                msgToFlash.unit = goRes.unit;
                // The game client is told about the moving unit so that it draws the move.
                NETConnect.SendDataToFlash(msgToFlash.Encode());

                // When waiting, arrt (epoch milliseconds as a string) is turned into the seconds
                // still to go. For example, arrt 45 s ahead gives a 45,000 ms wait; an arrival
                // time already past gives a fixed 3,000 ms.
                if (bWaitForArrive)
                {
                    m_NeeadArrivedCityId = dstID;
                    long nTime = long.Parse(goRes.unit.arrt);
                    int sleepTime = (int)((nTime / 1000) - Player.GetServerSecondTime());
                    if (sleepTime > 0)
                    {
                        sleepTime *= 1000;
                    }
                    else
                    {
                        sleepTime = 3000;
                    }
                    // The wait ends early when OnSCTransportPark reports this city, and otherwise
                    // times out. The target is cleared afterwards either way.
                    m_ArriveCityMutex.Reset();
                    m_ArriveCityMutex.WaitOne(sleepTime, false);
                    m_NeeadArrivedCityId = 0;
                }
                else
                {
                    // Without waiting, the current city is set to the destination at once, before
                    // the unit has actually arrived.
                    Player.m_CurCityID = dstID;
                }
            }
        }
        return goRes;
    }

    /// <summary>
    /// Feeds the named item to each main hero one at a time until it reaches ToLevel. It stops
    /// entirely as soon as the bag has none of that item left.
    /// </summary>
    public void UpgradeHeroesToLevel(int ToLevel, string UseItemName)
    {
        List<int> lstHeroId = new List<int>();
        foreach (HeroVo hero in Player.Heroes.HeroList)
        {
            if (s_MainUpgradeHeroList.Contains(hero.nm))
            {
                lstHeroId.Add(hero.idx);
            }
        }
        // The hero ids are collected first, so the use-item calls below do not walk HeroList while
        // it changes.
        foreach (int id in lstHeroId)
        {
            HeroVo hero = Player.Heroes.GetHero(id);
            // The loop ends only when hero.lv reaches ToLevel or the item is gone, so it depends
            // on this HeroVo's level being refreshed as items are used.
            while (hero.lv < ToLevel)
            {
                BagItemVo item = Player.FindBagItemByName(UseItemName);
                if (item == null)
                {
                    return;
                }
                ParamListVo req = AccountMerger.createUseItemRequestVO(item.idx, 1, hero.idx.ToString());
                m_MessageBag.UseItem(req);
            }
        }
    }

    /// <summary>
    /// For each main hero, this fills empty armament slots it can afford, upgrades its colour when
    /// all slots hold 1, raises the first army feature up to the hero's level for GRE heroes, and
    /// upgrades its star when the items and silver suffice.
    /// </summary>
    public void UpgradeHeroes()
    {
        List<int> lstHeroId = new List<int>();
        foreach (HeroVo hero in Player.Heroes.HeroList)
        {
            if (s_MainUpgradeHeroList.Contains(hero.nm))
            {
                lstHeroId.Add(hero.idx);
            }
        }
        SlotPosition upVo;
        foreach (int id in lstHeroId)
        {
            HeroVo hero = Player.Heroes.GetHero(id);
            HeroGrowConfig config = m_GameConfig.GetHeroGrowConfig(hero.army, hero.phs, hero.clr);
            if (config != null)
            {
                List<int> posList = new List<int>();
                // armm holds four slot values, where 0 means empty. Slot n is filled only when the
                // hero has reached config.level n and the bag holds enough of the required item.
                int n = (int)hero.armm.GetValue(0);
                if (n == 0 && hero.lv >= config.level1)
                {
                    // The ordance fields are "itemId=count". The item id is mapped to its display
                    // name, because bag lookups are done by name.
                    string[] temp2 = config.ordance1.Split('=');
                    ItemConfig item = m_GameConfig.getItemByItemID(temp2[0]);
                    int cost = 999999;
                    // TryParse overwrites the initial 999999, so a count that cannot be parsed
                    // becomes 0.
                    int.TryParse(temp2[1], out cost);
                    BagItemVo bagItem = Player.FindBagItemByName(item.showName);
                    if (bagItem != null && bagItem.n >= cost)
                    {
                        posList.Add(1);
                    }
                }
                n = (int)hero.armm.GetValue(1);
                if (n == 0 && hero.lv >= config.level2)
                {
                    string[] temp2 = config.ordance2.Split('=');
                    ItemConfig item = m_GameConfig.getItemByItemID(temp2[0]);
                    int cost = 999999;
                    int.TryParse(temp2[1], out cost);
                    BagItemVo bagItem = Player.FindBagItemByName(item.showName);
                    if (bagItem != null && bagItem.n >= cost)
                    {
                        posList.Add(2);
                    }
                }
                n = (int)hero.armm.GetValue(2);
                if (n == 0 && hero.lv >= config.level3)
                {
                    string[] temp2 = config.ordance3.Split('=');
                    ItemConfig item = m_GameConfig.getItemByItemID(temp2[0]);
                    int cost = 999999;
                    int.TryParse(temp2[1], out cost);
                    BagItemVo bagItem = Player.FindBagItemByName(item.showName);
                    if (bagItem != null && bagItem.n >= cost)
                    {
                        posList.Add(3);
                    }
                }
                n = (int)hero.armm.GetValue(3);
                if (n == 0 && hero.lv >= config.level4)
                {
                    string[] temp2 = config.ordance4.Split('=');
                    ItemConfig item = m_GameConfig.getItemByItemID(temp2[0]);
                    int cost = 999999;
                    int.TryParse(temp2[1], out cost);
                    BagItemVo bagItem = Player.FindBagItemByName(item.showName);
                    if (bagItem != null && bagItem.n >= cost)
                    {
                        posList.Add(4);
                    }
                }
                // Fill requests use 1-based positions (1 to 4) for the 0-based armm slots.
                upVo = new SlotPosition();
                foreach (int pos in posList)
                {
                    upVo.pos = pos;
                    upVo.index = hero.idx;
                    heroApi.FillHeroArmament(upVo);
                }
            }
            // The colour upgrade is requested only when every armm value is exactly 1.
            bool bCanUpgradeColor = true;
            foreach (object o in hero.armm)
            {
                int b = (int)o;
                if (b != 1)
                {
                    bCanUpgradeColor = false;
                    break;
                }
            }
            if (bCanUpgradeColor)
            {
                UpgradeHeroColorRequestVo reqVo = new UpgradeHeroColorRequestVo();
                reqVo.index = hero.idx;
                heroApi.UpgradeHeroColor(reqVo);
            }

            // For example, a GRE hero at level 40 with feature level 35 sends 5 upgrade requests.
            // When the feature level is equal or higher, no request is sent.
            if (hero.clr == "GRE")
            {
                int featureLevel = (int)hero.amftLvs.GetValue(0);
                int diff = hero.lv - featureLevel;
                UpdateArmyFeatureRequestVo reqVo = new UpdateArmyFeatureRequestVo();
                reqVo.featureIdx = 1;
                reqVo.heroIdx = hero.idx;
                for (int i = 0; i < diff; i++)
                {
                    heroApi.UpgradeArmyFeature(reqVo);
                }
            }
            // The star upgrade needs upCost of the hero's own star item and silverCost silver,
            // both taken from the config for the current star.
            ItemConfig temp = m_GameConfig.getHeroUpStarItem(hero.nm);
            StarCostConfig config1 = m_GameConfig.getHeroUpStarCost(hero.star);
            BagItemVo bagItem1 = Player.FindBagItemByName(temp.showName);
            if (bagItem1 != null && bagItem1.n >= config1.upCost
                && Player.Resources.SILVER >= config1.silverCost)
            {
                UpgradeHeroStarRequestVo reqVo = new UpgradeHeroStarRequestVo();
                reqVo.index = hero.idx;
                heroApi.UpgradeHeroStar(reqVo);
            }
        }
    }

    /// <summary>
    /// 任务信息
    /// </summary>
    /// <param name="tasks"></param>
    public void UpdateTask(System.Array tasks)
    {
        // Merges tasks into Player.DisplayTasks under a lock on that dictionary. Existing ids get
        // their goal and status updated; new ids are added. Any task with status "FIN" starts the
        // daily-clear handler once after the merge.
        if (tasks != null)
        {
            bool bFinished = false;
            lock (Player.DisplayTasks)
            {
                foreach (object obj in tasks)
                {
                    DisplayTaskVo taskVo = obj as DisplayTaskVo;
                    if (taskVo != null)
                    {
                        // Only goal and status are copied, so other fields of a stored task keep
                        // their first values.
                        if (Player.DisplayTasks.ContainsKey(taskVo.id))
                        {
                            Player.DisplayTasks[taskVo.id].goal = taskVo.goal;
                            Player.DisplayTasks[taskVo.id].status = taskVo.status;
                        }
                        else
                        {
                            Player.DisplayTasks.Add(taskVo.id, taskVo);
                        }
                        if (taskVo.status == "FIN")
                        {
                            bFinished = true;
                        }
                    }
                }
            }
            // The handler is started outside the lock, so it cannot block task updates while it
            // runs.
            if (bFinished)
            {
                m_CampaignDailyClearHandle.Start();
            }
        }
    }

    /// <summary>
    /// Writes each control's value under category into xmlDoc. Check boxes and radio buttons are
    /// stored as True or False, combo boxes as the selected index, dates as text, and text boxes
    /// and labels as trimmed text. Other control types are skipped.
    /// </summary>
    public void SaveControlSettings(XmlDocument xmlDoc, string category, List<Control> ctrList)
    {
        foreach (Control ctr in ctrList)
        {
            // Each control has its own try, so one failing control is logged and the rest are
            // still saved.
            try
            {
                if (ctr is CheckBox)
                {
                    CheckBox tempCtr = ctr as CheckBox;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.Checked.ToString());
                }
                else if (ctr is ComboBox)
                {
                    ComboBox tempCtr = ctr as ComboBox;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.SelectedIndex.ToString());
                }
                else if (ctr is TextBox)
                {
                    TextBox tempCtr = ctr as TextBox;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.Text.Trim());
                }
                else if (ctr is DateTimePicker)
                {
                    DateTimePicker tempCtr = ctr as DateTimePicker;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.Value.ToString());
                }
                else if (ctr is RadioButton)
                {
                    RadioButton tempCtr = ctr as RadioButton;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.Checked.ToString());
                }
                else if (ctr is Label)
                {
                    Label tempCtr = ctr as Label;
                    SetSetting(xmlDoc, category, tempCtr.Name, tempCtr.Text.Trim());
                }
            }
            catch (Exception e)
            {
                OutputDebugString(ctr.Name + " SaveControlSettings: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Reverses SaveControlSettings. A missing or empty value leaves the control as it is, except
    /// for labels, which always take the stored value.
    /// </summary>
    public void LoadControlSettings(string category, List<Control> ctrList)
    {
        foreach (Control ctr in ctrList)
        {
            try
            {
                if (ctr is CheckBox)
                {
                    CheckBox tempCtr = ctr as CheckBox;
                    string s = GetSetting(category, tempCtr.Name);
                    if (string.IsNullOrEmpty(s)) continue;
                    tempCtr.Checked = bool.Parse(s);
                }
                else if (ctr is ComboBox)
                {
                    ComboBox tempCtr = ctr as ComboBox;
                    string s = GetSetting(category, tempCtr.Name);
                    if (string.IsNullOrEmpty(s)) continue;
                    // A stored index outside the current item range is ignored, so a list that has
                    // since shrunk keeps its selection.
                    int iTemp = int.Parse(s);
                    if (iTemp >= 0 && iTemp < tempCtr.Items.Count)
                    {
                        tempCtr.SelectedIndex = iTemp;
                    }
                }
                else if (ctr is TextBox)
                {
                    TextBox tempCtr = ctr as TextBox;
                    string s = GetSetting(category, tempCtr.Name);
                    if (!string.IsNullOrEmpty(s))
                    {
                        tempCtr.Text = s;
                    }
                }
                else if (ctr is DateTimePicker)
                {
                    DateTimePicker tempCtr = ctr as DateTimePicker;
                    string s = GetSetting(category, tempCtr.Name);
                    if (string.IsNullOrEmpty(s)) continue;
                    DateTime stemp = DateTime.Now;
                    if (DateTime.TryParse(s, out stemp))
                    {
                        tempCtr.Value = stemp;
                    }
                }
                else if (ctr is RadioButton)
                {
                    RadioButton tempCtr = ctr as RadioButton;
                    string s = GetSetting(category, tempCtr.Name);
                    if (string.IsNullOrEmpty(s)) continue;
                    tempCtr.Checked = bool.Parse(s);
                }
                else if (ctr is Label)
                {
                    Label tempCtr = ctr as Label;
                    string s = GetSetting(category, tempCtr.Name);
                    // The label is set even when the setting is empty.
                    tempCtr.Text = s;
                }
            }
            catch (Exception e)
            {
                OutputDebugString(ctr.Name + " LoadControlSettings: " + e.Message);
            }
        }
    }

    /// <summary>
    /// 选择武将进行战斗
    /// </summary>
    /// <param name="limitArmy"></param>
    /// <returns></returns>
    public TeamInfo PickHeroesByArmy(string limitArmy)
    {
        // Collects up to 5 heroes in HeroList order whose config matches limitArmy, holding the
        // HeroList lock while scanning. It returns null when none match.
        List<int> heroIdxList = new List<int>();
        lock (Player.Heroes.HeroList)
        {
            foreach (HeroVo hero in Player.Heroes.HeroList)
            {
                HeroConfig2 dbc = Config.getHero(hero.nm);
                if (HeroFilterFuc.IsRightHero(limitArmy, dbc))
                {
                    heroIdxList.Add(hero.idx);
                    if (heroIdxList.Count == 5)
                    {
                        break;
                    }
                }
            }
        }
        if (heroIdxList.Count > 0)
        {
            return CreateTroopFormation(heroIdxList);
        }
        return null;
    }

    /// <summary>
    /// 根据实力值选择武将出战
    /// </summary>
    /// <param name="nPower"></param>
    /// <returns></returns>
    public TeamInfo PickHeroesByPower(int nPower)
    {
        // Takes heroes in list order until their total power reaches nPower, at most 5. At the
        // crossing point it may swap in a later, weaker hero that still reaches the target.
        List<int> heroIdxList = new List<int>();
        lock (Player.Heroes.HeroList)
        {
            int nTotalPower = 0;
            for (int i = 0; i < Player.Heroes.HeroList.Count; ++i)
            {
                HeroVo hero = Player.Heroes.HeroList[i];
                // For example, powers 100, 80, 60, 30 with a target of 150: 100 is taken; 80 would
                // reach 180. Scanning on, 60 still reaches 160, but 30 only reaches 130, so the
                // hero before 30 (power 60) is taken instead. The total is 160.
                if (nTotalPower + hero.power >= nPower)
                {
                    // 看看还有没有更小的
                    for (int j = i + 1; j < Player.Heroes.HeroList.Count; ++j)
                    {
                        HeroVo hero2 = Player.Heroes.HeroList[j];
                        if (nTotalPower + hero2.power < nPower)
                        {
                            hero = Player.Heroes.HeroList[j - 1];
                            break;
                        }
                    }
                    nTotalPower += hero.power;
                    heroIdxList.Add(hero.idx);
                    break;
                }
                heroIdxList.Add(hero.idx);
                nTotalPower += hero.power;
                if (heroIdxList.Count == 5)
                {
                    break;
                }
            }
        }
        if (heroIdxList.Count > 0)
        {
            return CreateTroopFormation(heroIdxList);
        }
        return null;
    }

    /// <summary>
    /// Builds a team from hero indexes with the first index as chief. It needs at least one index,
    /// and TeamInfo.PresetHeroes must have a slot for every hero.
    /// </summary>
    public TeamInfo CreateTroopFormation(List<int> heroIdxList)
    {
        //填充出战军队
        TeamInfo trspsVo = new TeamInfo();
        trspsVo.chief = heroIdxList[0];
        List<FormationPosition> farHeroList = new List<FormationPosition>();
        List<int> zhuliList = new List<int>();
        int i = 0;
        // Heroes that match "近程" take the preset slots first, in input order. All other heroes
        // fill the next slots afterwards.
        foreach (int idx in heroIdxList)
        {
            HeroVo hero = Player.Heroes.GetHero(idx);
            HeroConfig2 dbc = Config.getHero(hero.nm);
            if (HeroFilterFuc.IsRightHero("近程", dbc))
            {
                FormationPosition info = TeamInfo.PresetHeroes[i].Clone();
                info.index = idx;
                farHeroList.Add(info);
                i++;
            }
            else
            {
                zhuliList.Add(idx);
            }
        }
        // i continues from where the first group stopped, so each hero gets its own preset slot.
        foreach (int idx in zhuliList)
        {
            FormationPosition info = TeamInfo.PresetHeroes[i].Clone();
            info.index = idx;
            farHeroList.Add(info);
            i++;
        }
        trspsVo.heros = farHeroList.ToArray();
        return trspsVo;
    }

    #endregion 消息控制功能函数

    /// <summary>
    /// Rebuilds formation settings from the Buzhen node of the loaded settings. The existing
    /// formations are cleared first. Each zhenItem's name and chief attributes and its voItem
    /// children (index, x, y) become one formation.
    /// </summary>
    public void LoadBuzhenInfo()
    {
        if (m_SettingXmlDoc == null)
        {
            return;
        }
        XmlNode root = m_SettingXmlDoc.SelectSingleNode("setting");
        if (root == null) return;

        // Clearing happens before the Buzhen node check, so a settings file without that node
        // leaves no formations.
        Player.Tasks.RemoveAllZhenxingInfo();
        XmlNode buzhenInfo = root.SelectSingleNode("Buzhen");
        if (buzhenInfo == null) return;

        foreach (XmlNode data in buzhenInfo.ChildNodes)
        {
            FormationInfo zhenItem = new FormationInfo();
            XmlAttributeCollection setCol = data.Attributes;
            XmlNode psetNode = setCol.GetNamedItem("name");
            // A node without a name ends the whole load, and later nodes are not read.
            if (psetNode == null) break;
            zhenItem.name = psetNode.Value;
            psetNode = setCol.GetNamedItem("chief");
            int.TryParse(psetNode.Value, out zhenItem.chief);
            foreach (XmlNode vItem in data.ChildNodes)
            {
                FormationPosition voItem = new FormationPosition();
                XmlNode setNode = vItem.SelectSingleNode("index");
                voItem.index = int.Parse(setNode.InnerText);
                setNode = vItem.SelectSingleNode("x");
                voItem.x = int.Parse(setNode.InnerText);
                setNode = vItem.SelectSingleNode("y");
                voItem.y = int.Parse(setNode.InnerText);
                // Positions for heroes the player no longer has are dropped, but the formation is
                // still configured.
                if (Player.Heroes.GetHero(voItem.index) != null)
                {
                    zhenItem.PosVoList.Add(voItem);
                }
            }
            Player.Tasks.ConfigZhengxing(zhenItem);
        }
    }

    /// <summary>
    /// Writes every formation that has positions into setting/Buzhen, replacing that node's
    /// previous children. The layout is the one LoadBuzhenInfo reads.
    /// </summary>
    public void SaveBuzhenInfo(XmlDocument xmlDoc)
    {
        if (xmlDoc == null) return;
        XmlNode root = xmlDoc.SelectSingleNode("setting");
        if (root == null) return;
        XmlNode buzhenInfo = root.SelectSingleNode("Buzhen");
        if (buzhenInfo == null)
        {
            buzhenInfo = xmlDoc.CreateElement("Buzhen");
            root.AppendChild(buzhenInfo);
        }
        else
        {
            // RemoveAll also drops any attributes on the Buzhen node, along with its children.
            buzhenInfo.RemoveAll();
        }
        lock (Player.Tasks.ZhengxingListDict)
        {
            foreach (FormationInfo zhenItem in Player.Tasks.ZhengxingListDict.Values)
            {
                // Formations with no positions are not written.
                if (zhenItem.PosVoList.Count == 0) continue;
                XmlElement element = xmlDoc.CreateElement("zhenItem");
                element.SetAttribute("name", zhenItem.name);
                element.SetAttribute("chief", zhenItem.chief.ToString());
                foreach (FormationPosition voItem in zhenItem.PosVoList)
                {
                    XmlElement pElement = xmlDoc.CreateElement("voItem");
                    XmlNode setNode = xmlDoc.CreateElement("index");
                    setNode.InnerText = voItem.index.ToString();
                    pElement.AppendChild(setNode);
                    setNode = xmlDoc.CreateElement("x");
                    setNode.InnerText = voItem.x.ToString();
                    pElement.AppendChild(setNode);
                    setNode = xmlDoc.CreateElement("y");
                    setNode.InnerText = voItem.y.ToString();
                    pElement.AppendChild(setNode);
                    element.AppendChild(pElement);
                }
                buzhenInfo.AppendChild(element);
            }
        }
    }

    /// <summary>
    /// Rebuilds decree settings from setting/Junfu. Each decreeItem named by its name attribute
    /// holds heroItem children, each with a dcreId attribute and text of "pos,heroIdx" pairs joined
    /// by '|'.
    /// </summary>
    public void LoadDecreeSettings()
    {
        if (m_SettingXmlDoc == null)
        {
            return;
        }
        XmlNode root = m_SettingXmlDoc.SelectSingleNode("setting");
        if (root == null) return;

        Player.m_DecreeInfo.m_allDecreeSettingDict.Clear();
        XmlNode decreeSetting = root.SelectSingleNode("Junfu");
        if (decreeSetting == null) return;

        foreach (XmlNode data in decreeSetting.ChildNodes)
        {
            DecreeSettingInfo item = new DecreeSettingInfo();
            XmlAttributeCollection setCol = data.Attributes;
            XmlNode psetNode = setCol.GetNamedItem("name");
            // As with formations, a node without a name stops the whole load.
            if (psetNode == null) break;
            item.SettingName = psetNode.Value;
            foreach (XmlNode dData in data.ChildNodes)
            {
                DecreeHeroItemInfo dItem = new DecreeHeroItemInfo();
                setCol = dData.Attributes;
                psetNode = setCol.GetNamedItem("dcreId");
                int iDecreeId = 0;
                int.TryParse(psetNode.Value, out iDecreeId);
                dItem.decId = iDecreeId;
                // For example, "1,101|2,205" gives position 1 to hero 101 and position 2 to hero
                // 205. Pairs without exactly two parts are skipped.
                string[] posHeroes = dData.InnerText.Split('|');
                foreach (string posHero in posHeroes)
                {
                    string[] kvPair = posHero.Split(',');
                    if (kvPair.Length != 2) continue;
                    DecreeHeroVo decItem = new DecreeHeroVo();
                    int.TryParse(kvPair[0], out decItem.pos);
                    int.TryParse(kvPair[1], out decItem.heroIdx);
                    // Dictionary.Add throws on a duplicate position, decree id or setting name,
                    // and that exception is not caught here.
                    dItem.herosDict.Add(decItem.pos, decItem);
                }
                item.DecreeInfoDict.Add(dItem.decId, dItem);
            }
            Player.m_DecreeInfo.m_allDecreeSettingDict.Add(item.SettingName, item);
        }
    }

    /// <summary>
    /// Writes decree settings in the format LoadDecreeSettings reads, skipping settings with no
    /// decree entries, while holding the dictionary lock.
    /// </summary>
    public void SaveDecreeSettings(XmlDocument xmlDoc)
    {
        if (xmlDoc == null) return;
        XmlNode root = xmlDoc.SelectSingleNode("setting");
        if (root == null) return;
        XmlNode decreeSetting = root.SelectSingleNode("Junfu");
        if (decreeSetting == null)
        {
            decreeSetting = xmlDoc.CreateElement("Junfu");
            root.AppendChild(decreeSetting);
        }
        else
        {
            decreeSetting.RemoveAll();
        }
        lock (Player.m_DecreeInfo.m_allDecreeSettingDict)
        {
            foreach (DecreeSettingInfo item in Player.m_DecreeInfo.m_allDecreeSettingDict.Values)
            {
                if (item.DecreeInfoDict.Count == 0) continue;
                XmlElement element = xmlDoc.CreateElement("decreeItem");
                element.SetAttribute("name", item.SettingName);
                foreach (DecreeHeroItemInfo dItem in item.DecreeInfoDict.Values)
                {
                    XmlElement dElement = xmlDoc.CreateElement("heroItem");
                    dElement.SetAttribute("dcreId", dItem.decId.ToString());
                    List<string> posHeroes = new List<string>();
                    foreach (DecreeHeroVo decItem in dItem.herosDict.Values)
                    {
                        posHeroes.Add(string.Format("{0},{1}", decItem.pos, decItem.heroIdx));
                    }
                    dElement.InnerText = string.Join("|", posHeroes.ToArray());
                    element.AppendChild(dElement);
                }
                decreeSetting.AppendChild(element);
            }
        }
    }

    /// <summary>
    /// Lets other code raise CitySituationUpdated for a city id.
    /// </summary>
    public void NotifyCitySituationUpdated(int cityId)
    {
        if (evt_CitySituationUpdated != null)
        {
            evt_CitySituationUpdated(cityId);
        }
    }

    /// <summary>
    /// Starts a cloud exchange by sending a status query. Nothing is sent if an exchange is already
    /// running or the primary connection fails, and the reply is handled in OnCloudSettingRecvData.
    /// </summary>
    public void UploadSettingsToCloud()
    {
        if (m_bCloudSetting)
        {
            return;
        }
        if (m_ConnectForUpdateSet.TryConnectPrimary())
        {
            m_bCloudSetting = true;
            string acountArea = GetServerKey();
            // The receive handler is attached per exchange and detached when the exchange
            // completes, so packets are never handled twice.
            m_ConnectForUpdateSet.Client.RecvData += new TcpCli.ReceiveDataHandler(OnCloudSettingRecvData);
            m_ConnectForUpdateSet.SendQueryStatus(acountArea, GetLoginName());
        }
    }

    /// <summary>
    /// Same as UploadSettingsToCloud, but the request carries the local settings MD5 so the server
    /// can compare it.
    /// </summary>
    public void UploadSettingsSecured()
    {
        if (m_bCloudSetting)
        {
            return;
        }
        if (m_ConnectForUpdateSet.TryConnectPrimary())
        {
            m_bCloudSetting = true;
            string acountArea = GetServerKey();
            m_ConnectForUpdateSet.Client.RecvData += new TcpCli.ReceiveDataHandler(OnCloudSettingRecvData);
            m_ConnectForUpdateSet.SendUpdateCheck(acountArea, GetLoginName(), GetCloudSettingMd5());
        }
    }

    /// <summary>
    /// Takes the settings from the UI and writes them locally only if SaveCloudSetting accepts the
    /// document.
    /// </summary>
    public void SaveCurrentSetting()
    {
        XmlDocument doc = m_TopForm.m_flashCtrl.PrepareSetting();
        if (SaveCloudSetting(doc))
        {
            SaveUserSetting(doc, true);
        }
    }

    /// <summary>
    /// Drives one cloud exchange to its end. Types 0, 62 and 63 always complete it. Type 61
    /// completes it only when nothing is sent or an error occurs; otherwise it waits for the
    /// type-62 reply to the upload.
    /// </summary>
    private bool OnCloudSettingRecvData(NetSession s)
    {
        bool bComplete = false;
        if (s._type == (0))
        {
            byte[] b = new byte[s.PacketLength];
            System.Array.Copy(s.PendingData, s.PacketOffset, b, 0, s.PacketLength);
            string strMsg = System.Text.Encoding.UTF8.GetString(b);
            m_TopForm.BeginInvoke(new MainForm.MessageHandler(ShowMessage), new object[] { strMsg });

            bComplete = true;
        }
        else if (s._type == (61))
        {
            try
            {
                byte[] b = new byte[s.PacketLength];
                System.Array.Copy(s.PendingData, s.PacketOffset, b, 0, s.PacketLength);
                string strMd5Cloud = System.Text.Encoding.UTF8.GetString(b);
                // When the cloud MD5 differs from the local one, the whole local settings file is
                // uploaded.
                if (strMd5Cloud != GetCloudSettingMd5())
                {
                    System.IO.FileStream fs = new System.IO.FileStream(m_SettingXmlFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs, System.Text.Encoding.UTF8);
                    byte[] FileContent = br.ReadBytes((int)fs.Length);
                    br.Close();
                    fs.Close();
                    string acountArea = GetServerKey();
                    // The packet is "62)<length>)", followed by "<serverKey>)<login>)" and then
                    // the raw file bytes. The length counts the last two parts. For example, key
                    // "abc_3" and login "u" give 8 bytes; with a 1000-byte file the header becomes
                    // "62)1008)".
                    string strupload = string.Format("{0}){1})", acountArea, GetLoginName());
                    byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(strupload);
                    string strsend = string.Format("62){0})", strBytes.Length + FileContent.Length);
                    byte[] reqBytes = System.Text.Encoding.UTF8.GetBytes(strsend);
                    byte[] FileProto = new byte[reqBytes.Length + strBytes.Length + FileContent.Length];
                    reqBytes.CopyTo(FileProto, 0);
                    System.Array.Copy(strBytes, 0, FileProto, reqBytes.Length, strBytes.Length);
                    System.Array.Copy(FileContent, 0, FileProto, strBytes.Length + reqBytes.Length, FileContent.Length);

                    m_ConnectForUpdateSet.SendRaw(FileProto);
                }
                else
                {
                    UpdateCloudUpdateMessage("当前配置版本与云服务器相同，不再上传");
                    bComplete = true;
                }
            }
            catch (System.Exception e)
            {
                OutputDebugString("Upload setting: " + e.Message);
                bComplete = true;
            }
        }
        else if (s._type == (62))
        {
            // Type 62 is the upload result, and "OOO" means success.
            bComplete = true;
            byte[] b = new byte[s.PacketLength];
            System.Array.Copy(s.PendingData, s.PacketOffset, b, 0, s.PacketLength);
            string strMsg = System.Text.Encoding.UTF8.GetString(b);
            if (strMsg == "OOO")
            {
                UpdateCloudUpdateMessage("当前配置已成功上传到云服务器");
            }
            else
            {
                UpdateCloudUpdateMessage("上传云配置失败");
            }
        }
        else if (s._type == 63)
        {
            // Type 63 carries either a short status word (under 10 bytes) or a whole settings XML.
            // An empty payload means the server has no settings for this account.
            if (s.PacketLength > 0)
            {
                try
                {
                    if (s.PacketLength < 10)
                    {
                        byte[] b = new byte[s.PacketLength];
                        System.Array.Copy(s.PendingData, s.PacketOffset, b, 0, s.PacketLength);
                        string md5 = System.Text.Encoding.UTF8.GetString(b);
                        if (md5 == "Same")
                        {
                            UpdateCloudUpdateMessage("当前配置版本与云服务器相同，不再下载");
                        }
                        else if (md5 == "NONO")
                        {
                            UpdateCloudUpdateMessage("该账号没有云配置文件可同步");
                        }
                        else
                        {
                            UpdateCloudUpdateMessage("下载云配置失败");
                        }
                    }
                    else
                    {
                        byte[] b = new byte[s.PacketLength];
                        System.Array.Copy(s.PendingData, s.PacketOffset, b, 0, s.PacketLength);
                        System.IO.MemoryStream stream = new System.IO.MemoryStream(b);
                        XmlDocument settingXmlDoc = new XmlDocument();
                        // External entities are not resolved while parsing the downloaded XML.
                        settingXmlDoc.XmlResolver = null;
                        settingXmlDoc.Load(stream);
                        stream.Close();
                        // The UI is refreshed only when saving the downloaded settings succeeds. A
                        // parse or save error is logged, and the exchange still completes.
                        if (SaveUserSetting(settingXmlDoc, false))
                        {
                            m_TopForm.m_flashCtrl.UpdateSettingToUI();
                            UpdateCloudUpdateMessage("成功同步云服务器配置文件到本地");
                        }
                    }
                }
                catch (System.Exception e)
                {
                    OutputDebugString("Download Setting: " + e.Message);
                }
            }
            else
            {
                UpdateCloudUpdateMessage("云服务器上没有你的配置文件!");
            }
            bComplete = true;
        }
        if (bComplete)
        {
            // Removing a new delegate instance works because delegates compare by target and
            // method. Closing and clearing the flag allows the next exchange.
            m_ConnectForUpdateSet.Client.RecvData -= new TcpCli.ReceiveDataHandler(OnCloudSettingRecvData);
            m_ConnectForUpdateSet.Close();
            m_bCloudSetting = false;
        }
        return true;
    }

    /// <summary>
    /// Builds the account area key "&lt;PlatName&gt;_&lt;ServerIndex&gt;", for example "abc_3", or
    /// falls back to the raw server name when no platform is known.
    /// </summary>
    public string GetServerKey()
    {
        string acountArea;
        if (string.IsNullOrEmpty(PlatName))
        {
            acountArea = m_NetConnect.Server;
        }
        else
        {
            acountArea = string.Format("{0}_{1}", PlatName, ServerIndex);
        }
        return acountArea;
    }

    /// <summary>
    /// Prefers the login name from the game connection and falls back to the account from the login
    /// info.
    /// </summary>
    public string GetLoginName()
    {
        if (!string.IsNullOrEmpty(m_NetConnect.LoginName))
        {
            return m_NetConnect.LoginName;
        }
        return m_Player.LoginInfo.account;
    }

    private void ShowMessage(string msg)
    {
        MessageBox.Show(msg);
    }

    private void UpdateCloudUpdateMessage(string msg)
    {
        OutputDebugString(msg);
        if (CloudSettingUI != null)
        {
            CloudSettingUI.ShowUpdatingStatus(msg);
        }
    }

    /// <summary>
    /// Reports whether a cloud exchange is still in flight.
    /// </summary>
    public bool IsUpdateCloudSetting()
    {
        return m_bCloudSetting;
    }

    /// <summary>
    /// Asks for a personal card and, on OK, sends it with the area key, login name and nickname.
    /// </summary>
    public void ShowRechargeDialog()
    {
        RechargeDlg rechargeDlg = new RechargeDlg(false);
        rechargeDlg.AccountInfo = string.Format("{0}区：登录名：{1}，昵称：{2}", 
            GetServerKey(), GetLoginName(), this.m_Player.LoginInfo.nickName);
        if (rechargeDlg.ShowDialog() == DialogResult.OK)
        {
            helperClient.SendRoleCard(GetServerKey(), GetLoginName(),
                this.m_Player.LoginInfo.nickName, rechargeDlg.Card);
        }
    }

    /// <summary>
    /// Corps recharge requires the player to be in a named corps. The dialog shows the corps VIP
    /// days rounded to the nearest whole day.
    /// </summary>
    public void GotoRechargeCorpDlg()
    {
        if (m_Player.m_CorpInfo.m_MyCorp == null || string.IsNullOrEmpty(m_Player.m_CorpInfo.m_MyCorp.corpsName))
        {
            MessageBox.Show("你没有加入势力");
            return;
        }
        RechargeDlg rechargeDlg = new RechargeDlg(true);
        rechargeDlg.AccountInfo = string.Format("{0}区：势力名称：{1}\r\n剩余VIP天数：{2}天", 
            GetServerKey(), m_Player.m_CorpInfo.m_MyCorp.corpsName, (int)(m_spCorpVIPLeft.TotalDays + 0.5));
        if (rechargeDlg.ShowDialog() == DialogResult.OK)
        {
            helperClient.RechargeCorpVIPTime(GetServerKey(), m_Player.m_CorpInfo.m_MyCorp.corpsId,
                m_Player.m_CorpInfo.m_MyCorp.corpsName, rechargeDlg.Card);
        }
    }

    /// <summary>
    /// Shown when VIP time is missing or expired. Option 1 opens the purchase site; any other
    /// confirmed option opens the card recharge dialog.
    /// </summary>
    public void ShowVipRechargeRequired()
    {
        RechargeAskDlg formA = new RechargeAskDlg();
        formA.LabelInfo = string.Format("你的帐号不是VIP或者已过期，需要重新购卡充值，请选择以下操作\r\n提示：{0}级以下可以免费使用", LevelRequired);
        if (formA.ShowDialog(m_TopForm) == DialogResult.OK)
        {
            if (formA.ResultOption == 1)
            {
                MainForm.GoTaobaoSite();
                return;
            }
            ShowRechargeDialog();
        }
    }

    /// <summary>
    /// Reports whether the server's local time falls in the hours checked here, 9 through 23.
    /// Otherwise it returns false and the time left until just after 09:00. For example, at 07:30
    /// that is 1:30:00.5.
    /// </summary>
    public bool IsNationWarTime(out TimeSpan remainTime)
    {
        bool bWarTime = true;
        DateTime t = Player.GetBeijingServerDateTime();
        TimeSpan tt = t.TimeOfDay;
        remainTime = new TimeSpan();
        if (tt.Hours < 9 || tt.Hours > 23)
        {
            bWarTime = false;
            if (tt.Hours > 23)
            {
                remainTime = new TimeSpan(0, 33, 0, 0, 500) - tt;
            }
            else
            {
                remainTime = new TimeSpan(0, 9, 0, 0, 500) - tt;
            }
        }
        return bWarTime;
    }

    /// <summary>
    /// Recalls one of the player's troops while holding the timer mutex, which is always released
    /// in finally. Any exception is swallowed, so the recall simply does nothing.
    /// </summary>
    public void RetreatTroop(MyTroopsInfoVo troopVo)
    {
        EnterTimerMutex();
        try
        {
            // City -1 means the troop sits in the corps reserve. Reserve troops under the player's
            // nickname are checked one by one, and the first one that shares a hero name with
            // troopVo is pulled back.
            if (troopVo.city == -1)
            {
                ReserveTroopsResponseVo reserveTrp = nationalWarApi.getCorpsReserveTroops();
                if (reserveTrp.trps != null)
                {
                    List<string> lsUserUIDList = new List<string>();
                    foreach (object o in reserveTrp.trps)
                    {
                        DisplaySimpleTroopsVo vo = o as DisplaySimpleTroopsVo;
                        if (vo.nm == Player.LoginInfo.nickName)
                        {
                            lsUserUIDList.Add(vo.uid);
                        }
                    }
                    foreach (String uid in lsUserUIDList)
                    {
                        ReserveTroopsDetailResponseVo m_ReserveTroopDetailInfo =
                        nationalWarApi.reserveTroopsDetail(-1, uid);
                        // A troop counts as this one when any of its heroes has the same name as
                        // any hero in troopVo.
                        bool bDetermined = false;
                        if (m_ReserveTroopDetailInfo.heros != null)
                        {
                            foreach (object o in m_ReserveTroopDetailInfo.heros)
                            {
                                SimpleDisplayHeroVo vo = o as SimpleDisplayHeroVo;
                                foreach (object o2 in troopVo.heros)
                                {
                                    SimpleDisplayHeroVo vo2 = o2 as SimpleDisplayHeroVo;
                                    if (vo2.nm == vo.nm)
                                    {
                                        bDetermined = true;
                                        break;
                                    }
                                }
                                if (bDetermined)
                                {
                                    break;
                                }
                            }
                        }
                        // Only the first matching troop is handled, whether or not the pullback
                        // succeeds.
                        if (bDetermined)
                        {
                            bool bOK = nationalWarApi.pullBackCorpsReserveTroops(uid);
                            if (!bOK)
                            {
                                break;
                            }
                            OutputDebugString("攻城略地成功召回一支队伍");
                            break;
                        }
                    }
                }
            }
            else if (troopVo.city > 0)
            {
                // For a real city the war is entered and, if camp troops exist, all of them are
                // retreated. The war is always left afterwards. City 0 does nothing.
                NationalWarInfoVo resWar = nationalWarApi.enterWar(troopVo.city);
                if (resWar.disp != null)
                {
                    if (resWar.disp.myTroops != null)
                    {
                        if (resWar.disp.hasCampTroops())
                        {
                            if (nationalWarApi.retreatAllTroops(troopVo.city))
                            {
                                OutputDebugString("成功召回一支队伍");
                            }
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }
                nationalWarApi.leaveWar(troopVo.city);
            }
        }
        catch (System.Exception)
        { }
        finally
        {
            LeaveTimerMutex();
        }
    }

    /// <summary>
    /// Level from which VIP time is required. Below it the helper runs as a free trial.
    /// </summary>
    public static int LevelRequired = 70;

    /// <summary>
    /// Names of the heroes that UpgradeHeroes and UpgradeHeroesToLevel work on. The first
    /// constructor call fills it.
    /// </summary>
    private static List<string> s_MainUpgradeHeroList = null;
}
}
