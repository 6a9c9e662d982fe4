/*
 * Connects the world map control to a game session and turns its city callbacks into UI actions. A
 * city the map reports is described in the top label, and it can open the bandit-clearing or
 * hero-sparring dialog or be queued as a war target. Confirmed battles run on new threads, which
 * read the settings left on the cached dialog after it closes. SetUser must run before anything
 * that uses m_user, and only its first call binds a session and its CityUpdated handler. The
 * search box cycles through city IDs 0–129, so each repeated search moves to the next match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace KingAssist
{
    /// <summary>
    /// 世界地图页
    /// </summary>
    partial class WorldMapPanel : UserControl, ISubPage, ICityInteraction
    {
        public WorldMapPanel()
        {
            InitializeComponent();
        }

        public string TabName
        {
            get
            {
                return "世界地图";
            }
        }

        /// <summary>
        /// True while SetUser is running and false once it returns.
        /// </summary>
        private bool m_bSettingUser = true;
        /// <summary>
        /// Creates the control list that LoadUISetting and LoadFromXml pass to the session, so it
        /// must exist before SetUser runs.
        /// </summary>
        private void WorldMapPanel_Load(object sender, EventArgs e)
        {
            this.m_uiControls = new List<Control>();

            this.cityMap.CurCity = 0;
            this.cityMap.ParentUI = this;
            

            System.Windows.Forms.ToolTip toolTip1 = new ToolTip();
            toolTip1.IsBalloon = false;
            string sTips = "输入城市，英雄，掉落军械的名称或者拼音首字母都可以定位到相应城市哦\r\n如：输入HF,HBM,YJ,合肥,黄骠马,于禁都可以找到合肥";
            toolTip1.SetToolTip(this.txtSearchCityKey, sTips);
            toolTip1.SetToolTip(this.btnSearchCity, sTips);
        }

        /// <summary>
        /// Lays the map out below the top panel to fill the rest of the height. With the designer
        /// sizes, panelTop.Bottom is 29, so the map's top is 34 and its height is 496 - 34 = 462.
        /// The search panel stays 5 px from the right edge.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.cityMap.Width = this.Width;

            this.cityMap.Top = panelTop.Bottom + 5;
            this.cityMap.Height = this.Height - this.cityMap.Top;
            this.panelSearch.Left = this.cityMap.Width - this.panelSearch.Width - 5;
            // The map is only told to re-layout after SetUser has bound a session.
            if (m_bInited)
            {
                cityMap.ResetView();
            }
        }

        public void SetCityDict(Dictionary<int,CityInfo> dict)
        {
            cityMap.Init(dict);
        }

        public void FocusMap()
        {
            cityMap.Focus();
        }

        public void SetCurrentCity(int id)
        {
            cityMap.CurCity = id;
        }

        /// <summary>
        /// Only the first call does anything. Later calls keep the first session, rogue worker and
        /// event subscription.
        /// </summary>
        public void SetUser(GameClient _user)
        {
            this.m_bSettingUser = true;
            if (!m_bInited)
            {
                this.m_user = _user;
                this.m_WorkRogue = new AutoRogueAction(this.m_user);
                this.m_user.CityUpdated += new GameClient.IntHandler(m_user_CityInfoUpdated);
                LoadUISetting();
                m_bInited = true;
            }
            this.m_bSettingUser = false;
        }

        public void LoadUISetting()
        {
            this.m_user.LoadControlSettings(this.TabName, this.m_uiControls);
        }

        /// <summary>
        /// Runs when the session raises CityUpdated, so the map refreshes with new city data.
        /// </summary>
        private void m_user_CityInfoUpdated(int n)
        {
            this.cityMap.RefreshMap();
        }

        public void LoadFromXml(XmlDocument xmlDoc)
        {
            this.m_user.SaveControlSettings(xmlDoc, this.TabName, this.m_uiControls);
        }

        public void OnExit()
        {
            // Removing a new delegate for the same method and target removes the one added in
            // SetUser.
            this.m_user.CityUpdated -= new GameClient.IntHandler(m_user_CityInfoUpdated);
            m_uiControls.Clear();
        }

        /// <summary>
        /// BeginInvoke runs FocusMap after the current message is handled, so the focus call is not
        /// undone by the page switch that is still in progress.
        /// </summary>
        public void OnPageEnter()
        {
            this.BeginInvoke(new AssistPage.RefreshAction(FocusMap));
        }

        public void OnPageLeave()
        {
        }

        public void SetActive(bool bDo)
        {
            

        }
        
        public bool CanExit()
        {
            return false;
        }

        private GameClient m_user;
        private List<System.Windows.Forms.Control> m_uiControls; 
        /// <summary>
        /// Set once SetUser has bound a session, and it gates re-layout in OnSizeChanged.
        /// </summary>
        private bool m_bInited; // 初始化地图界面
        /// <summary>
        /// Both dialogs are created on first use and then reused, so their chosen formation and
        /// battle count carry over to the next opening.
        /// </summary>
        private VisitHeroDialog m_rogueDialog;
        private VisitHeroDialog m_visitDialog;
        private AutoRogueAction m_WorkRogue;

        /// <summary>
        /// Builds the top label from the city's name, size, owner, siege state, resident hero and
        /// bandit drop, and clears the label when given null.
        /// </summary>
        public void OnCityEntered(CityInfo ctInfo)
        {
            if (ctInfo == null)
            {
                this.labelTipsInfo.Text = string.Empty;
                return;
            }
            System.Text.StringBuilder tips = new System.Text.StringBuilder();
            tips.AppendFormat("{0}({1}):  ", ctInfo.name, ctInfo.cityConfig.sizeName);

            if (ctInfo.citySituationVo != null)
            {
                if (!string.IsNullOrEmpty(ctInfo.citySituationVo.owner))
                {
                    tips.AppendFormat("城池归属: {0};  ", ctInfo.citySituationVo.owner);
                }

                if (ctInfo.citySituationVo.st == "PREPARING")
                {
                    // Countdown until the siege starts. For example, startT 1000 with server time
                    // 940 gives 00:01:00. Once the start time has passed the value is negative.
                    TimeSpan leftT = new TimeSpan(0, 0, ctInfo.citySituationVo.startT - m_user.Player.GetServerSecondTime());

                    tips.AppendFormat("<{0}>势力将在{1}后攻城;  ",
                        ctInfo.citySituationVo.attCorps, leftT);

                }
                else if (ctInfo.citySituationVo.st == "STARTED")
                {
                    tips.AppendFormat("<{0}>势力正在攻城;  ",
                        ctInfo.citySituationVo.attCorps);
                }
                else if (ctInfo.citySituationVo.st == "IDLE")
                {
                    tips.Append("城池状态: 和平;  ");
                }
                else
                {
                    tips.AppendFormat("城池状态: {0};  ", ctInfo.citySituationVo.st);
                }
            }

            if (!string.IsNullOrEmpty(ctInfo.OwerHero))
            {
                tips.AppendFormat("居住英雄: {0};  ", ctInfo.OwerHero);
            }
            if (!string.IsNullOrEmpty(ctInfo.Product1RealName))
            {
                tips.AppendFormat("剿匪掉落: {0};  ", ctInfo.Product1RealName);
            }
            this.labelTipsInfo.Text = tips.ToString();
        }

        /// <summary>
        /// Moves the player to the hovered city without waiting, because false is passed as the
        /// second argument.
        /// </summary>
        public void OnCityHovered(CityInfo ctInfo)
        {
            if (ctInfo != null)
            {
                m_user.GotoCity(ctInfo.id, false);
            }
        }

        /// <summary>
        /// Opens the bandit-clearing dialog for this city. On OK, the sweep runs on a separate
        /// thread so the UI stays responsive.
        /// </summary>
        public void OnCityLeft(CityInfo ctInfo)
        {
            if (m_rogueDialog == null)
            {
                m_rogueDialog = new VisitHeroDialog(this.m_user);
            }
            m_rogueDialog.cityID = ctInfo.id;
            m_rogueDialog.BattleType = "CITY_ROGUE";
            if (m_rogueDialog.ShowDialog() == DialogResult.OK)
            {
                System.Threading.Thread thd = new System.Threading.Thread(this.DoCityRogue);
                thd.Start(ctInfo.id);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It reads the formation and battle count from the rogue dialog
        /// after it has closed, then hands them to the AutoRogueAction created in SetUser.
        /// </summary>
        private void DoCityRogue(object cityId)
        {
            int c_ID = (int)cityId;
            KingAssist.Game.Formation tmp = m_rogueDialog.GetCurrentZhenxingInfo();
            KingAssist.Game.HeroTeamVo currZX = tmp.GetSaveRequest();

            m_WorkRogue.SweepRogue(c_ID, m_rogueDialog.DoBattleTimes, currZX);
        }

        /// <summary>
        /// Cities with no resident hero are ignored. Otherwise the sparring dialog opens preset
        /// with that hero's name.
        /// </summary>
        public void OnCitySelected(CityInfo ctInfo)
        {
            if (string.IsNullOrEmpty(ctInfo.OwerHero))
            {
                return;
            }

            if (m_visitDialog == null)
            {
                m_visitDialog = new VisitHeroDialog(this.m_user);
            }
            m_visitDialog.VisitHeroName = ctInfo.OwerHero;
            m_visitDialog.BattleType = "VISIT_HERO";
            if (m_visitDialog.ShowDialog() == DialogResult.OK)
            {
                System.Threading.Thread thd = new System.Threading.Thread(this.DoVisitHero);
                thd.Start(ctInfo.id);
            }
        }

        /// <summary>
        /// Queues the city as a personal-war target keyed by its name, with the chosen action.
        /// </summary>
        public void OnClickAddPersonalWar(CityInfo ctInfo, WarAction action)
        {
            TroopTarget targetItem = new TroopTarget(m_user);
            targetItem.targetClass = TargetClass.City;
            targetItem.keyName = ctInfo.name;
            targetItem.action = action;

            m_user.TopForm.m_AssistPage.PersonalWarPage.AddPersonalTargetItem(targetItem);
        }

        /// <summary>
        /// Runs on a worker thread. If the player is not already in the city, it requests the
        /// city's situation, moves there, and waits 500 ms before asking for the hero's info.
        /// </summary>
        private void DoVisitHero(object cityId)
        {
            int c_ID = (int)cityId;
            if (m_user.Player.m_CurCityID != c_ID)
            {
                m_user.worldMessage.CitySituationDetail(c_ID);
                m_user.GotoCity(c_ID, true);
                System.Threading.Thread.Sleep(500);
            }
            KingAssist.Game.VisitHeroInfoRequestVo hvvo = new KingAssist.Game.VisitHeroInfoRequestVo();
            hvvo.heroName = m_visitDialog.VisitHeroName;
            m_user.heroMessage.GetVisitHeroInfo(hvvo);

            KingAssist.Game.Formation tmp = m_visitDialog.GetCurrentZhenxingInfo();
            KingAssist.Game.HeroTeamVo currZX = tmp.GetSaveRequest();

            // Each round matches the hero again and fights with the saved formation. The loop
            // stops at the first result that is not ok, and it pauses 1 s between rounds.
            for (int i = 0; i < m_visitDialog.DoBattleTimes; i++) // 切磋次数
            {
                KingAssist.Game.FightResponseVo heroLeaderInfo = m_user.heroMessage.MatchHero(hvvo);
                this.m_user.m_Logger.LogTips(string.Format("开始切磋英雄{0}", hvvo.heroName));
                KingAssist.Game.RequestResult result = m_user.configUpdater.Process("VISIT_HERO", heroLeaderInfo, currZX);
                if (result != KingAssist.Game.RequestResult.Success)
                {
                    return;
                }
                System.Threading.Thread.Sleep(1000);
            }
        }

        private void btnSearchCity_Click(object sender, EventArgs e)
        {
            DoSearchCity();
        }

        /// <summary>
        /// Return and Enter are the same key value, so either check alone matches the Enter key.
        /// </summary>
        private void txtSearchCityKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return
                || e.KeyCode == Keys.Enter)
            {
                DoSearchCity();
            }
        }

        /// <summary>
        /// Where the next search begins, so pressing Search again finds the next matching city
        /// instead of the same one.
        /// </summary>
        int m_nCurSearchCity = 0; // 当前查找的城市序号
        /// <summary>
        /// Looks at up to 130 IDs, starting at the cursor and wrapping to 0. For example, if cities
        /// 5 and 40 match and the cursor is at 0, the first search shows 5 and leaves the cursor at
        /// 6. The second shows 40, and the third wraps back to 5.
        /// </summary>
        private void DoSearchCity()
        {
            if (string.IsNullOrEmpty(this.txtSearchCityKey.Text))
            {
                return;
            }
            string currSearch = this.txtSearchCityKey.Text.Trim();

            for (int i = 0; i < 130; i++)
            {
                // Wraps the cursor to ID 0 before the lookup. After a full pass with no match, the
                // cursor ends up back where it started.
                if (m_nCurSearchCity >= 130) m_nCurSearchCity = 0;
                CityInfo ctInfo = m_user.Player.Map.GetCityInfoByID(m_nCurSearchCity);
                if (ctInfo == null || !ctInfo.ContainKeyword(currSearch))
                {
                    m_nCurSearchCity++;
                    continue;
                }
                // Selects the found city on the map and refreshes it. The cursor then moves past
                // the city and the label shows its details.
                this.cityMap.CenterOnCity(m_nCurSearchCity);
                this.cityMap.RefreshMap();
                m_nCurSearchCity++;
                OnCityEntered(ctInfo);
                break;
            }
        }

	}
}
