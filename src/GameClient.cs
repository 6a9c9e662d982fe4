/*
 * Acts as the central game session: it keeps one connection to the game and another to the
 * assistant server, routes every pushed game message to callbacks keyed by action name, and folds
 * those messages into the shared PlayerState while raising events for the UI. OnInit loads the
 * game data archive, builds the UI and connects the assistant server. StartLoginThread then logs
 * in on a background thread and pulls the initial data, after which OnLoginInfoReceived and
 * ResumeAutomation start the guide or auto-levelling. Assistant-server packets drive membership
 * state and the window title, timers handle keep-alive, ping, expiry and reconnection, and a
 * second connection uploads or downloads the XML settings. Exit must run last because it stops the
 * timers, clears the handlers and closes both connections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;
using KingAssist.Game;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using KingAssist.Config;
using NetConnect;
using KingAssist.Properties;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace KingAssist
{
    /// <summary>
    /// Derives from ActionHost and overrides its hooks (OnInit, OnIdle, OnActionResult,
    /// OnActionError, ServerDisConnected, Exit). Network callbacks arrive on worker threads, so UI
    /// work is posted through m_MainForm.BeginInvoke, and shared lists are locked before they are
    /// touched.
    /// </summary>
    class GameClient : FrameWork.ActionHost
    {
        public delegate void IntHandler(int n);

        /// <summary>
        /// Raised with the id of the changed city after situation, open or war-result updates.
        /// UpdateOpenedCity and UpdateChapter raise it with -1, so subscribers must treat -1 as
        /// "refresh every city".
        /// </summary>
        public event IntHandler CityUpdated;

        /// <summary>
        /// Raised only after a situation record has been stored, from OnSCCitySituation and
        /// NotifyCitySituationUpdated; in OnSCCitySituation it always follows CityUpdated for the
        /// same city.
        /// </summary>
        public event IntHandler CitySituationUpdated;

        public delegate void VoidHandler();

        public event VoidHandler MyTroopsUpdated;

        public event IntHandler CityNationWarEnd;

        public event VoidHandler NewEscortStarted;

        /// <summary>
        /// Level threshold for trial and membership checks. At or above it, the time left reported
        /// by the assistant server is enforced and the title shows trial time; below it,
        /// ResumeAutomation enables the AI panel without a membership check. The field is static,
        /// so changing it affects every client instance.
        /// </summary>
        public static int FreeTrialLevel = 70;

        /// <summary>
        /// Fixed list of hero names, filled once by the first constructor call. UpgradeMainHeroes
        /// and UpgradeHeroesIfReady only act on heroes whose name is in this list.
        /// </summary>
        private static List<string> s_MainUpgradeHeroList = null;
        //网站连接对象
        private KingAssist.FrameWork.ResponseHandlers m_NetConnect;

        private KingAssist.MainForm m_MainForm;

        private bool m_bExited;

        // 协议注册表
        private Dictionary<string, List<FrameWork.ResponseHandlers.ResponseCallback>> m_HandlerDict;

        //玩家数据
        private PlayerState m_Player;

        //配置数据
        private KingAssist.Config.ConfigManager m_Config;

        public int reservedIndex;

        /// <summary>
        /// Set when the assistant-server connection drops while the client is still running.
        /// ServerDisConnected combines it with the disconnect counter to decide when to stop
        /// reconnecting.
        /// </summary>
        private bool m_bDisConnectWithMySrv;

        /// <summary>
        /// Connection to the assistant server. Its disconnect and receive events are hooked in the
        /// constructor, before OnInit calls Connect, and all membership, role and recharge traffic
        /// goes through it.
        /// </summary>
        public NetConnect.GameServerClient proxyClient;
        /// <summary>
        /// Armed by OnInit to fire every 60 seconds. Each tick sends a time-sync packet on
        /// proxyClient so the assistant connection stays active.
        /// </summary>
        private System.Threading.Timer m_KeepAliveTimer;
        /// <summary>
        /// One-shot timer, armed only when less than two days of membership remain. When it fires,
        /// it asks the user to recharge if the state is still Normal or IsCorpVIP.
        /// </summary>
        private System.Threading.Timer m_VipExpiryTimer;
        /// <summary>
        /// Created in LoginThreadProc only after a session is obtained; from then on it requests
        /// the server time every 120 seconds.
        /// </summary>
        private System.Threading.Timer m_PingTimer;

        /// <summary>
        /// Membership state from the assistant server. It is None until the first reply, Normal or
        /// IsCorpVIP while personal or corps time remains, and Vip when both counts are zero. It
        /// drives the title, the expiry prompt, ResumeAutomation and the role packet sent on exit.
        /// </summary>
        public PlayerRank connectState = PlayerRank.None;

        /// <summary>
        /// When false, bag and property changes are still applied but are not written to the tip
        /// log.
        /// </summary>
        public bool LogResChange = true;

        /// <summary>
        /// Holds the larger of the personal and corps remaining times, or the trial seconds from
        /// the level reply. It supplies the title text and the delay used to arm m_VipExpiryTimer.
        /// </summary>
        public TimeSpan vipRemaining = new TimeSpan(0, 0, 0, 0);
        public TimeSpan m_spPersonVIPLeft = new TimeSpan(0, 0, 0, 0);
        public TimeSpan m_spCorpVIPLeft = new TimeSpan(0, 0, 0, 0);

        public KingAssist.Game.LoginMessage loginMessage;
        public KingAssist.Game.ServerTimeMessage serverTimeMessage;
        public KingAssist.Game.PropertiesMessage propertiesMessage;
        public KingAssist.Game.HeroHttpMessage heroMessage;
        public KingAssist.Game.ManorMessage manorMessage;
        public KingAssist.Game.WorldMessage worldMessage;
        public KingAssist.Game.CityMessage cityMessage;
        public KingAssist.Game.CampaignMessage campaignMessage;
        public KingAssist.Game.TaskMessage m_MessageTask;
        public KingAssist.Game.TeamDuplicateMessage visitMessage;
        public KingAssist.Game.PatrolMessage m_MessagePatrol;
        public KingAssist.Game.EmailMessage m_MessageEmail;
        public KingAssist.Game.BagMessage m_MessageBag;
        public KingAssist.Game.ArenaMessage warMessage;
        public KingAssist.Game.NationalWarMessage corpsMessage;
        public KingAssist.Game.CorpsHttpMessage corpsJoinMessage;
        public KingAssist.Game.ActivityMessage activityMessage;
        public KingAssist.Game.VipService m_MessageVip;
        public KingAssist.Game.ShopMessage guideMessage;
        public KingAssist.Game.MilitiaMessage m_MessageMilitia;
        public KingAssist.Game.LongMarchMessage longMarchMessage;
        public KingAssist.Game.BanditsMessage banditsMessage;
        public KingAssist.Game.RogueMessage m_MessageRogue;
        public KingAssist.Game.ReserveMessage reserveMessage;
        public KingAssist.Game.TurnCardRewardMessage autoMessage;
        public KingAssist.Game.SignInRewardMessage m_MessageSignIn;
        public KingAssist.Game.TravelMessage travelMessage;
        public KingAssist.Game.BossWarMessage m_MessageBossWar;
        public KingAssist.Game.MonthSignInMessage m_MessageMonthSignIn;
        public KingAssist.Game.CampaignFighter configUpdater;
        public KingAssist.Game.EscortMessage m_MessageEscort;

        // 自动完成新手引导
        private TaskTraceRefresher m_TaskTraceRefresher;
        /// <summary>
        /// Created only when the login reply carries a guide step other than -1, and disposed and
        /// cleared by OnGuideCompleted. While it is non-null it takes precedence in
        /// ResumeAutomation and decides IsAutoUpgrading.
        /// </summary>
        private GuideAction m_GuideAction;
        // 自动升级
        public UpgradeAction m_ActionUpgrade;

        // 读取游戏配置文件
        public KingAssist.Config.PlayerNameGenerator configTool;

        // 到达城市事件
        private ManualResetEvent m_ArrivedEvent;
        /// <summary>
        /// Destination city that GotoCity is waiting for; 0 means no wait is pending. When a park
        /// message names this city, OnSCTransportPark sets m_ArrivedEvent and resets this field to
        /// 0.
        /// </summary>
        private int m_NeeadArrivedCityId;

        // 云设置
        private NetConnect.GameServerClient m_SettingClient;
        /// <summary>
        /// Allows only one settings upload or download at a time. It is set when a settings
        /// connection opens and cleared by OnSettingDataReceived once a final reply arrives.
        /// </summary>
        private bool m_bUpdatingSetting = false;
        public ICloudSettingDlg CloudSettingUI = null;

        public bool PauseCorpWar = false;
        public bool PausePersonalWar = false;

        // 重连
        private System.Threading.Timer m_ReConnectTimer;
        private bool m_bAutoReConnect;
        /// <summary>
        /// Counts reconnect attempts in the current cycle. ReConnectTimerCallback retries while the
        /// count is below 3 and resets it to 0 on success.
        /// </summary>
        private int m_ReConnectNum;
        /// <summary>
        /// Counts every game-server disconnect since construction and is not reset anywhere in this
        /// class. Once it exceeds 10 while the assistant link is also down, automatic reconnection
        /// stops.
        /// </summary>
        private int m_nTotalDisConnectNum;
        private int m_nDebugKeyTimes;

        /// /////////////////////////////////////////////////////////////////
        // Construction
        public GameClient(KingAssist.MainForm mainForm)
        {
            // The name list is static and shared across instances, so only the first client to be
            // constructed fills it.
            if (s_MainUpgradeHeroList == null)
            {
                s_MainUpgradeHeroList = new List<string>();
                s_MainUpgradeHeroList.Add("徐晃");
                s_MainUpgradeHeroList.Add("许褚");
                s_MainUpgradeHeroList.Add("曹仁");
                s_MainUpgradeHeroList.Add("贾诩");
                s_MainUpgradeHeroList.Add("吕绮玲");
            }
            m_MainForm = mainForm;
            m_NetConnect = new FrameWork.ResponseHandlers(this);
            m_bDisConnectWithMySrv = false;

            // The tag passed here tells this assistant connection apart from the "UpdateSetting"
            // connection created further down.
            proxyClient = new NetConnect.GameServerClient("user");
            proxyClient.Client.DisConnectedServer += new NetConnect.TcpCli.CloseConnectEventHandler(OnCloseConnectWithMyServer);
            proxyClient.Client.RecvData += new NetConnect.TcpCli.ReceiveDataHandler(OnProxyDataReceived);
            // All timers start with due time and period set to Infinite. None fires until OnInit,
            // OnProxyDataReceived, ResumeAutomation or ServerDisConnected arms it with Change.
            m_KeepAliveTimer = new System.Threading.Timer(KeepAliveTimerCallback, m_KeepAliveTimer, Timeout.Infinite, Timeout.Infinite);
            m_VipExpiryTimer = new System.Threading.Timer(VipExpiryTimerCallback, m_VipExpiryTimer, Timeout.Infinite, Timeout.Infinite);

            // 协议注册
            this.m_HandlerDict = new Dictionary<string, List<FrameWork.ResponseHandlers.ResponseCallback>>();

            // 玩家数据
            this.m_Player = PlayerState.Create();

            // 配置数据
            this.m_Config = new KingAssist.Config.ConfigManager();
            // Gives the config manager a back-reference to this client before any other component
            // uses it.
            this.m_Config.User = this;

            //扫荡管理器
            this.configUpdater = new KingAssist.Game.CampaignFighter(this);

            m_SettingClient = new NetConnect.GameServerClient("UpdateSetting");
            // 重连定时器
            m_ReConnectTimer = new System.Threading.Timer(ReConnectTimerCallback, m_ReConnectTimer, Timeout.Infinite, Timeout.Infinite);

            // 重连
            m_bAutoReConnect = true;
            m_nTotalDisConnectNum = 0;
            m_ReConnectNum = 0;
            // 到达城市事件
            this.m_NeeadArrivedCityId = 0;
            // Starts unsignalled. GotoCity resets it before each wait, so an earlier arrival
            // cannot end a new wait early.
            this.m_ArrivedEvent = new ManualResetEvent(false);
            // 自动完成引导
            this.m_TaskTraceRefresher = new TaskTraceRefresher(this);
            // 协议注册
            #region 协议注册

            RegisterHandler("EmailNotice", this.OnEmailNotice);
            RegisterHandler("NWActiveMessage", this.OnNWActiveMessage);
            RegisterHandler("SCAcceptNotify", this.OnSCAcceptNotify);
            RegisterHandler("SCAcceptTask", this.OnSCAcceptTask);
            RegisterHandler("SCAppear", this.OnSCAppear);
            RegisterHandler("SCAssultResult", this.OnSCAssultResult);
            RegisterHandler("SCBagUpdate", this.OnSCBagUpdate);
            RegisterHandler("SCCampN", this.OnSCCampN);
            RegisterHandler("SCChangeEnemies", this.OnSCChangeEnemies);
            RegisterHandler("SCCitySituation", this.OnSCCitySituation);
            RegisterHandler("SCCommonNotify", this.OnSCCommonNotify);
            RegisterHandler("SCCorpsMessageNum", this.OnSCCorpsMessageNum);
            RegisterHandler("SCCorpsPropertiesUpdate", this.OnSCCorpsPropertiesUpdate);
            RegisterHandler("SCDissolutionTeam", this.OnSCDissolutionTeam);
            RegisterHandler("SCDuplicateBattleReplay", this.OnSCDuplicateBattleReplay);
            RegisterHandler("SCDuplicateHeroChange", this.OnSCDuplicateHeroChange);
            RegisterHandler("SCDuplicatePlayerChange", this.OnSCDuplicatePlayerChange);
            RegisterHandler("SCEnergyInfo", this.OnSCEnergyInfo);
            RegisterHandler("SCEnterCampaign", this.OnSCEnterCampaign);
            RegisterHandler("SCEnterCity", this.OnSCEnterCity);
            RegisterHandler("SCErrorMessage", this.OnSCErrorMessage);
            RegisterHandler("SCFight", this.OnSCFight);
            RegisterHandler("SCFightResult", this.OnSCFightResult);
            RegisterHandler("SCHeroChange", this.OnSCHeroChange);
            RegisterHandler("SCHeroOpen", this.OnSCHeroOpen);
            RegisterHandler("SCHeroUpdate", this.OnSCHeroUpdate);
            RegisterHandler("SCIdentityChange", this.OnSCIdentityChange);
            RegisterHandler("SCKickOutCorps", this.OnSCKickOutCorps);
            RegisterHandler("SCLoginWithAnotherClient", this.OnSCLoginWithAnotherClient);
            RegisterHandler("SCManorHero", this.OnSCManorHero);
            RegisterHandler("SCMarketNotify", this.OnSCMarketNotify);
            RegisterHandler("SCMarqueeMessage", this.OnSCMarqueeMessage);
            RegisterHandler("SCMarqueeMessageOffLine", this.OnSCMarqueeMessageOffLine);
            RegisterHandler("SCMenghuoArrive", this.OnSCMenghuoArrive);
            RegisterHandler("SCMenghuoGo", this.OnSCMenghuoGo);
            RegisterHandler("SCMilitiaTrainExpMessage", this.OnSCMilitiaTrainExpMessage);
            RegisterHandler("SCMyTroops", this.OnSCMyTroops);
            RegisterHandler("SCNationalWarReport", this.OnSCNationalWarReport);
            RegisterHandler("SCNationalWarResult", this.OnSCNationalWarResult);
            RegisterHandler("SCNewHRank", this.OnSCNewHRank);
            RegisterHandler("SCNpcDeclare", this.OnSCNpcDeclare);
            RegisterHandler("SCNpcWarFinish", this.OnSCNpcWarFinish);
            RegisterHandler("SCNWHRank", this.OnSCNWHRank);
            RegisterHandler("SCNWPRank", this.OnSCNWPRank);
            RegisterHandler("SCOpenCity", this.OnSCOpenCity);
            RegisterHandler("SCPlayerJsonMessage", this.OnSCPlayerJsonMessage);
            RegisterHandler("SCPlayerMessage", this.OnSCPlayerMessage);
            RegisterHandler("SCPrepare", this.OnSCPrepare);
            RegisterHandler("SCPrompt", this.OnSCPrompt);
            RegisterHandler("SCProp", this.OnSCProp);
            RegisterHandler("SCPveWin", this.OnSCPveWin);
            RegisterHandler("SCTransportInfo", this.OnSCTransportInfo);
            RegisterHandler("SCTransportPark", this.OnSCTransportPark);
            RegisterHandler("SCTransportUnit", this.OnSCTransportUnit);
            RegisterHandler("SCUpdateCityTaskTrace", this.OnSCUpdateCityTaskTrace);
            RegisterHandler("SCUpdateStation", this.OnSCUpdateStation);
            RegisterHandler("SCUpdateTaskTrace", this.OnSCUpdateTaskTrace);
            RegisterHandler("SCUpdNum", this.OnSCUpdNum);
            RegisterHandler("SCUseItemReceive", this.OnSCUseItemReceive);
            RegisterHandler("SCVipExpChange", this.OnSCVipExpChange);
            RegisterHandler("SCWarDailyKillNotice", this.OnSCWarDailyKillNotice);
            RegisterHandler("SCWarReport", this.OnSCWarReport);
            RegisterHandler("SCWarRound", this.OnSCWarRound);
            RegisterHandler("SCWayState", this.OnSCWayState);
            RegisterHandler("SCWorldMoveEvent", this.OnSCWorldMoveEvent);
            RegisterHandler("WarDailyKillNotice", this.OnWarDailyKillNotice);

            RegisterHandler("Country.viewCountry", this.OnViewCountry);
            RegisterHandler("SCEscortLoot", this.OnSCEscortLoot);
            RegisterHandler("SCEscortStart", this.OnSCEscortStart);

            #endregion

            // rsp 处理对象：
            loginMessage = new KingAssist.Game.LoginMessage(this);
            serverTimeMessage = new KingAssist.Game.ServerTimeMessage(this);
            propertiesMessage = new KingAssist.Game.PropertiesMessage(this);
            heroMessage = new KingAssist.Game.HeroHttpMessage(this);
            manorMessage = new KingAssist.Game.ManorMessage(this);
            worldMessage = new KingAssist.Game.WorldMessage(this);
            cityMessage = new KingAssist.Game.CityMessage(this);
            campaignMessage = new KingAssist.Game.CampaignMessage(this);
            m_MessageTask = new KingAssist.Game.TaskMessage(this);
            visitMessage = new KingAssist.Game.TeamDuplicateMessage(this);
            m_MessagePatrol = new KingAssist.Game.PatrolMessage(this);
            m_MessageEmail = new KingAssist.Game.EmailMessage(this);
            m_MessageBag = new KingAssist.Game.BagMessage(this);
            warMessage = new KingAssist.Game.ArenaMessage(this);
            corpsMessage = new KingAssist.Game.NationalWarMessage(this);
            corpsJoinMessage = new KingAssist.Game.CorpsHttpMessage(this);
            activityMessage = new KingAssist.Game.ActivityMessage(this);
            m_MessageVip = new KingAssist.Game.VipService(this);
            guideMessage = new KingAssist.Game.ShopMessage(this);
            m_MessageMilitia = new KingAssist.Game.MilitiaMessage(this);
            longMarchMessage = new KingAssist.Game.LongMarchMessage(this);
            banditsMessage = new KingAssist.Game.BanditsMessage(this);
            m_MessageRogue = new KingAssist.Game.RogueMessage(this);
            reserveMessage = new KingAssist.Game.ReserveMessage(this);
            autoMessage = new KingAssist.Game.TurnCardRewardMessage(this);
            m_MessageSignIn = new KingAssist.Game.SignInRewardMessage(this);
            travelMessage = new KingAssist.Game.TravelMessage(this);
            m_MessageBossWar = new KingAssist.Game.BossWarMessage(this);
            m_MessageMonthSignIn = new KingAssist.Game.MonthSignInMessage(this);
            m_MessageEscort = new KingAssist.Game.EscortMessage(this);
        }


        #region 协议处理函数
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
        /// Applies a bag delta to the player's bag list while holding Monitor on that list, so code
        /// that enumerates the bag under the same lock never sees a half-applied update. Deletions
        /// are processed first, then updates, and one tip summarising every count change is logged
        /// at the end.
        /// </summary>
        public void UpdateBagItem(SCBagUpdateVo bagUpdateVo)
        {
            //道具更新会影响已打开的弹出框。所以在这里处理道具更新，但是加锁，避免遍历背包过程中更新背包
            Monitor.Enter(Player.BagItems);
            try
            {
                // Each deleted index removes at most one bag entry. Because the scan runs
                // backwards, that is the last entry with a matching idx; indices not in the bag
                // are ignored.
                if (bagUpdateVo.deleted != null && bagUpdateVo.deleted.Length > 0)
                {
                    foreach (int iItemIdx in bagUpdateVo.deleted)
                    {
                        for (int k = Player.BagItems.Count - 1; k >= 0; --k)
                        {
                            if (iItemIdx == Player.BagItems[k].idx)
                            {
                                Player.BagItems.RemoveAt(k);
                                break;
                            }
                        }
                    }
                }
                if (bagUpdateVo.updated != null)
                {
                    List<string> resChange = new List<string>();
                    foreach (DisplayItemVo item in bagUpdateVo.updated)
                    {
                        bool bHasItem = false;
                        string itemName = string.Empty;
                        int itemCount = 0;
                        // An existing entry keeps its object and only gets the new count, and the
                        // difference is recorded. For example, owning 5 and receiving Number 8
                        // records "+ 3", while an unchanged count records nothing.
                        foreach (BagItemVo havedItem in Player.BagItems)
                        {
                            if (havedItem.idx == item.idx)
                            {
                                if (havedItem.n != item.Number)
                                {
                                    itemName = havedItem.realName;
                                    itemCount = item.Number - havedItem.n;
                                    havedItem.n = item.Number;
                                }
                                bHasItem = true;
                                break;
                            }
                        }
                        // An item not yet in the bag is added as a new entry. When its nm id is
                        // known, its display name comes from the item config; otherwise realName
                        // keeps whatever the BagItemVo constructor set.
                        if (!bHasItem)
                        {
                            //auto gain item
                            BagItemVo newItem = new BagItemVo(item);
                            KingAssist.Config.ItemConfig itemConfig = Config.getItemByItemID(newItem.nm);
                            if (itemConfig != null)
                            {
                                newItem.realName = itemConfig.showName;
                            }
                            Player.BagItems.Add(newItem);

                            itemName = newItem.realName;
                            itemCount = newItem.n;
                        }

                        // Gains and losses are formatted separately, so a loss of 2 reads "name -
                        // 2" rather than "name + -2"; zero changes are left out of the summary.
                        if (itemCount > 0)
                        {
                            resChange.Add(string.Format("{0} + {1}", itemName, itemCount));
                        }
                        else if (itemCount < 0)
                        {
                            resChange.Add(string.Format("{0} - {1}", itemName, -itemCount));
                        }
                    }

                    if (resChange.Count > 0 && LogResChange)
                    {
                        m_Logger.LogTips(string.Join(", ", resChange.ToArray()));
                    }
                }
            }
            finally
            {
                // Exit runs in finally, so a failure while parsing or looking up config cannot
                // leave the bag list locked for other threads.
                Monitor.Exit(Player.BagItems);
            }
        }

        /// <summary>
        /// Parses the push payload, then applies it through UpdateBagItem, the same public path
        /// other callers use to apply bag deltas.
        /// </summary>
        private void OnSCBagUpdate(string result)
        {
            SCBagUpdateVo scBagUpdateVo = new SCBagUpdateVo();
            scBagUpdateVo.Parse(result);

            UpdateBagItem(scBagUpdateVo);
        }

        private void OnSCCampN(string result)
        {
        }

        private void OnSCChangeEnemies(string result)
        {
        }

        /// <summary>
        /// Stores the pushed situation on the matching city. The first report becomes the city's
        /// record; later reports are copied into that same object, so code already holding it sees
        /// the change. Situations for unknown city ids are dropped and no event fires.
        /// </summary>
        private void OnSCCitySituation(string result)
        {
            SCCitySituationVo scCitySituationVo = new SCCitySituationVo();
            scCitySituationVo.Parse(result);

            //修改记录
            CityInfo info = Player.Map.GetCityInfoByID(scCitySituationVo.st.id);
            if (info != null)
            {
                if (info.citySituationVo == null)
                {
                    info.citySituationVo = scCitySituationVo.st;
                }
                else
                {
                    GameUtils.CopyMatchingMembers(scCitySituationVo.st, info.citySituationVo);
                }
                // City status is recomputed before the events fire, so subscribers read the
                // updated state.
                Player.UpdateCityStatus();

                if (this.CityUpdated != null)
                {
                    this.CityUpdated(info.id);
                }
                if (CitySituationUpdated != null)
                {
                    CitySituationUpdated(info.id);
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

        /// <summary>
        /// Hero changes and player changes in a team duplicate both go to UpdateTeamPlayerInfo on
        /// the same duplicate state object.
        /// </summary>
        private void OnSCDuplicateHeroChange(string result)
        {
            SCDuplicateHeroChangeVo scvo = new SCDuplicateHeroChangeVo();
            scvo.Parse(result);
            Player.m_DuplicateTeamInfo.UpdateTeamPlayerInfo(scvo);
        }

        private void OnSCDuplicatePlayerChange(string result)
        {
            SCDuplicatePlayerChangeVo scvo = new SCDuplicatePlayerChangeVo();
            scvo.Parse(result);
            Player.m_DuplicateTeamInfo.UpdateTeamPlayerInfo(scvo);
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

        private void OnSCHeroUpdate(string result)
        {
            // The parsed hero is handed to the player's hero collection, which merges it into the
            // stored hero data.
            SCHeroUpdateVo scvo = new SCHeroUpdateVo();
            scvo.Parse(result);

            Player.DataManager.UpdateHeroes(scvo.hero);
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
        /// A positive heroIndex adds that manor hero record, or merges into the existing one. A
        /// zero or negative index means removal, which is matched by the field value instead of the
        /// index.
        /// </summary>
        private void OnSCManorHero(string result)
        {
            SCManorHeroVo scvo = new SCManorHeroVo();
            scvo.Parse(result);
            if (scvo.heroIndex > 0)
            {
                if (!Player.Buildings.HeroesByIndex.ContainsKey(scvo.heroIndex))
                {
                    Player.Buildings.HeroesByIndex.Add(scvo.heroIndex, scvo);
                }
                else
                {
                    GameUtils.CopyMatchingMembers(scvo, Player.Buildings.HeroesByIndex[scvo.heroIndex]);
                }
            }
            else
            {
                // remove op
                int iFindNubmerKey = -1;
                // Removes the first entry whose field equals the message's field. If none matches,
                // iFindNubmerKey stays -1 and nothing changes; an entry stored under a
                // non-positive key is never removed here.
                foreach (int iNumberKey in Player.Buildings.HeroesByIndex.Keys)
                {
                    if (Player.Buildings.HeroesByIndex[iNumberKey].field == scvo.field)
                    {
                        iFindNubmerKey = iNumberKey;
                        break;
                    }
                }
                if (iFindNubmerKey > 0)
                {
                    Player.Buildings.HeroesByIndex.Remove(iFindNubmerKey);
                }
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

        private void OnSCMyTroops(string result)
        {
            // Troop data is applied to the nation-war state before MyTroopsUpdated fires, so
            // listeners read the new troops.
            SCMyTroopsVo scvo = new SCMyTroopsVo();
            scvo.Parse(result);
            Player.m_NationWarInfo.UpdateTroops(scvo);
            if (MyTroopsUpdated != null)
            {
                MyTroopsUpdated();
            }
        }

        private void OnSCNationalWarReport(string result)
        {
        }

        /// <summary>
        /// A war result marks the city's situation as "IDLE" and raises CityUpdated. Cities that
        /// are not found, or have no stored situation, are left alone and no event fires.
        /// </summary>
        private void OnSCNationalWarResult(string result)
        {
            SCNationalWarResultVo scvo = new SCNationalWarResultVo();
            scvo.Parse(result);

            //修改记录
            CityInfo city = Player.Map.GetCityByName(scvo.city);
            if (city != null && city.citySituationVo != null)
            {
                city.citySituationVo.st = "IDLE";
                if (CityUpdated != null)
                {
                    CityUpdated(city.id);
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
        /// Marks the city open at the pushed level, then notifies listeners with that city id.
        /// </summary>
        private void OnSCOpenCity(string result)
        {
            SCOpenCityVo scvo = new SCOpenCityVo();
            scvo.Parse(result);

            //修改记录
            Player.Map.OpenCity(scvo.cityId, scvo.level);
            if (this.CityUpdated != null)
            {
                this.CityUpdated(scvo.cityId);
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
        /// A property push updates the player's properties and refreshes the user-info panel. It
        /// also logs the change text that Load reports, unless LogResChange is off or the text is
        /// empty.
        /// </summary>
        private void OnSCProp(string result)
        {
            PlayerPropertiesResponseVo playerPropertiesResponseVo = new PlayerPropertiesResponseVo();
            playerPropertiesResponseVo.Parse(result);
            string resChange;
            Player.Resource.Load(playerPropertiesResponseVo, out resChange);
            m_MainForm.m_AssistPage.UpdateUserInfo();
            if (!string.IsNullOrEmpty(resChange) && LogResChange)
            {
                m_Logger.LogTips(resChange);
            }
        }

        private void OnSCPveWin(string result)
        {
        }

        private void OnSCTransportInfo(string result)
        {
        }

        /// <summary>
        /// Records the city the player has parked in. If GotoCity is waiting for this city, it
        /// clears the target and signals m_ArrivedEvent, which ends the wait before its timeout;
        /// the map is then told the new city.
        /// </summary>
        private void OnSCTransportPark(string result)
        {
            SCTransportParkVo scvo = new SCTransportParkVo();
            scvo.Parse(result);
            Player.m_CurCityID = scvo.cityId;
            if (Player.m_CurCityID == this.m_NeeadArrivedCityId)
            {
                this.m_NeeadArrivedCityId = 0;
                this.m_ArrivedEvent.Set();
            }
            this.m_MainForm.WorldMap.SetCurrentCity(scvo.cityId);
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
        /// Task trace pushes go through UpdateTask, so finished tasks start the task trace
        /// refresher in the same way as any other task update.
        /// </summary>
        private void OnSCUpdateTaskTrace(string result)
        {
            KingAssist.Game.TaskListVo scvo = new KingAssist.Game.TaskListVo();
            scvo.Parse(result);
            UpdateTask(scvo.tasks);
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
        /// A successful loot lowers the cart's remaining loot count, and the cart is removed once
        /// the count reaches 0 or less; for example, a count of 1 becomes 0 and the cart
        /// disappears. Failed loots and unknown cart ids change nothing.
        /// </summary>
        private void OnSCEscortLoot(string result)
        {
            SCEscortLootVo scvo = new SCEscortLootVo();
            scvo.Parse(result);
            if (scvo.success)
            {
                KingAssist.VO.WorldHorseCarData data = this.m_Player.m_EscortInfo.GetHorseCarDataById(scvo.id);
                if (data != null)
                {
                    data.canLootCount--;
                    if (data.canLootCount <= 0)
                    {
                        this.m_Player.m_EscortInfo.RemoveHorseDataById(scvo.id);
                    }
                }
            }
        }

        /// <summary>
        /// Builds cart data from the start message, adds it to the escort list, then raises
        /// NewEscortStarted so listeners find the new cart already stored.
        /// </summary>
        private void OnSCEscortStart(string result)
        {
            SCEscortStartVo scvo = new SCEscortStartVo();
            scvo.Parse(result);
            KingAssist.VO.WorldHorseCarData data = new KingAssist.VO.WorldHorseCarData();
            data.resetData(scvo, this);
            this.m_Player.m_EscortInfo.AddHorseData(data);
            if (NewEscortStarted != null)
            {
                NewEscortStarted();
            }
        }

        /// <summary>
        /// Replaces the country list wholesale. An absent viewList leaves it empty, and any entry
        /// that is not a ViewCountryVo is added as null because of the as cast.
        /// </summary>
        private void OnViewCountry(string result)
        {
            ViewCountryResponseVo viewCountryVo = new ViewCountryResponseVo();
            viewCountryVo.Parse(result);
            this.m_Player.CountryList.Clear();
            if (viewCountryVo.viewList != null)
            {
                foreach (object country in viewCountryVo.viewList)
                {
                    this.m_Player.CountryList.Add(country as ViewCountryVo);
                }
            }
        }
        #endregion

        /// //////////////////////////////////////////////////////////////
        // Properties
        public KingAssist.FrameWork.ResponseHandlers NETConnect
        {
            get
            {
                return m_NetConnect;
            }
        }

        public bool IsExited
        {
            get
            {
                return this.m_bExited;
            }
        }

        public PlayerState Player
        {
            get
            {
                return m_Player;
            }
        }

        public KingAssist.Config.ConfigManager Config
        {
            get
            {
                return m_Config;
            }
        }

        public KingAssist.MainForm TopForm
        {
            get
            {
                return m_MainForm;
            }
        }

        public bool IsMainFormReady
        {
            get
            {
                return m_MainForm.IsMainFormReady;
            }
        }

        /// <summary>
        /// Reopens the flash proxy before the form reloads its flash view. CloseFlash tears down in
        /// the opposite order, view first and then proxy.
        /// </summary>
        public void OpenFlash()
        {
            m_NetConnect.ReopenFlash();
            m_MainForm.ReloadFlash();
        }

        public void CloseFlash()
        {
            m_MainForm.CloseFlash();
            m_NetConnect.CloseProxy();
        }

        /// ////////////////////////////////////////////////////////////////////////////
        // Methods
        // 初始化玩家数据及游戏基本数据
        public override void OnInit()
        {
            // ok stays false unless one of the load paths succeeds. Without it the method shows a
            // message and returns, and none of the UI, city data or assistant connection is set
            // up.
            bool ok = false;
            try
            {
                // 获取配置数据地址
                string szNotice = m_Config.ReadConfigUrl(NETConnect.GetConfigUrlData());
                m_Config.GameVersion = NETConnect.Version;
                if (string.IsNullOrEmpty(szNotice))
                {
                    string szLocal = m_Config.FindLatestBackup();
                    if (!string.IsNullOrEmpty(szLocal))
                    {
                        m_Config.InitDict();
                        ok = m_Config.LoadFromFile(szLocal);
                    }
                }
                else
                {
                    m_Config.InitDict();
                    byte[] retData = null;
                    // The archive name is the part after the first '='; for example, "a=data_123"
                    // gives zipName "data_123". Without a second part zipName is empty, which also
                    // prevents the SaveBackup call further down.
                    string[] zips = szNotice.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    string zipName = zips.Length > 1 ? zips[1] : string.Empty;

                    // The number after the first '_' becomes the binary reader version; for
                    // "data_123", IndexOf returns 4 and "123" parses to 123. With no '_', IndexOf
                    // is -1 and the whole name is parsed, so a non-numeric name leaves the version
                    // unchanged.
                    int nDotIndex = zipName.IndexOf("_");
                    int nSetVersion = 0;
                    if (int.TryParse(zipName.Substring(nDotIndex + 1), out nSetVersion))
                    {
                        KingAssist.Config.BinaryConfigReader.s_Version = nSetVersion;
                    }

                    // A non-empty path means a backup with this archive name already exists
                    // locally, so the download is skipped.
                    string szLocalZip = m_Config.GetBackupPath(zipName);
                    if (!string.IsNullOrEmpty(szLocalZip))
                    {
                        ok = m_Config.LoadFromFile(szLocalZip);
                    }
                    else
                    {
                        //下载文件
                        retData = NETConnect.GetRemoteHttpFileBytes(szNotice, string.Empty);
                        ok = m_Config.LoadFromBytes(retData);
                    }
                    //下载文件不成功
                    if (!ok)
                    {
                        //使用备用地址
                        StringBuilder sb_patchUrl = new StringBuilder(128);
                        // ResourceLoader writes the alternate address into the 128-character
                        // builder, whose capacity is passed as the size limit.
                        NativeDecryptApi.ReadWideText(sb_patchUrl, sb_patchUrl.Capacity);

                        // The dictionaries are reset again before the alternate attempt, so
                        // nothing from the failed load carries over; the alternate address then
                        // goes through the same local-first, download-second sequence.
                        m_Config.InitDict();
                        zips = sb_patchUrl.ToString().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                        zipName = zips.Length > 1 ? zips[1] : string.Empty;
                        szLocalZip = m_Config.GetBackupPath(zipName);
                        if (!string.IsNullOrEmpty(szLocalZip))
                        {
                            ok = m_Config.LoadFromFile(szLocalZip);
                        }
                        else
                        {
                            //下载文件
                            retData = NETConnect.GetRemoteHttpFileBytes(sb_patchUrl.ToString(), string.Empty);
                            ok = m_Config.LoadFromBytes(retData);
                        }
                    }
                    // Only a successful load under a known name is backed up as zipName. retData
                    // is passed as it stands, so after a purely local load it is null, and after
                    // the alternate path it holds the last download.
                    if (ok && !string.IsNullOrEmpty(zipName))
                    {
                        //保存data压缩包
                        m_Config.SaveBackup(retData, zipName);
                    }
                }
            }
            catch (Exception error)
            {
                // Any exception during loading is logged and leaves ok false, so the restart
                // message below is shown.
                LogInfo("ImportArchive Error：" + error.Message);
            }
            if (!ok)
            {
                System.Windows.Forms.MessageBox.Show("加载游戏数据异常，请重启程序");
                return;
            }

            // The order matters here: city data is built from the loaded config, the flash UI and
            // AI panel are created before the city dictionary is handed to the map, and the
            // assistant connection and keep-alive start last.
            Player.Map.Init(this.m_Config);
            this.configTool = new KingAssist.Config.PlayerNameGenerator(m_Config);

            m_MainForm.InitTabControl(); // 生成FLASH UI，并加载FLASH文件、界面显示

            this.m_MainForm.m_AssistPage.Init(this); // 创建"AI"UI

            this.m_MainForm.WorldMap.SetCityDict(Player.Map.m_CityDict);
            this.m_MainForm.KeyDown += new System.Windows.Forms.KeyEventHandler(m_LoginForm_KeyDown);

            proxyClient.Connect();
            //启动保持连接的timer
            m_KeepAliveTimer.Change(60000, 60000);
            StartLoginThread();
        }

        #region 重连……
        /// <summary>
        /// One-shot retry step. Each call counts an attempt and calls ReLogin; on failure it
        /// re-arms itself after the user's ReconnectSeconds until three attempts have been made, so
        /// attempts 1 and 2 re-arm and a third failure only logs. Success stops the timer and
        /// resets the count. Exceptions are swallowed without re-arming, which also ends the cycle.
        /// </summary>
        public void ReConnectTimerCallback(object state)
        {
            m_ReConnectNum++;
            LogInfo(string.Format("第{0}次重新连接开始", m_ReConnectNum));
            try
            {
                if (!NETConnect.ReLogin())
                {
                    if (m_ReConnectNum < 3)
                    {
                        m_ReConnectTimer.Change(AccountManager.Inst().ReconnectSeconds * 1000, Timeout.Infinite);
                    }
                    else
                    {
                        LogInfo("重新连接失败");
                    }
                }
                else
                {
                    m_ReConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    //reset reconnect count
                    m_ReConnectNum = 0;
                    LogInfo("重新连接成功");
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
        public void KeepAliveTimerCallback(Object state)
        {
            proxyClient.SendTimeSync();
        }

        /// <summary>
        /// Fires once when membership time runs out. If the state still says Normal or IsCorpVIP,
        /// the recharge prompt is posted to the UI thread.
        /// </summary>
        public void VipExpiryTimerCallback(Object state)
        {
            if (this.connectState == KingAssist.PlayerRank.Normal
                || this.connectState == KingAssist.PlayerRank.IsCorpVIP)
            {
                this.m_MainForm.BeginInvoke(new KingAssist.GameClient.VoidHandler(this.ShowVipRechargeAsk));
            }
        }

        #region Detect game proxy error and reconnect game proxy
        private void OnCloseConnectWithMyServer()
        {
            // Disconnects that happen after Exit has set m_bExited are ignored, so closing the
            // client is not counted as losing the assistant link.
            if (!m_bExited)
            {
                m_bDisConnectWithMySrv = true;
                LogInfo("--------和辅助服务器断开连接---------------");
            }
        }
        #endregion

        /// <summary>
        /// Dispatches assistant-server packets by type code. The body is decrypted only when one is
        /// present; otherwise the empty string is used. Every path returns true, and any UI work is
        /// posted with BeginInvoke because this method runs on the connection's thread.
        /// </summary>
        private bool OnProxyDataReceived(NetConnect.NetSession s)
        {
            string data = string.Empty;
            if (s.packetLength > 0)
            {
                data = SessionHost.Decrypt(s.packetBuffer, s.bodyOffset, s.packetLength);
            }
            if (s._type == 0)
            {
                m_MainForm.ShowError(data);
            }
            else if (s._type == 95)
            {
                //timeleft)(type)
                //type: 1，试用; 2，充值
                if (Player.Resource.LEVEL >= FreeTrialLevel)
                {
                    string[] items = data.Split(';');
                    int leftSeconds = 0;
                    int.TryParse(items[1], out leftSeconds);
                    if (leftSeconds <= 0)
                    {
                        m_MainForm.BeginInvoke(new KingAssist.GameClient.VoidHandler(this.ShowVipRechargeAsk));
                    }
                    else
                    {
                        if (!m_MainForm.m_AssistPage.Enabled)
                        {
                            m_MainForm.m_AssistPage.BeginLoadGameData();
                        }
                        // The remaining seconds become vipRemaining; for example, 90000 becomes 1
                        // day 1 hour. The title is then refreshed and, because less than two days
                        // remain, the expiry timer is armed for 90,000,000 ms.
                        vipRemaining = new TimeSpan(0, 0, leftSeconds);
                        m_MainForm.BeginInvoke(new KingAssist.GameClient.VoidHandler(this.UpdateTitle));
                        // The two-day guard keeps the millisecond value within int range, since
                        // two days is 172,800,000 ms.
                        if (vipRemaining.TotalDays < 2)
                        {
                            m_VipExpiryTimer.Change((int)vipRemaining.TotalSeconds * 1000, Timeout.Infinite);
                        }
                    }
                }
            }
            else if (s._type == 8)
            {
                //+OOO;vip time;role type;role time
                //+FFF;vip time;role type;role time
                //vip time: OOO(day)(seconds)
                //role type:1, person;2, corp
                string[] items = data.Split(')');
                // The body is ')'-separated: a unit flag and a count for personal time, optionally
                // followed by the same pair for corps time. A flag of "1" means the count is days;
                // any other flag means seconds. For example, "1)30)2)3600" gives 30 days of
                // personal time and one hour of corps time.
                if (items.Length >= 2)
                {
                    int leftNumber = 0;
                    int.TryParse(items[1], out leftNumber);
                    if (items[0] == "1")
                    {
                        this.m_spPersonVIPLeft = new TimeSpan(leftNumber, 0, 0, 0);
                    }
                    else
                    {
                        this.m_spPersonVIPLeft = new TimeSpan(0, 0, leftNumber);
                    }

                    if (items.Length >= 4)
                    {
                        int.TryParse(items[3], out leftNumber);
                        if (items[2] == "1")
                        {
                            this.m_spCorpVIPLeft = new TimeSpan(leftNumber, 0, 0, 0);
                        }
                        else
                        {
                            this.m_spCorpVIPLeft = new TimeSpan(0, 0, leftNumber);
                        }
                    }

                    // The larger remainder wins. With the example above, vipRemaining is 30 days,
                    // and because personal time is not less than corps time the state becomes
                    // Normal; ties also give Normal.
                    vipRemaining = this.m_spCorpVIPLeft > this.m_spPersonVIPLeft ? m_spCorpVIPLeft : m_spPersonVIPLeft;
                    if (vipRemaining.TotalSeconds <= 0)
                    {
                        // With no time left on either count, the state becomes Vip and a level
                        // report is sent, keyed "domain|account". The domain is the server address
                        // after its first '.', so "a.b.c" gives "b.c". Below the trial level this
                        // only happens when an account is known, and in that case the panel is
                        // also enabled and the title refreshed.
                        this.connectState = PlayerRank.Vip;
                        //显示试用界面
                        if (Player.Resource.LEVEL >= FreeTrialLevel)
                        {
                            string sSrv = m_NetConnect.Server;
                            sSrv = sSrv.Substring(sSrv.IndexOf('.') + 1);
                            //是个人用户，再次请求试用
                            string key = string.Format("{0}|{1}", sSrv, Player.LoginInfo.account);
                            proxyClient.SendLevelReport(key, Player.Resource.LEVEL);
                        }
                        else if (!string.IsNullOrEmpty(Player.LoginInfo.account))
                        {
                            string sSrv = m_NetConnect.Server;
                            sSrv = sSrv.Substring(sSrv.IndexOf('.') + 1);

                            string key = string.Format("{0}|{1}", sSrv, Player.LoginInfo.account);
                            proxyClient.SendLevelReport(key, Player.Resource.LEVEL);
                            if (!m_MainForm.m_AssistPage.Enabled)
                            {
                                m_MainForm.m_AssistPage.BeginLoadGameData();
                            }
                            m_MainForm.BeginInvoke(new GameClient.VoidHandler(UpdateTitle));
                        }
                    }
                    else
                    {
                        //个人VIP 或者 军团VIP都显示为VIP
                        if (m_spCorpVIPLeft > m_spPersonVIPLeft)
                        {
                            this.connectState = PlayerRank.IsCorpVIP;
                        }
                        else
                        {
                            this.connectState = PlayerRank.Normal;
                            // Only the personal case also sends a role query with the server key
                            // and login name; its reply arrives as another packet handled in this
                            // method.
                            proxyClient.SendRoleQuery(GetServerKey(), GetLoginName());
                        }
                        if (vipRemaining.TotalDays < 2)
                        {
                            m_VipExpiryTimer.Change((int)vipRemaining.TotalSeconds * 1000, Timeout.Infinite);
                        }
                        if (!m_MainForm.m_AssistPage.Enabled)
                        {
                            m_MainForm.m_AssistPage.BeginLoadGameData();
                        }
                        m_MainForm.BeginInvoke(new KingAssist.GameClient.VoidHandler(this.UpdateTitle));
                    }
                }
            }
            else if (s._type == 9)
            {
                string[] items = data.Split(')');
                // A role reply whose second ')' field is "NoNick" makes the client register a role
                // under the player's nickname.
                if (items.Length >= 2
                    && !string.IsNullOrEmpty(items[1])
                    && items[1] == "NoNick")
                {
                    proxyClient.SendRoleCreate(GetServerKey(), GetLoginName(), Player.LoginInfo.nickName);
                }
            }
            else if (s._type == 7)
            {
                // A personal card reply containing "OOO" carries the added days in its second ')'
                // field and the total days in its third, so "...)30)45" reports 30 added and 45
                // left. The state becomes Normal, the expiry timer is cancelled and the remaining
                // time is set in whole days; any other reply is shown as it is.
                if (data.Contains("OOO"))
                {
                    string[] items = data.Split(')');
                    string message = string.Format("成功充值{0}天，剩余{1}天", items[1], items[2]);
                    m_MainForm.BeginInvoke(new AppHelper.StringHandler(this.ShowMessage), message);
                    this.connectState = KingAssist.PlayerRank.Normal;

                    this.vipRemaining = this.m_spPersonVIPLeft = new TimeSpan(int.Parse(items[2]), 0, 0, 0);
                    m_VipExpiryTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    if (!m_MainForm.m_AssistPage.Enabled)
                    {
                        m_MainForm.m_AssistPage.BeginLoadGameData();
                    }
                    m_MainForm.BeginInvoke(new GameClient.VoidHandler(UpdateTitle));
                }
                else
                {
                    m_MainForm.BeginInvoke(new AppHelper.StringHandler(this.ShowMessage), data);
                }
            }
            else if (s._type == 13)
            {
                // Works like the personal card reply, but for corps membership: the state becomes
                // IsCorpVIP and only the corps remainder is replaced.
                if (data.Contains("OOO"))
                {
                    string[] items = data.Split(')');
                    string message = string.Format("成功为势力充值{0}天，剩余{1}天", items[1], items[2]);
                    m_MainForm.BeginInvoke(new AppHelper.StringHandler(this.ShowMessage), message);
                    this.connectState = KingAssist.PlayerRank.IsCorpVIP;

                    this.vipRemaining = this.m_spCorpVIPLeft = new TimeSpan(int.Parse(items[2]), 0, 0, 0);
                    m_VipExpiryTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    if (!m_MainForm.m_AssistPage.Enabled)
                    {
                        m_MainForm.m_AssistPage.BeginLoadGameData();
                    }
                    m_MainForm.BeginInvoke(new GameClient.VoidHandler(UpdateTitle));
                }
                else
                {
                    m_MainForm.BeginInvoke(new AppHelper.StringHandler(this.ShowMessage), data);
                }
            }


            return true;
        }

        private void m_LoginForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {

            }
        }

        // 游戏主线程调度
        public override void OnIdle()
        {
            // Each idle tick is handed to the main form, which does the main-thread scheduling.
            m_MainForm.RefreshUI();
        }

        public override bool PreExit()
        {
            return base.PreExit();
        }

        // 只有DOM完成时才可以展示验证对话框，别的事件中展示对话框会使ActiveX接下来的请求失效（Load方法）
        public override string ShowValidateCode(string Website)
        {
            ValidateForm dialog = new ValidateForm(this, Website);
            if (dialog.ShowDialog(this.m_MainForm) == System.Windows.Forms.DialogResult.OK)
            {
                return dialog.Answer;
            }
            else
            {
                return string.Empty;
            }
        }

        // 退出
        // 设置全局退出标志，释放工作线程
        public override void Exit()
        {
            // A Normal member first sends a role-select packet, then sleeps 500 ms so the packet
            // can go out before the connection is closed further down.
            if (this.connectState == KingAssist.PlayerRank.Normal)
            {
                proxyClient.SendRoleSelect(GetServerKey(), GetLoginName());
                System.Threading.Thread.Sleep(500);
            }

            // m_bExited is set before any connection closes, so OnCloseConnectWithMyServer ignores
            // the resulting disconnect and InvokeIfAlive stops posting to the UI.
            this.m_bExited = true;
            m_MainForm.m_AssistPage.Exit();
            // Every callback list is cleared and the dictionary emptied, so late responses find no
            // handler to run.
            foreach (List<FrameWork.ResponseHandlers.ResponseCallback> l in this.m_HandlerDict.Values)
            {
                l.Clear();
            }
            this.m_HandlerDict.Clear();
            this.m_NetConnect.Exit();
            //stop reconnect timer
            m_ReConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
            // Each timer is stopped before it is disposed, and the assistant connection is closed
            // last, just before the base class finishes exiting.
            m_ReConnectTimer.Dispose();

            m_KeepAliveTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_KeepAliveTimer.Dispose();
            m_VipExpiryTimer.Change(Timeout.Infinite, Timeout.Infinite);
            m_VipExpiryTimer.Dispose();
            proxyClient.Close();
            base.Exit();
        }

        // 在主UI线程中执行invoker的异步调用操作：由工作线程调用
        public void InvokeIfAlive(System.Windows.Forms.Control invoker, Delegate method, params Object[] args)
        {
            // After Exit, posts are dropped, so worker threads do not invoke on a form that is
            // being torn down.
            if (this.IsExited)
            {
                return;
            }
            invoker.BeginInvoke(method, args);
        }

        // 注册协议处理句柄
        public void RegisterHandler(string key, KingAssist.FrameWork.ResponseHandlers.ResponseCallback handle)
        {
            lock (this.m_HandlerDict)
            {
                // Duplicate registrations are allowed and each one is called, so a method
                // registered twice under the same key runs twice per message.
                if (!this.m_HandlerDict.ContainsKey(key))
                {
                    List<FrameWork.ResponseHandlers.ResponseCallback> handles = new List<FrameWork.ResponseHandlers.ResponseCallback>();
                    handles.Add(handle);
                    this.m_HandlerDict.Add(key, handles);
                }
                else
                {
                    this.m_HandlerDict[key].Add(handle);
                }
            }
        }

        public void UnregisterHandler(string key)
        {
            lock (this.m_HandlerDict)
            {
                // Removes only the most recently registered callback for the key, not a chosen
                // delegate, and drops the key once its list is empty; unknown keys are ignored.
                if (this.m_HandlerDict.ContainsKey(key))
                {
                    this.m_HandlerDict[key].RemoveAt(this.m_HandlerDict[key].Count - 1);
                    if (this.m_HandlerDict[key].Count == 0)
                    {
                        this.m_HandlerDict.Remove(key);
                    }
                }
            }
        }

        // 调用注册协议处理句柄
        public override void OnActionResult(string Action, string strResult)
        {
            lock (this.m_HandlerDict)
            {
                // Callbacks run in registration order while the lock is held, so a slow callback
                // delays every other dispatch and registration. Actions with no registered entry
                // are ignored.
                if (this.m_HandlerDict.ContainsKey(Action))
                {
                    // A response whose JSON text contains a "style":"ERROR" field is logged once
                    // and passed to no callback of that action.
                    if (strResult.Contains("\"style\":\"ERROR\""))
                    {
                        this.m_Logger.LogImportant("游戏服务返回错误");
                        return;
                    }

                    List<KingAssist.FrameWork.ResponseHandlers.ResponseCallback> handles = this.m_HandlerDict[Action];
                    for (int i = 0; i < handles.Count; i++)
                    {
                        KingAssist.FrameWork.ResponseHandlers.ResponseCallback fun = handles[i];
                        fun(strResult);
                    }
                }
            }
        }

        public override void OnActionError(string Action, string strResult)
        {
            lock (this.m_HandlerDict)
            {
                // Errors reach the same callbacks without the error-style filter, so each handler
                // receives the error text exactly as it would receive a result.
                if (this.m_HandlerDict.ContainsKey(Action))
                {
                    List<KingAssist.FrameWork.ResponseHandlers.ResponseCallback> handles = this.m_HandlerDict[Action];
                    for (int i = 0; i < handles.Count; i++)
                    {
                        KingAssist.FrameWork.ResponseHandlers.ResponseCallback fun = handles[i];
                        fun(strResult);
                    }
                }
            }
        }

        public override void ReConectWar()
        {
            // The TCP reconnect is posted to the UI thread instead of running on the caller's
            // thread.
            m_MainForm.BeginInvoke(new GameClient.VoidHandler(NETConnect.ReConnectTCPServer));
        }

        #region Dedect Game Proxy exception and reconnect
        public override void ServerDisConnected()
        {
            // Each game disconnect schedules one ReConnectTimerCallback after ReconnectSeconds. If
            // more than 10 disconnects have occurred and the assistant link has also dropped, the
            // proxy is closed instead and no retry is scheduled.
            if (m_bAutoReConnect)
            {
                ++m_nTotalDisConnectNum;
                if (m_nTotalDisConnectNum > 10
                    && m_bDisConnectWithMySrv)
                {
                    //for controling player from modifying account then login server
                    LogInfo("用户被顶下游戏次数超过10次，不再重连游戏服务器。请关闭辅助重新登录。");
                    NETConnect.CloseProxy();
                    return;
                }
                int nSecond = AccountManager.Inst().ReconnectSeconds;
                m_ReConnectNum = 0;
                LogInfo(string.Format("根据用户设置{0}秒后重新连接开始", nSecond));
                m_ReConnectTimer.Change(nSecond * 1000, Timeout.Infinite);
            }
        }
        private void UpdateTitle()
        {
            // The title is "nickname-server title" plus a membership suffix. Days are rounded half
            // up, so 3.6 days shows 4, and anything at or under one day shows the
            // less-than-one-day text. The Vip state below the trial level shows only the trial
            // tag. It must run on the UI thread because it sets Form.Text.
            string szTitle = string.Format("{0}-{1}", Player.LoginInfo.nickName, NETConnect.ServerTitle);
            if (this.connectState == KingAssist.PlayerRank.Normal
                || this.connectState == KingAssist.PlayerRank.IsCorpVIP)
            {
                string month = string.Empty;
                if (vipRemaining.TotalDays > 1)
                {
                    month = string.Format("{0}天", (int)(vipRemaining.TotalDays + 0.5));
                }
                else
                {
                    month = "少于1天";
                }
                if (this.connectState == KingAssist.PlayerRank.IsCorpVIP)
                {
                    szTitle = szTitle + "--军团VIP剩余" + month;
                }
                else
                {
                    szTitle = szTitle + "--VIP剩余" + month;
                }
            }
            else if (this.connectState == KingAssist.PlayerRank.Vip)
            {
                if (Player.Resource.LEVEL >= FreeTrialLevel)
                {
                    string month = string.Empty;
                    if (vipRemaining.TotalDays > 1)
                    {
                        month = string.Format("{0}天", (int)(vipRemaining.TotalDays + 0.5));
                    }
                    else
                    {
                        month = "少于1天";
                    }

                    szTitle = szTitle + "--试用剩余" + month;
                }
                else
                {
                    szTitle += "--试用";
                }
            }
            m_MainForm.Text = szTitle;
        }
        #endregion


        // 每2分钟获取一次服务器时间
        private void SystemPingTimerCallback(object state)
        {
            serverTimeMessage.ReqServeTime();
        }

        /// <summary>
        /// 后台线程执行的登录动作
        /// </summary>
        private void LoginThreadProc()
        {
            // get tcp host
            KingAssist.Game.ServerInfoResponseVo serverInfoVo = this.loginMessage.ServerInfo();

            NETConnect.ConnectTCP(serverInfoVo.tcpHost, serverInfoVo.tcpPorts);

            // send login request
            KingAssist.Game.LoginRequestVo loginVo = new KingAssist.Game.LoginRequestVo();
            loginVo.loginCode = this.NETConnect.LoginCode;
            loginVo.type = "WEB_BROWSER";
            this.loginMessage.Login(loginVo);

            // 预登陆成功后拉取数据
            if (!string.IsNullOrEmpty(this.NETConnect.Session))
            { //发送登录成功
                // The session is wrapped as JSON, for example {"session":"abc"}, and sent through
                // NETConnect before any data request.
                string clt = "{\"session\":\"" + this.NETConnect.Session + "\"}";
                NETConnect.SendSessionData(clt);

                this.propertiesMessage.GetProperties();
                this.heroMessage.GetPlayerHeroList();
                this.serverTimeMessage.ReqServeTime();
                // The ping timer is created here rather than in the constructor, so server time is
                // only polled once a session exists.
                this.m_PingTimer = new System.Threading.Timer(this.SystemPingTimerCallback, this.m_PingTimer, 120000, 120000);
                this.worldMessage.GetAllOpenedCities();
                this.cityMessage.GetPlayerCityInfo();
                this.corpsJoinMessage.GetJoinedCorps();
                this.campaignMessage.eliteGetAllInfos();
                this.corpsMessage.RequestMyTroops();
                this.worldMessage.WorldSituation();
                this.heroMessage.GetVisitHeroInfoList();
                this.manorMessage.getManorInfo();
                this.m_MessageBag.getBagInfo();
                this.m_MessageEmail.openInBox();
                this.worldMessage.GetExploredWorldArea();
                this.campaignMessage.getLeftTimes();
                this.m_MessageTask.getTaskTraceInfo();
                this.reserveMessage.northCitySituation();
                this.loginMessage.LoginFinish();
                this.ResumeAutomation();

                this.m_MessageSignIn.getInfo();
                this.m_MessageBossWar.openInfo();
            }
        }

        // 发送登录请求
        public void StartLoginThread()
        {
            // Thread defaults to a foreground thread, so a login still in progress keeps the
            // process alive until the sequence returns.
            System.Threading.Thread t = new System.Threading.Thread(LoginThreadProc);
            t.Start();
        }

        //登入成功，设置玩家信息、显示界面
        public void OnLoginInfoReceived(string loginInfo)
        {
            // 解析数据
            Player.LoginInfo.Parse(loginInfo);
            // 添加新手引导功能
            int guide = -1;
            // An unparsable guide value leaves guide at 0. Values below -1 store step "0", any
            // other value is stored as received, and every value except -1 creates the guide
            // action once. For example, "-5" stores "0" and creates a guide, while "-1" stores
            // "-1" and does not.
            int.TryParse(Player.LoginInfo.guide, out guide);
            if (guide < -1)
            {
                Player.m_guideStep = "0";
            }
            else
            {
                Player.m_guideStep = Player.LoginInfo.guide;
            }
            if (guide != -1 && this.m_GuideAction == null)
            {
                this.m_GuideAction = new GuideAction(this);
            }

            //获取服务器分区、平台名称
            if (ServerIndex < 0)
            {
                // The server area index is derived only while ServerIndex is still negative, so a
                // value set earlier is kept.
                ServerIndex = GameUtils.GetServerAreaIndex(m_NetConnect.Server);
            }

            string szPlatform = GameUtils.GetServerDomain(m_NetConnect.Server);
            // The platform name comes from the first platform whose domain matches the server
            // domain, ignoring case. No match, or a match on the "other platforms" entry, falls
            // back to the raw domain. PlatName and ServerIndex together make GetServerKey.
            foreach (ServerInfo item in MainForm.s_PlatformMap.Values)
            {
                if (!string.IsNullOrEmpty(item.ServerDomain)
                    && string.Compare(szPlatform, item.ServerDomain, true) == 0)
                {
                    PlatName = item.Name;
                    break;
                }
            }
            if (string.IsNullOrEmpty(PlatName)
                || PlatName.Contains("其他平台"))
            {
                PlatName = szPlatform;
            }
            // The session id is stored before the settings file and log are initialised from
            // account, server and login name.
            NETConnect.Session = Player.LoginInfo.sessionId;
            //构造配置文件
            InitSetting(m_Player.LoginInfo.account, m_NetConnect.Server, m_NetConnect.LoginName);

            // 记录日志
            this.m_Logger.InitLog(GetLoginName(), m_NetConnect.Server);

            m_MainForm.BeginInvoke(new GameClient.VoidHandler(UpdateTitle));
        }

        // 游戏启动流程：
        /*
         * 1 如果有未完成的新手引导，自动运行新手引导
         * 2 否则30级以下自动升级
        */
        public void ResumeAutomation()
        {
            // The first chain starts an existing guide action that is not yet working. When that
            // condition fails and the level is under 30, auto-levelling is requested instead, and
            // StartAutoUpgrade decides whether it actually starts.
            if (m_GuideAction != null && !m_GuideAction.IsWorking)
            {
                m_Logger.LogTips("开始自动运行新手引导, 请等待新手引导全部完成再操作");
                this.m_GuideAction.Start();
            }
            //小于30级  自动升级
            else if (Player.Resource.LEVEL < UpgradeAction.TARGET_LEVEL)
            {
                this.ConfirmAutoUpgrade();
            }
            // The second chain handles membership. Normal re-queries the role, arms the expiry
            // timer when under two days remain and enables the panel. None means the assistant has
            // not replied yet, so login settings are sent with a "platform_" prefix and the corps
            // name. Any other state enables the panel only below the trial level.
            if (this.connectState == KingAssist.PlayerRank.Normal)
            {
                proxyClient.SendRoleQuery(GetServerKey(), GetLoginName());
                if (vipRemaining.TotalDays < 2)
                {
                    m_VipExpiryTimer.Change((int)vipRemaining.TotalSeconds * 1000, Timeout.Infinite);
                }
                m_MainForm.m_AssistPage.BeginLoadGameData();
            }
            else if (connectState == KingAssist.PlayerRank.None)
            {
                string sCorpName = "";
                if (Player.Corps.JoinedCorps != null)
                {
                    sCorpName = Player.Corps.JoinedCorps.corpsName;
                }
                proxyClient.SendLoginSettings(string.Format("{0}_", PlatName), GetLoginName(), true, sCorpName);
            }
            else if (Player.Resource.LEVEL < FreeTrialLevel)
            {
                m_MainForm.m_AssistPage.BeginLoadGameData();
            }
        }

        //新手引导之后开始自动升级
        public void OnGuideCompleted()
        {
            // Disposes the guide action and marks the step as -1 in three places: locally, in
            // NETConnect, and on the server through the MAIN guide sequence. Auto-levelling is
            // then requested.
            if (m_GuideAction != null)
            {
                m_GuideAction.Dispose();
                m_GuideAction = null;
            }
            Player.m_guideStep = "-1";

            NETConnect.Guide = "-1";
            m_Logger.LogTips("新手引导全部完成");

            this.propertiesMessage.UpdateGuideSequence("MAIN", "-1");
            ConfirmAutoUpgrade();
        }

        // 开始自动升级，设置中禁用时不启动
        private void StartAutoUpgrade()
        {
            // The value "1" under AutoUpgrade/DisableUpgrade blocks auto-levelling. Otherwise only
            // a call that finds no existing action refreshes the task trace, then creates and
            // starts an UpgradeAction; later calls do nothing while that reference is kept.
            string settingUATag = GetSetting("AutoUpgrade", "DisableUpgrade");
            if (!string.IsNullOrEmpty(settingUATag) && settingUATag == "1")
            {
                return;
            }

            if (this.m_ActionUpgrade == null)
            {
                m_MessageTask.getTaskTraceInfo();
                m_Logger.LogTips("开始自动升级, 请等待自动升级完成再操作");
                this.m_ActionUpgrade = new UpgradeAction(this);
                this.m_ActionUpgrade.Start();
            }
            
        }

        /// <summary>
        /// 当前是否在自动升级中
        /// </summary>
        /// <returns></returns>
        public bool IsAutoUpgrading()
        {
            // While a guide action exists, its working flag is the answer, even if an upgrade
            // action is also running.
            if (m_GuideAction != null)
            {
                return m_GuideAction.IsWorking;
            }
            return (m_ActionUpgrade != null && m_ActionUpgrade.WorkStatus == ActionStatus.Doing);
        }

        private void ConfirmAutoUpgrade()
        {
            // Posted to the UI thread, so StartAutoUpgrade and the UpgradeAction it creates start
            // there, whichever thread completed the guide.
            m_MainForm.BeginInvoke(new GameClient.VoidHandler(StartAutoUpgrade));
        }

        public void OnAutoUpgradeFinished()
        {
            // With no upgrade action, nothing is logged or refreshed. Finished at level 29 or
            // above hides the upgrade UI and reloads flash. Finished below 29 only logs the
            // out-of-sync hint, and Idle logs a pause. In every case the panel's upgrade UI is
            // refreshed afterwards.
            if (this.m_ActionUpgrade == null)
            {
                return;
            }
            if (this.m_ActionUpgrade.WorkStatus == ActionStatus.Finished)
            {
                m_Logger.LogTips("自动升级完成");
                if (Player.Resource.LEVEL >= 29)
                {
                    m_MainForm.m_AssistPage.BeginInvoke(new KingAssist.GameClient.VoidHandler(UpdateAutoUpgradeUI)); // 修复30级之后继续自动升级的问题
                }
                else
                {
                    m_Logger.LogImportant("Flash页面和实际数据可能已经不同步，建议点击\"刷新Flash\"按钮刷新");
                }
            }
            else if (this.m_ActionUpgrade.WorkStatus == ActionStatus.Idle)
            {
                m_Logger.LogTips("自动升级已暂停");
            }
            m_MainForm.m_AssistPage.BeginInvoke(new KingAssist.GameClient.VoidHandler(m_MainForm.m_AssistPage.UpdateAutoUpgradeUI));
        }

        private void UpdateAutoUpgradeUI()
        {
            m_MainForm.m_AssistPage.HideAutoUpgradeUI();
            // In no-flash mode the flash view is left alone. Otherwise it is closed and reopened
            // so it reflects the state left behind by auto-levelling.
            if (!m_MainForm.NoFlashMode)
            {
                this.CloseFlash();
                this.OpenFlash();
            }
        }

        // 返回已开放城市后调用
        public void UpdateOpenedCity(System.Array openCities)
        {
            // Applies the opened-city list, then raises CityUpdated with -1 because any number of
            // cities may have changed.
            this.Player.Map.UpdateOpenedCities(openCities);
            if (this.CityUpdated != null)
            {
                this.CityUpdated(-1);
            }
        }

        // callback - > CityMessage.GetPlayerCityInfo
        public void UpdatePlayerCityInfo(int cityID, string cityState)
        {
            // The stored current city and state are what GotoCity uses as the start of its route
            // search.
            Player.m_CurCityID = cityID;
            Player.m_CityState = cityState;
            m_MainForm.WorldMap.SetCurrentCity(cityID);
        }

        // 更新当前战役章节
        public void UpdateChapter(int curChapter)
        {
            // The chapter is stored first, then CityUpdated fires with -1 so listeners redraw
            // everything.
            this.Player.CurChapter = curChapter;
            if (this.CityUpdated != null)
            {
                this.CityUpdated(-1);
            }
        }

        // 移动到目的城市 dstID，可选择等待到达
        public KingAssist.Game.GoResponseVo GotoCity(int dstID, bool bWaitForArrive)
        {
            // Searches a route from the current city and sends a move. It returns null when no
            // route exists, and otherwise returns the server response, whether or not the move
            // succeeded.
            KingAssist.Game.GoResponseVo responseVo = null;
            // searching route
            List<int> path = Player.Map.SearchPath(Player.m_CurCityID, dstID);
            if (path != null)
            {
                // go
                KingAssist.Game.GoRequestVo goRequestVo = new KingAssist.Game.GoRequestVo();

                System.Collections.ArrayList newList = new System.Collections.ArrayList(path);
                goRequestVo.path = newList.ToArray();
                responseVo = worldMessage.Go(goRequestVo);

                if (responseVo != null && responseVo.ok)
                {
                    CityInfo srcInfo = Player.Map.GetCityInfoByID(Player.m_CurCityID);
                    CityInfo destInfo = Player.Map.GetCityInfoByID(dstID);
                    // Travel time is the unit's arrival time minus the player's current time, both
                    // in milliseconds, divided by 1000; 45,000 ms is logged as 00:00:45.
                    TimeSpan spArrivedTimeSpan = new TimeSpan(0, 0, (int)((responseVo.unit.ArriveTime - Player.GetServerTime()) / 1000));
                    LogInfo(string.Format("从{0}移动到{1}, {2}后到达", srcInfo.name, destInfo.name, spArrivedTimeSpan));

                    // notify ui it's going...
                    SCTransportUnitMsg unitMsg = new SCTransportUnitMsg();
                    unitMsg.unit = responseVo.unit;
                    // The encoded transport unit message is sent to flash so the flash map shows
                    // the move.
                    NETConnect.SendDataToFlash(unitMsg.Encode());

                    if (bWaitForArrive)
                    {
                        // wait for arrived
                        this.m_NeeadArrivedCityId = dstID;
                        // Wait time is the arrival second minus the server second. For example,
                        // arrt 1,000,050,000 ms against server second 1,000,020 gives 30 s, so the
                        // wait is 30,000 ms; an arrival that is already due waits 3,000 ms. The
                        // target is cleared afterwards whether or not the park message arrived.
                        long nArrivedTime = long.Parse(responseVo.unit.arrt);
                        int nClientTimeout = (int)(nArrivedTime / 1000 - Player.GetServerSecondTime());
                        if (nClientTimeout > 0)
                        {
                            nClientTimeout = nClientTimeout * 1000;
                        }
                        else
                        {
                            nClientTimeout = 3000;
                        }
                        this.m_ArrivedEvent.Reset();
                        this.m_ArrivedEvent.WaitOne(nClientTimeout, false);
                        this.m_NeeadArrivedCityId = 0;
                    }
                    else
                    {
                        // set cur city as dst city
                        Player.m_CurCityID = dstID;
                    }
                }
            }
            return responseVo;
        }

        public void UpgradeMainHeroes(int ToLevel, string UseItemName)
        {
            // For each listed hero, uses the named item one at a time until the hero reaches
            // ToLevel. It returns as soon as the item runs out, leaving later heroes untouched,
            // and the loop ends only when Hero.lv changes as item results are applied.
            List<int> HeroIDX = new List<int>();
            foreach (KingAssist.Game.HeroInfo item in Player.DataManager.Heroes)
            {
                if (s_MainUpgradeHeroList.Contains(item.nm))
                {
                    HeroIDX.Add(item.idx);
                }
            }

            foreach (int HeroIndex in HeroIDX)
            {
                KingAssist.Game.HeroInfo Hero = Player.DataManager.FindById(HeroIndex); //根据武将Index获取武将信息
                while (Hero.lv < ToLevel)
                {
                    BagItemVo UseItem = Player.GetBagItemByName(UseItemName);
                    if (UseItem == null) //没有当前道具
                    {
                        return;
                    }
                    KingAssist.Game.ActionArgsVo UseItemRequestVO = GameUtils.createUseItemRequestVO(UseItem.idx, 1, Hero.idx.ToString()); //使用道具强化武将
                    m_MessageBag.UseItem(UseItemRequestVO);
                }
            }
        }
        public void UpgradeHeroesIfReady()
        {
            // Works through each listed hero in order. It fills free skill slots whose
            // requirements are met, upgrades color when every slot is at 1, raises a green hero's
            // feature to the hero's level, and upgrades star when the items and silver are enough.
            List<int> HeroIDX = new List<int>();
            foreach (KingAssist.Game.HeroInfo item in Player.DataManager.Heroes)
            {
                if (s_MainUpgradeHeroList.Contains(item.nm))
                {
                    HeroIDX.Add(item.idx);
                }
            }

            foreach (int HeroIndex in HeroIDX)
            {
                KingAssist.Game.HeroInfo Hero = Player.DataManager.FindById(HeroIndex); //根据武将Index获取武将信息
                KingAssist.Config.HeroGrowConfig item = m_Config.GetHeroGrowConfig(Hero.army, Hero.phs, Hero.clr);
                if (item != null)
                {
                    List<int> heroList = new List<int>();

                    #region 升级战法
                    // Slot n (0 to 3) qualifies when its value is 0, the hero level reaches
                    // item.level(n+1), and the bag holds at least the amount given in
                    // ordance(n+1). That value is written "itemId=amount", so "123=5" needs 5 of
                    // item 123. Qualifying slots are sent as positions 1 to 4.
                    int nSkillLv = (int)Hero.armm.GetValue(0);
                    if (nSkillLv == 0 && Hero.lv >= item.level1)
                    {
                        string[] items0 = item.ordance1.Split('=');
                        KingAssist.Config.ItemConfig boook = m_Config.getItemByItemID(items0[0]);
                        int amount = 999999;
                        int.TryParse(items0[1], out amount);
                        BagItemVo itmVo0 = Player.GetBagItemByName(boook.showName);
                        if (itmVo0 != null && itmVo0.n >= amount)
                        {
                            heroList.Add(1);
                        }
                    }
                    nSkillLv = (int)Hero.armm.GetValue(1);
                    if (nSkillLv == 0 && Hero.lv >= item.level2)
                    {
                        string[] items0 = item.ordance2.Split('=');
                        KingAssist.Config.ItemConfig boook = m_Config.getItemByItemID(items0[0]);
                        int amount = 999999;
                        int.TryParse(items0[1], out amount);
                        BagItemVo itmVo0 = Player.GetBagItemByName(boook.showName);
                        if (itmVo0 != null && itmVo0.n >= amount)
                        {
                            heroList.Add(2);
                        }
                    }
                    nSkillLv = (int)Hero.armm.GetValue(2);
                    if (nSkillLv == 0 && Hero.lv >= item.level3)
                    {
                        string[] items0 = item.ordance3.Split('=');
                        KingAssist.Config.ItemConfig boook = m_Config.getItemByItemID(items0[0]);
                        int amount = 999999;
                        int.TryParse(items0[1], out amount);
                        BagItemVo itmVo0 = Player.GetBagItemByName(boook.showName);
                        if (itmVo0 != null && itmVo0.n >= amount)
                        {
                            heroList.Add(3);
                        }
                    }
                    nSkillLv = (int)Hero.armm.GetValue(3);
                    if (nSkillLv == 0 && Hero.lv >= item.level4)
                    {
                        string[] items0 = item.ordance4.Split('=');
                        KingAssist.Config.ItemConfig boook = m_Config.getItemByItemID(items0[0]);
                        int amount = 999999;
                        int.TryParse(items0[1], out amount);
                        BagItemVo itmVo0 = Player.GetBagItemByName(boook.showName);
                        if (itmVo0 != null && itmVo0.n >= amount)
                        {
                            heroList.Add(4);
                        }
                    }

                    // One TroopPositionVo is reused: each request is sent before pos and index are
                    // overwritten for the next slot.
                    KingAssist.Game.TroopPositionVo vo = new KingAssist.Game.TroopPositionVo();
                    foreach (int pos in heroList)
                    {
                        vo.pos = pos;
                        vo.index = Hero.idx;
                        this.heroMessage.FillHeroArmament(vo);
                    }
                    #endregion
                }

                #region 升阶
                //武将战法可用
                bool bCanFillArmm = true;
                // Color upgrade is requested only when every armament entry equals 1; an empty
                // armament array also passes this check.
                foreach (int nArmLv in Hero.armm)
                {
                    if (nArmLv != 1)
                    {
                        bCanFillArmm = false;
                        break;
                    }
                }
                if (bCanFillArmm)
                {
                    KingAssist.Game.UpgradeHeroColorRequestVo colorRequestVo = new KingAssist.Game.UpgradeHeroColorRequestVo();
                    colorRequestVo.index = Hero.idx;
                    this.heroMessage.UpgradeHeroColor(colorRequestVo);
                }

                #endregion

                #region 绿色武将升级特性

                // For example, a hero at level 20 with feature level 15 sends five upgrade
                // requests for feature 1; a feature level at or above the hero level sends none.
                if (Hero.clr == "GRE")
                {
                    int nSkillLvMax = (int)Hero.amftLvs.GetValue(0);
                    int nLeftUpgradeTimes = Hero.lv - nSkillLvMax;

                    KingAssist.Game.UpdateArmyFeatureRequestVo armyFeatureRequestVo = new KingAssist.Game.UpdateArmyFeatureRequestVo();
                    armyFeatureRequestVo.featureIdx = 1; //1:特殊技 2:被动技
                    armyFeatureRequestVo.heroIdx = Hero.idx;
                    for (int nTime = 0; nTime < nLeftUpgradeTimes; ++nTime)
                    {
                        this.heroMessage.UpgradeArmyFeature(armyFeatureRequestVo);
                    }
                }

                #endregion


                #region 升星
                //判断是否可以升星
                KingAssist.Config.ItemConfig StarItem = m_Config.getHeroUpStarItem(Hero.nm); //升星道具
                // Star upgrade needs at least upCost of the hero's star item and at least
                // silverCost silver, both taken from the cost entry for the hero's current star.
                KingAssist.Config.HeroGetUpCostConfig starCost = m_Config.getHeroUpStarCost(Hero.star);
                BagItemVo itmVo1 = Player.GetBagItemByName(StarItem.showName);
                if (itmVo1 != null && itmVo1.n >= starCost.upCost && Player.Resource.SILVER >= starCost.silverCost)
                {
                    KingAssist.Game.UpgradeHeroStarRequestVo UpgradeHeroStarRequestVo = new KingAssist.Game.UpgradeHeroStarRequestVo(); //发送请求
                    UpgradeHeroStarRequestVo.index = Hero.idx;
                    this.heroMessage.UpgradeHeroStar(UpgradeHeroStarRequestVo); //升星请求
                }
                #endregion
            }
        }

        public void UpdateTask(Array tasks)
        {
            // Merges task updates into the player's task dictionary under its lock. Known ids get
            // a new goal and status; new ids are added as they are. A null array and entries that
            // are not DisplayTaskVo are ignored.
            if (tasks != null)
            {
                bool bHaveTaskFinish = false;
                lock (Player.TaskVoList)
                {
                    foreach (Object task in tasks)
                    {

                        DisplayTaskVo dtv = task as DisplayTaskVo;
                        if (dtv != null)
                        {
                            if (Player.TaskVoList.ContainsKey(dtv.id))
                            {
                                Player.TaskVoList[dtv.id].goal = dtv.goal;
                                Player.TaskVoList[dtv.id].status = dtv.status;
                            }
                            else
                            {
                                Player.TaskVoList.Add(dtv.id, dtv);
                            }
                            if (dtv.status == "FIN")
                            {
                                bHaveTaskFinish = true;
                            }
                        }
                    }
                }

                // 任务更新，重新检查引导
                if (bHaveTaskFinish)
                {
                    // If any update arrived with status "FIN", the refresher starts after the lock
                    // is released, which rechecks the guide.
                    this.m_TaskTraceRefresher.Start();
                }
            }
        }
        /// /////////////////////////////////////////////////////////////////
        #region Setting Operation


        public void SaveControlSettings(System.Xml.XmlDocument xmlDoc, string category, List<Control> ctrList)
        {
            // Writes each control's state under its Name in the category: the checked flag for
            // check and radio boxes, the selected index for combo boxes, trimmed text for text
            // boxes and labels, and the date's ToString for date pickers. A control that fails is
            // logged, and the rest are still saved.
            foreach (Control ctrl in ctrList)
            {
                try
                {
                    if (ctrl is CheckBox)
                    {
                        CheckBox cbx = ctrl as CheckBox;
                        SetSetting(xmlDoc, category, cbx.Name, cbx.Checked.ToString());
                    }
                    else if (ctrl is ComboBox)
                    {
                        ComboBox cmb = ctrl as ComboBox;
                        SetSetting(xmlDoc, category, cmb.Name, cmb.SelectedIndex.ToString());
                    }
                    else if (ctrl is TextBox)
                    {
                        TextBox txt = ctrl as TextBox;
                        SetSetting(xmlDoc, category, txt.Name, txt.Text.Trim());
                    }
                    else if (ctrl is DateTimePicker)
                    {
                        DateTimePicker dtp = ctrl as DateTimePicker;
                        SetSetting(xmlDoc, category, dtp.Name, dtp.Value.ToString());
                    }
                    else if (ctrl is RadioButton)
                    {
                        RadioButton rbn = ctrl as RadioButton;
                        SetSetting(xmlDoc, category, rbn.Name, rbn.Checked.ToString());
                    }
                    else if (ctrl is Label)
                    {
                        Label la = ctrl as Label;
                        SetSetting(xmlDoc, category, la.Name, la.Text.Trim());
                    }
                }
                catch (Exception err)
                {
                    LogInfo(ctrl.Name + " SaveControlSettings: " + err.Message);
                }
            }
        }
        public void LoadControlSettings(string category, List<Control> ctrList)
        {
            // A missing or empty value leaves the control unchanged, except labels, which take
            // whatever GetSetting returns. Combo indices outside the item range are ignored and
            // dates are read with TryParse. A bad boolean or index throws, is logged, and only
            // that control is skipped.
            foreach (Control ctrl in ctrList)
            {
                try
                {
                    if (ctrl is CheckBox)
                    {
                        CheckBox cbx = ctrl as CheckBox;

                        string value = GetSetting(category, cbx.Name);
                        //设置值不存在就不修改界面上的值
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        cbx.Checked = bool.Parse(value);
                    }
                    else if (ctrl is ComboBox)
                    {
                        ComboBox cmb = ctrl as ComboBox;
                        string value = GetSetting(category, cmb.Name);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        int index = int.Parse(value);
                        if (index >= 0 && index < cmb.Items.Count)
                        {
                            cmb.SelectedIndex = index;
                        }
                    }
                    else if (ctrl is TextBox)
                    {
                        TextBox txt = ctrl as TextBox;
                        string value = GetSetting(category, txt.Name);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        txt.Text = value;
                    }
                    else if (ctrl is DateTimePicker)
                    {
                        DateTimePicker dtp = ctrl as DateTimePicker;
                        string value = GetSetting(category, dtp.Name);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        DateTime dt = DateTime.MinValue;
                        if (DateTime.TryParse(value, out dt))
                        {
                            dtp.Value = dt;
                        }
                    }
                    else if (ctrl is RadioButton)
                    {
                        RadioButton rbn = ctrl as RadioButton;
                        string value = GetSetting(category, rbn.Name);
                        if (string.IsNullOrEmpty(value))
                        {
                            continue;
                        }
                        rbn.Checked = bool.Parse(value);
                    }
                    else if (ctrl is Label)
                    {
                        Label la = ctrl as Label;
                        string value = GetSetting(category, la.Name);
                        la.Text = value;
                    }
                }
                catch (Exception err)
                {
                    LogInfo(ctrl.Name + " LoadControlSettings: " + err.Message);
                }
            }
        }
        #endregion


        /// <summary>
        /// 按兵种选择最多5名武将组成队伍
        /// </summary>
        /// <param name="limitArmy">武将兵种</param>
        /// <returns></returns>
        public KingAssist.Game.HeroTeamVo PickHeroesByArmy(string limitArmy)
        {
            // Takes the first five heroes, in list order, whose config passes the army filter, and
            // arranges them with BuildTroopFromHeroes. It returns null if no hero matches.
            List<int> heroidxList = new List<int>();
            lock (Player.DataManager.Heroes)
            {
                foreach (KingAssist.Game.HeroInfo hero in Player.DataManager.Heroes)
                {
                    KingAssist.Config.HeroConfig HeroConfig = Config.getHero(hero.nm);
                    if (KingAssist.Game.HeroFilterFuc.IsRightHero(limitArmy, HeroConfig))
                    {
                        heroidxList.Add(hero.idx);
                        if (heroidxList.Count == 5)
                        {
                            break;
                        }
                    }
                }
            }
            if (heroidxList.Count > 0)
            {
                return BuildTroopFromHeroes(heroidxList);
            }
            return null;

        }
        /// <summary>
        /// 按战力选择武将组成队伍
        /// </summary>
        /// <param name="nPower">指定战力数量</param>
        /// <returns></returns>
        public KingAssist.Game.HeroTeamVo PickHeroesByPower(int nPower)
        {
            // Adds heroes in list order while the total stays under nPower, up to five. At the
            // first hero that would reach nPower, it scans later heroes, and at the first one that
            // would keep the total below nPower it takes the hero just before that one instead; if
            // none does, the reaching hero is taken. That pick closes the team. Powers 100, 200,
            // 300, 50 with nPower 250 take the 100 hero and then the 300 hero, total 400.
            List<int> heroidxList = new List<int>();
            int vpower = 0;
            lock (Player.DataManager.Heroes)
            {
                for (int vi = 0; vi < Player.DataManager.Heroes.Count; vi++)
                {
                    KingAssist.Game.HeroInfo hero1 = Player.DataManager.Heroes[vi];
                    if (vpower + hero1.power >= nPower)
                    {
                        for (int vj = vi + 1; vj < Player.DataManager.Heroes.Count; vj++)
                        {
                            KingAssist.Game.HeroInfo hero2 = Player.DataManager.Heroes[vj];
                            if (vpower + hero2.power < nPower)
                            {
                                hero1 = Player.DataManager.Heroes[vj - 1];
                                break;
                            }
                        }
                        vpower += hero1.power;
                        heroidxList.Add(hero1.idx);
                        break;
                    }
                    else
                    {
                        heroidxList.Add(hero1.idx);
                        vpower += hero1.power;

                        if (heroidxList.Count == 5)//最多5名武将
                        {
                            break;
                        }
                    }
                }
            }
            if (heroidxList.Count > 0)
            {
                return BuildTroopFromHeroes(heroidxList);
            }
            return null;
        }

        public KingAssist.Game.HeroTeamVo BuildTroopFromHeroes(List<int> heroIdxList)
        {
            // The first index in the list becomes chief whatever its range, so the list must not
            // be empty.
            KingAssist.Game.HeroTeamVo modelObj = new KingAssist.Game.HeroTeamVo();
            modelObj.chief = heroIdxList[0];
            List<KingAssist.Game.HeroSlotVo> heros = new List<KingAssist.Game.HeroSlotVo>();
            List<int> longDistanceHero = new List<int>();
            int nCurrentPostion = 0;
            // Close-range heroes take the default slots first, in input order, and the others
            // follow. For example, [5 ranged, 8 close, 9 close] gives slots 0, 1 and 2 to 8, 9 and
            // 5. The list must not be longer than DefaultHeroSlots.
            foreach (int nIndex in heroIdxList)
            {
                KingAssist.Game.HeroInfo heroItem = Player.DataManager.FindById(nIndex);
                KingAssist.Config.HeroConfig HeroConfig = Config.getHero(heroItem.nm);
                if (KingAssist.Game.HeroFilterFuc.IsRightHero("近程", HeroConfig))
                {
                    KingAssist.Game.HeroSlotVo hero = KingAssist.Game.HeroTeamVo.DefaultHeroSlots[nCurrentPostion].Clone();
                    hero.index = nIndex;
                    heros.Add(hero);

                    ++nCurrentPostion;
                }
                else
                {
                    longDistanceHero.Add(nIndex);
                }
            }

            foreach (int nIndex in longDistanceHero)
            {
                KingAssist.Game.HeroSlotVo hero = KingAssist.Game.HeroTeamVo.DefaultHeroSlots[nCurrentPostion].Clone();
                hero.index = nIndex;
                heros.Add(hero);

                ++nCurrentPostion;
            }
            modelObj.heros = heros.ToArray();
            return modelObj;
        }

        public void LoadBuzhenInfo(KingAssist.Game.FormationRegistry zhenManager, string nodeName)
        {
            // Reads formations from setting/nodeName. Each zhenItem has name and chief attributes,
            // and voItem children with index, x and y elements. A null registry means the player's
            // own.
            if (m_SettingXmlDoc == null)
            {
                return;
            }
            XmlNode root = m_SettingXmlDoc.SelectSingleNode("setting");
            if (root == null)
            {
                return;
            }
            if (zhenManager == null)
            {
                zhenManager = Player.Formations;
            }
            // The registry is emptied before the formation node is looked up, so a file without
            // that node leaves no formations.
            zhenManager.RemoveAllZhenxingInfo();
            XmlNode node = root.SelectSingleNode(nodeName);
            if (node == null)
            {
                return;
            }

            foreach (XmlNode item in node.ChildNodes)
            {
                KingAssist.Game.Formation buzhenVo = new KingAssist.Game.Formation();

                XmlAttributeCollection attrlist = item.Attributes;
                XmlNode nameAttr = attrlist.GetNamedItem("name");
                if (nameAttr == null)
                {
                    // Reading stops at the first item without a name, and slots whose hero no
                    // longer exists are dropped from the formation.
                    break;
                }
                buzhenVo.name = nameAttr.Value;
                nameAttr = attrlist.GetNamedItem("chief");
                int.TryParse(nameAttr.Value, out buzhenVo.chief);

                foreach (XmlNode voNode in item.ChildNodes)
                {
                    KingAssist.Game.HeroSlotVo vo = new KingAssist.Game.HeroSlotVo();

                    XmlNode valNode = voNode.SelectSingleNode("index");
                    vo.index = int.Parse(valNode.InnerText);

                    valNode = voNode.SelectSingleNode("x");
                    vo.x = int.Parse(valNode.InnerText);

                    valNode = voNode.SelectSingleNode("y");
                    vo.y = int.Parse(valNode.InnerText);

                    if (Player.DataManager.FindById(vo.index) != null)
                    {
                        buzhenVo.PosVoList.Add(vo);
                    }
                }
                zhenManager.SaveFormation(buzhenVo);
            }
        }
        public void SaveBuzhenInfo(XmlDocument xmlDoc, KingAssist.Game.FormationRegistry zhenManager, string nodeName)
        {
            // Writes the layout LoadBuzhenInfo reads, replacing any existing content under
            // nodeName. Formations with no slots are skipped, and the registry's dictionary is
            // locked while it is enumerated.
            if (xmlDoc == null)
            {
                return;
            }
            XmlNode root = xmlDoc.SelectSingleNode("setting");
            if (root == null)
            {
                return;
            }
            if (zhenManager == null)
            {
                zhenManager = Player.Formations;
            }
            XmlNode node = root.SelectSingleNode(nodeName);

            if (node == null)
            {
                node = xmlDoc.CreateElement(nodeName);
                root.AppendChild(node);
            }
            else
            {
                node.RemoveAll();
            }

            lock (zhenManager.ZhengxingListDict)
            {
                foreach (KingAssist.Game.Formation buzhenVo in zhenManager.ZhengxingListDict.Values)
                {
                    if (buzhenVo.PosVoList.Count == 0)
                    {
                        continue;
                    }
                    XmlElement buzhenNode = xmlDoc.CreateElement("zhenItem");
                    buzhenNode.SetAttribute("name", buzhenVo.name);
                    buzhenNode.SetAttribute("chief", buzhenVo.chief.ToString());

                    foreach (KingAssist.Game.HeroSlotVo posVo in buzhenVo.PosVoList)
                    {
                        XmlElement voNode = xmlDoc.CreateElement("voItem");

                        XmlNode valNode = xmlDoc.CreateElement("index");
                        valNode.InnerText = posVo.index.ToString();
                        voNode.AppendChild(valNode);

                        valNode = xmlDoc.CreateElement("x");
                        valNode.InnerText = posVo.x.ToString();
                        voNode.AppendChild(valNode);

                        valNode = xmlDoc.CreateElement("y");
                        valNode.InnerText = posVo.y.ToString();
                        voNode.AppendChild(valNode);

                        buzhenNode.AppendChild(voNode);
                    }
                    node.AppendChild(buzhenNode);
                }
            }
        }

        public void LoadDecreeSettings()
        {
            // Reads setting/Junfu. Each item's name keys a preset, each child's dcreId attribute
            // keys a decree, and the child's text lists "pos,heroIdx" pairs joined by '|', such as
            // "1,12|3,40". The preset dictionary is cleared first, and reading stops at the first
            // unnamed item.
            if (m_SettingXmlDoc == null)
            {
                return;
            }
            XmlNode root = m_SettingXmlDoc.SelectSingleNode("setting");
            if (root == null)
            {
                return;
            }
            Player.m_DecreeInfo.m_allDecreeSettingDict.Clear();
            XmlNode node = root.SelectSingleNode("Junfu");
            if (node == null)
            {
                return;
            }
            foreach (XmlNode item in node.ChildNodes)
            {
                DecreeSettingInfo settingData = new DecreeSettingInfo();

                //预设名称
                XmlAttributeCollection attrlist = item.Attributes;
                XmlNode nameAttr = attrlist.GetNamedItem("name");
                if (nameAttr == null)
                {
                    break;
                }
                settingData.SettingName = nameAttr.Value;
                //解析军令用兵信息
                foreach (XmlNode voNode in item.ChildNodes)
                {
                    DecreeHeroItemInfo decreeHero = new DecreeHeroItemInfo();
                    attrlist = voNode.Attributes;
                    nameAttr = attrlist.GetNamedItem("dcreId");
                    int.TryParse(nameAttr.Value, out decreeHero.decId);
                    //解析武将信息
                    string[] heros = voNode.InnerText.Split('|');
                    foreach (string hero in heros)
                    {
                        string[] posHero = hero.Split(',');
                        // Pairs that do not split into exactly two parts are skipped; parts that
                        // fail to parse become 0.
                        if (posHero.Length == 2)
                        {
                            KingAssist.Game.DecreeHeroVo decVo = new KingAssist.Game.DecreeHeroVo();
                            int.TryParse(posHero[0], out decVo.pos);
                            int.TryParse(posHero[1], out decVo.heroIdx);
                            decreeHero.herosDict.Add(decVo.pos, decVo);
                        }
                    }
                    settingData.DecreeInfoDict.Add(decreeHero.decId, decreeHero);
                }
                Player.m_DecreeInfo.m_allDecreeSettingDict.Add(settingData.SettingName, settingData);
            }
        }
        public void SaveDecreeSettings(XmlDocument xmlDoc)
        {
            // Mirrors the load format under setting/Junfu, replacing what was there. Presets with
            // no decrees are skipped, and each decree's heroes are joined as "pos,heroIdx" with
            // '|'.
            if (xmlDoc == null)
            {
                return;
            }
            XmlNode root = xmlDoc.SelectSingleNode("setting");
            if (root == null)
            {
                return;
            }
            XmlNode node = root.SelectSingleNode("Junfu");

            if (node == null)
            {
                node = xmlDoc.CreateElement("Junfu");
                root.AppendChild(node);
            }
            else
            {
                node.RemoveAll();
            }

            lock (Player.m_DecreeInfo.m_allDecreeSettingDict)
            {
                foreach (DecreeSettingInfo settingData in Player.m_DecreeInfo.m_allDecreeSettingDict.Values)
                {
                    if (settingData.DecreeInfoDict.Count == 0)
                    {
                        continue;
                    }
                    XmlElement decreeNode = xmlDoc.CreateElement("decreeItem");
                    decreeNode.SetAttribute("name", settingData.SettingName);
                    foreach (DecreeHeroItemInfo decreeInfo in settingData.DecreeInfoDict.Values)
                    {
                        XmlElement voNode = xmlDoc.CreateElement("heroItem");
                        voNode.SetAttribute("dcreId", decreeInfo.decId.ToString());

                        List<string> posheroList = new List<string>();
                        foreach (KingAssist.Game.DecreeHeroVo posHero in decreeInfo.herosDict.Values)
                        {
                            posheroList.Add(string.Format("{0},{1}", posHero.pos, posHero.heroIdx));
                        }

                        voNode.InnerText = string.Join("|", posheroList.ToArray());
                        decreeNode.AppendChild(voNode);
                    }
                    node.AppendChild(decreeNode);
                }
            }
        }


        /// <summary>
        /// Lets other classes raise CitySituationUpdated after they change a city's situation
        /// themselves.
        /// </summary>
        public void NotifyCitySituationUpdated(int cityId)
        {
            if (CitySituationUpdated != null)
            {
                CitySituationUpdated(cityId);
            }
        }


        #region update cloud setting
        public void ConnectUpdateSetting()
        {
            // Opens the settings connection and sends a login for this server key and login name;
            // the download reply is handled in OnSettingDataReceived. Nothing happens while
            // another exchange is running or if the connection fails.
            if (m_bUpdatingSetting)
            {
                return;
            }
            if (m_SettingClient.TryConnectDefault())
            {
                m_bUpdatingSetting = true;
                string szServer = GetServerKey();
                m_SettingClient.Client.RecvData += new NetConnect.TcpCli.ReceiveDataHandler(OnSettingDataReceived);
                m_SettingClient.SendPlainLogin(szServer, GetLoginName());
            }
        }

        public void ConnectUploadSetting()
        {
            // Starts an upload by sending the local version number. The server's version reply,
            // handled in OnSettingDataReceived, decides whether the file is actually sent.
            if (m_bUpdatingSetting)
            {
                return;
            }
            if (m_SettingClient.TryConnectDefault())
            {
                m_bUpdatingSetting = true;
                string szServer = GetServerKey();
                m_SettingClient.Client.RecvData += new NetConnect.TcpCli.ReceiveDataHandler(OnSettingDataReceived);
                m_SettingClient.SendPlainVersionCheck(szServer, GetLoginName(), GetVersionNum());
            }
        }

        public void SaveCurrentSetting()
        {
            // Saves the panel's current settings document only when IsSettingOutdated reports it
            // has changed; true is passed on to SaveSetting.
            XmlDocument xmlDoc = m_MainForm.m_AssistPage.BuildSettingsXml();
            if (xmlDoc != null && this.IsSettingOutdated(xmlDoc))
            {
                SaveSetting(xmlDoc, true);
            }
        }

        private bool OnSettingDataReceived(NetConnect.NetSession s)
        {
            // bSuccess marks a final reply, after which the handler is unsubscribed, the
            // connection closed and the busy flag cleared. A reply that triggers an upload leaves
            // all of this in place until the confirmation packet arrives.
            bool bSuccess = false;
            if (s._type == 0)
            {
                byte[] buff = new byte[s.packetLength];
                Array.Copy(s.packetBuffer, s.bodyOffset, buff, 0, s.packetLength);
                string str = System.Text.Encoding.UTF8.GetString(buff);
                m_MainForm.BeginInvoke(new AppHelper.StringHandler(this.ShowMessage), new object[] { str });
                bSuccess = true;
            }
            else if (s._type == 61)
            {
                try
                {
                    byte[] buff = new byte[s.packetLength];
                    Array.Copy(s.packetBuffer, s.bodyOffset, buff, 0, s.packetLength);
                    string str = System.Text.Encoding.UTF8.GetString(buff);
                    // If the cloud version differs from the local one, the whole settings file
                    // goes out in one raw packet: a header "62)length)" where length counts the
                    // account part plus the file, then "serverKey)loginName)", then the file
                    // bytes. A key "abc_3", login "u" and a 100-byte file give "62)108)abc_3)u)"
                    // followed by the file.
                    if (str != this.GetVersionNum())
                    {
                        System.IO.FileStream fs = new FileStream(m_SettingXmlFile, System.IO.FileMode.Open, FileAccess.Read);
                        System.IO.BinaryReader br = new System.IO.BinaryReader(fs, Encoding.UTF8);
                        byte[] cfgByte = br.ReadBytes((int)fs.Length);
                        br.Close();
                        fs.Close();

                        string szServer = this.GetServerKey();
                        string str2 = string.Format("{0}){1})", szServer, this.GetLoginName());
                        byte[] buff2 = Encoding.UTF8.GetBytes(str2);

                        string str3 = string.Format("62){0})", buff2.Length + cfgByte.Length);
                        byte[] buff3 = Encoding.UTF8.GetBytes(str3);

                        byte[] sendBuf = new byte[buff3.Length + buff2.Length + cfgByte.Length];
                        buff3.CopyTo(sendBuf, 0);
                        Array.Copy(buff2, 0, sendBuf, buff3.Length, buff2.Length);
                        Array.Copy(cfgByte, 0, sendBuf, buff2.Length + buff3.Length, cfgByte.Length);
                        m_SettingClient.SendRaw(sendBuf);
                    }
                    else
                    {
                        //与云服务器相同版本，不上传
                        UpdateCloudUpdateMessage("当前配置版本与云服务器相同，不再上传");
                        bSuccess = true;

                    }
                }
                catch (Exception error)
                {
                    // An upload error is logged and still treated as final, so the connection is
                    // released.
                    LogInfo("Upload setting: " + error.Message);
                    bSuccess = true;
                }
            }
            else if (s._type == 62)
            {
                bSuccess = true;

                byte[] buff = new byte[s.packetLength];
                Array.Copy(s.packetBuffer, s.bodyOffset, buff, 0, s.packetLength);
                string str = System.Text.Encoding.UTF8.GetString(buff);
                // The reply text "OOO" confirms the upload; anything else is reported as a
                // failure.
                if (str == "OOO")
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
                if (s.packetLength > 0)
                {
                    try
                    {
                        // Bodies shorter than 10 bytes are status words: "Same" means the versions
                        // match, "NONO" means there is no cloud file, and anything else is a
                        // failure. Longer bodies are a settings XML document.
                        if (s.packetLength < 10)
                        {
                            byte[] buff = new byte[s.packetLength];
                            Array.Copy(s.packetBuffer, s.bodyOffset, buff, 0, s.packetLength);
                            string str = System.Text.Encoding.UTF8.GetString(buff);
                            if (str == "Same")
                            {
                                UpdateCloudUpdateMessage("当前配置版本与云服务器相同，不再下载");
                            }
                            else if (str == "NONO")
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
                            byte[] buff = new byte[s.packetLength];
                            Array.Copy(s.packetBuffer, s.bodyOffset, buff, 0, s.packetLength);
                            MemoryStream ms = new MemoryStream(buff);
                            XmlDocument xmlDoc = new XmlDocument();
                            // Clearing XmlResolver stops Load from fetching any external entities
                            // or DTDs that the downloaded document references.
                            xmlDoc.XmlResolver = null;
                            xmlDoc.Load(ms);
                            ms.Close();
                            // Only a document that SaveSetting accepts is applied to the UI and
                            // reported as synced.
                            if (SaveSetting(xmlDoc, false))
                            {
                                m_MainForm.m_AssistPage.UpdateSettingToUI();
                                UpdateCloudUpdateMessage("成功同步云服务器配置文件到本地");
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        LogInfo("Download Setting: " + error.Message);
                    }
                }
                else
                {
                    // An empty body means the account has no settings stored on the server; it
                    // still counts as final.
                    UpdateCloudUpdateMessage("云服务器上没有你的配置文件!");
                }
                bSuccess = true;
            }
            if (bSuccess)
            {
                m_SettingClient.Client.RecvData -= new NetConnect.TcpCli.ReceiveDataHandler(OnSettingDataReceived);
                m_SettingClient.Close();
                m_bUpdatingSetting = false;
            }
            return true;
        }

        public string GetServerKey()
        {
            // The key is "platform_index", for example "abc_3", once a platform name is known;
            // before that it is the raw server address. It identifies the account to the assistant
            // and settings servers.
            string szServer;
            if (string.IsNullOrEmpty(this.PlatName))
            {
                szServer = this.m_NetConnect.Server;
            }
            else
            {
                szServer = string.Format("{0}_{1}", this.PlatName, this.ServerIndex);
            }
            return szServer;
        }

        public string GetLoginName()
        {
            // Prefers the login name held by the connection and falls back to the account from the
            // login reply.
            if (!string.IsNullOrEmpty(this.m_NetConnect.LoginName))
            {
                return this.m_NetConnect.LoginName;
            }
            return this.Player.LoginInfo.account;
        }

        private void ShowMessage(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg);
        }
        private void UpdateCloudUpdateMessage(string msg)
        {
            // Status text always goes to the log, and also to the cloud settings dialog when one
            // is attached.
            LogInfo(msg);
            if (this.CloudSettingUI != null)
            {
                CloudSettingUI.ShowUpdatingStatus(msg);
            }
        }


        public bool IsUpdateCloudSetting()
        {
            return m_bUpdatingSetting;
        }

        #endregion

        #region recharge
        public void ShowRechargeDialog()
        {
            // Shows the account details and, on OK, sends the entered card with server key, login
            // name and nickname. The result comes back as a packet handled in OnProxyDataReceived.
            RechargeDlg dlg = new RechargeDlg(false);
            dlg.AccountInfo = string.Format("{0}区：登录名：{1}，昵称：{2}", GetServerKey(), GetLoginName(), Player.LoginInfo.nickName);

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                proxyClient.SendCardLogin(GetServerKey(), GetLoginName(), Player.LoginInfo.nickName, dlg.Card);
            }
        }

        public void GotoRechargeCorpDlg()
        {
            // Corps recharge requires the player to belong to a corps. The remaining corps days
            // shown are rounded half up, so 2.6 shows 3.
            if (Player.Corps.JoinedCorps == null
                || string.IsNullOrEmpty(Player.Corps.JoinedCorps.corpsName))
            {
                System.Windows.Forms.MessageBox.Show("你没有加入势力");
                return;
            }
            RechargeDlg dlg = new RechargeDlg(true);
            dlg.AccountInfo = string.Format("{0}区：势力名称：{1}\r\n剩余VIP天数：{2}天", GetServerKey(), Player.Corps.JoinedCorps.corpsName, (int)(m_spCorpVIPLeft.TotalDays + 0.5));

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                proxyClient.RechargeCorpVIPTime(GetServerKey(), Player.Corps.JoinedCorps.corpsId, Player.Corps.JoinedCorps.corpsName, dlg.Card);
            }
        }

        public void ShowVipRechargeAsk()
        {
            RechargeAskDlg dlg = new RechargeAskDlg();
            dlg.LabelInfo = string.Format("你的帐号不是VIP或者已过期，需要重新购卡充值，请选择以下操作\r\n提示：{0}级以下可以免费使用", FreeTrialLevel);
            // On OK, option 1 opens the purchase site through MainForm; any other option opens the
            // card dialog.
            if (dlg.ShowDialog(m_MainForm) == System.Windows.Forms.DialogResult.OK)
            {
                if (dlg.ResultOption == 1)
                {
                    //打开购卡网站
                    MainForm.GoTaobaoSite();
                }
                else
                {
                    ShowRechargeDialog();
                }
            }
        }
        #endregion

        #region 国战
        public bool IsNationWarTime(out TimeSpan remainTime)
        {
            // Uses the server's Beijing time, and hours 9 to 23 count as war time. Before 9:00,
            // remainTime is the wait until 9:00:00.5, so 07:30 gives 1:30:00.5.
            bool bWarTime = true;
            DateTime serverTime = Player.GetBeijingServerDateTime();
            TimeSpan timeOfDay = serverTime.TimeOfDay;
            remainTime = new TimeSpan();
            if (timeOfDay.Hours < 9 || timeOfDay.Hours > 23)
            {
                bWarTime = false;
                if (timeOfDay.Hours > 23)
                {
                    remainTime = new TimeSpan(0, 33, 0, 0, 500) - timeOfDay;
                }
                else
                {
                    remainTime = new TimeSpan(0, 9, 0, 0, 500) - timeOfDay;
                }
            }
            return bWarTime;
        }

        // 召回队伍：city为-1时从势力预备队中召回，否则从城市战场撤回
        public void RetreatTroop(KingAssist.Game.MyTroopsInfoVo troopVo)
        {
            // Runs between EnterTimerMutex and LeaveTimerMutex, and the mutex is released in
            // finally. Inner exceptions are swallowed, so the caller never sees a failure.
            EnterTimerMutex();
            try
            {
                try
                {
                    // For city -1, it lists the corps reserve, keeps the troops whose owner name
                    // equals the player's nickname, and pulls back the first whose detail shares a
                    // hero name with troopVo. At most one troop is recalled.
                    if (troopVo.city == -1)
                    {
                        KingAssist.Game.ReserveTroopsResponseVo reserveVo = corpsMessage.getCorpsReserveTroops();
                        if (reserveVo.trps != null)
                        {
                            List<string> myTroopIds = new List<string>();
                            foreach (object trp in reserveVo.trps)
                            {
                                KingAssist.Game.DisplaySimpleTroopsVo troop = trp as KingAssist.Game.DisplaySimpleTroopsVo;
                                if (troop.PlayerName == Player.LoginInfo.nickName)
                                {
                                    myTroopIds.Add(troop.uid);
                                }
                            }
                            foreach (string troopId in myTroopIds)
                            {
                                KingAssist.Game.ReserveTroopsDetailResponseVo detailVo = corpsMessage.reserveTroopsDetail(-1, troopId);
                                bool bFound = false;
                                if (detailVo.heros != null)
                                {
                                    foreach (object heroObj in detailVo.heros)
                                    {
                                        KingAssist.Game.SimpleDisplayHeroVo hero = heroObj as KingAssist.Game.SimpleDisplayHeroVo;
                                        foreach (object myHeroObj in troopVo.heros)
                                        {
                                            KingAssist.Game.SimpleDisplayHeroVo myHero = myHeroObj as KingAssist.Game.SimpleDisplayHeroVo;
                                            if (myHero.nm == hero.nm)
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        }
                                        if (bFound)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (bFound)
                                {
                                    if (corpsMessage.pullBackCorpsReserveTroops(troopId))
                                    {
                                        LogInfo("攻城略地成功召回一支队伍");
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else if (troopVo.city > 0)
                    {
                        // For a positive city, it enters that battlefield and, if the player has
                        // camp troops there, retreats all of them and waits 500 ms; it always
                        // leaves the war afterwards. City 0 and negative cities other than -1 do
                        // nothing.
                        KingAssist.Game.NationalWarEnterResponseVo enterVo = corpsMessage.enterWar(troopVo.city);
                        if (enterVo.disp != null && enterVo.disp.myTroops != null && enterVo.disp.hasCampTroops())
                        {
                            if (corpsMessage.retreatAllTroops(troopVo.city))
                            {
                                LogInfo("成功召回一支队伍");
                            }
                            System.Threading.Thread.Sleep(500);
                        }
                        corpsMessage.leaveWar(troopVo.city);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                LeaveTimerMutex();
            }
        }
        #endregion
    }
}
