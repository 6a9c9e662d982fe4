/*
 * Hosts a zoomable city map and a one-line status label, and turns the map's city callbacks into
 * game actions. AttachSession binds a GameAssistant once, subscribes to its map-refresh event so
 * the map redraws, and loads saved control settings; OnExit removes the subscription. Depending on
 * the callback, the page fills the label, moves the player, adds a war target, or opens a
 * BattleDialog. After that dialog closes with OK, a background thread reads its settings and runs
 * repeated rogue battles or hero duels. A search box walks the city ids and centers the map on the
 * next match, resuming after the previous hit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml;

using KingAssist.Game;

namespace KingAssist
{
    internal class WorldMapPage : UserControl, ISubPage, ICityMenu
    {
        private IContainer components;
        private CityMapControl worldmap1;
        private Panel panelTop;
        private Label labelTipsInfo;
        private TextBox txtSearchCityKey;
        private Button btnSearchCity;
        private Panel panelSearch;

        private GameAssistant user;
        /// <summary>
        /// The list handed to the settings load and save calls. It is created in WorldMapPage_Load,
        /// so Load must run before AttachSession reaches LoadUISetting.
        /// </summary>
        private List<Control> collectionMutexControl;
        /// <summary>
        /// Set after the first session is attached. It keeps the one-time setup from repeating and
        /// lets OnSizeChanged reset the view only once the map has a session.
        /// </summary>
        private bool m_bInited;
        /// <summary>
        /// Both dialogs are created on first use and reused. Their cityID, hero name, formation and
        /// repeat count are read by worker threads after ShowDialog returns.
        /// </summary>
        private BattleDialog battleDlg;
        private BattleDialog visitHeroDlg;
        private AutoRogueTask m_WorkRogue;
        /// <summary>
        /// Next city id the search tests. It persists between searches, so pressing search again
        /// moves on to the next match instead of the same one.
        /// </summary>
        private int m_nCurSearchCity;
        private bool b_Init = true;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.worldmap1 = new CityMapControl();
            this.panelTop = new Panel();
            this.labelTipsInfo = new Label();
            this.txtSearchCityKey = new TextBox();
            this.btnSearchCity = new Button();
            this.panelSearch = new Panel();
            this.panelTop.SuspendLayout();
            this.panelSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // worldmap1
            // 
            this.worldmap1.BkColor = Color.FromArgb(129, 118, 73);
            this.worldmap1.CurCity = 0;
            this.worldmap1.Location = new Point(0, 35);
            this.worldmap1.Name = "worldmap1";
            this.worldmap1.ParentUI = null;
            this.worldmap1.Size = new Size(696, 458);
            this.worldmap1.TabIndex = 0;
            this.worldmap1.Text = "mapControl1";
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelTipsInfo);
            this.panelTop.Location = new Point(7, 3);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(564, 26);
            this.panelTop.TabIndex = 1;
            // 
            // labelTipsInfo
            // 
            this.labelTipsInfo.AutoSize = true;
            this.labelTipsInfo.ForeColor = SystemColors.Highlight;
            this.labelTipsInfo.Location = new Point(12, 7);
            this.labelTipsInfo.Name = "labelTipsInfo";
            this.labelTipsInfo.Size = new Size(379, 13);
            this.labelTipsInfo.TabIndex = 0;
            this.labelTipsInfo.Text = "点击地图上的城池可对城池进行操作，鼠标滚轮可对地图进行放大缩小";
            // 
            // txtSearchCityKey
            // 
            this.txtSearchCityKey.Location = new Point(3, 3);
            this.txtSearchCityKey.Name = "txtSearchCityKey";
            this.txtSearchCityKey.Size = new Size(71, 20);
            this.txtSearchCityKey.TabIndex = 2;
            this.txtSearchCityKey.KeyDown += new KeyEventHandler(this.txtSearchCityKey_KeyDown);
            // 
            // btnSearchCity
            // 
            this.btnSearchCity.Location = new Point(77, 2);
            this.btnSearchCity.Name = "btnSearchCity";
            this.btnSearchCity.Size = new Size(39, 23);
            this.btnSearchCity.TabIndex = 3;
            this.btnSearchCity.Text = "查找";
            this.btnSearchCity.UseVisualStyleBackColor = true;
            this.btnSearchCity.Click += new EventHandler(this.btnSearchCity_Click);
            // 
            // panelSearch
            // 
            this.panelSearch.Controls.Add(this.txtSearchCityKey);
            this.panelSearch.Controls.Add(this.btnSearchCity);
            this.panelSearch.Location = new Point(577, 3);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new Size(116, 26);
            this.panelSearch.TabIndex = 1;
            // 
            // WorldMapPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelSearch);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.worldmap1);
            this.Name = "WorldMapPage";
            this.Size = new Size(696, 496);
            this.Load += new EventHandler(this.WorldMapPage_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.ResumeLayout(false);
        }

        public WorldMapPage()
        {
            InitializeComponent();
        }

        public string TabName
        {
            get { return "世界地图"; }
        }

        private void WorldMapPage_Load(object sender, EventArgs e)
        {
            collectionMutexControl = new List<Control>();

            worldmap1.CurCity = 0;
            worldmap1.ParentUI = this;

            // 创建一个 ToolTip 并且设置一些属性。
            ToolTip toolTip1 = new ToolTip();
            toolTip1.IsBalloon = false;

            // 将工具提示与各种控件关联起来。
            // 请注意，您可以将不同的工具提示与同一控件相关联。
            string strOfSearch = "输入城市，英雄，掉落军械的名称或者拼音首字母都可以定位到相应城市哦\r\n如：输入HF,HBM,YJ,合肥,黄骠马,于禁都可以找到合肥";
            toolTip1.SetToolTip(this.txtSearchCityKey, strOfSearch);
            toolTip1.SetToolTip(this.btnSearchCity, strOfSearch);
        }

        /// <summary>
        /// The map fills the full width and the height below the top panel, and the search panel is
        /// kept 5 px from the right edge. For example, at height 496 the panel bottom is 29, so the
        /// map top is 34 and its height 462.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            worldmap1.Width = this.Width;
            worldmap1.Top = panelTop.Bottom + 5;
            worldmap1.Height = this.Height - worldmap1.Top;
            panelSearch.Left = worldmap1.Width - panelSearch.Width - 5;

            if (m_bInited)
            {
                worldmap1.ResetView();
            }
        }

        public void SetCityDict(Dictionary<int, CityInfo> dict)
        {
            worldmap1.Init(dict);
        }

        public void FocusMap()
        {
            worldmap1.Focus();
        }

        public void SelectCity(int id)
        {
            worldmap1.CurCity = id;
        }

        /// <summary>
        /// Only the first call stores the session and wires events; later calls leave the original
        /// session in place.
        /// </summary>
        public void AttachSession(GameAssistant _user)
        {
            b_Init = true;

            if (!m_bInited)
            {
                user = _user;
                m_WorkRogue = new AutoRogueTask(user);
                // This subscription must be undone in OnExit. Removing it with a new delegate
                // there works because delegates compare by target and method.
                user.MapRefreshed += new GameAssistant.IntHandler(m_user_CityInfoUpdated);

                LoadUISetting();
                m_bInited = true;
            }

            b_Init = false;
        }

        public void LoadUISetting()
        {
            user.LoadControlSettings(TabName, collectionMutexControl);
        }

        void m_user_CityInfoUpdated(int n)
        {
            worldmap1.RefreshMap();
        }

        public void ApplyXmlSettings(XmlDocument xmlDoc)
        {
            user.SaveControlSettings(xmlDoc, TabName, collectionMutexControl);
        }
        public void OnExit()
        {
            user.MapRefreshed -= new GameAssistant.IntHandler(m_user_CityInfoUpdated);
            collectionMutexControl.Clear();
        }

        public void OnPageEnter()
        {
            // BeginInvoke queues the focus call so it runs after the current message has been
            // handled.
            this.BeginInvoke(new TopFormPages.FocusCallback(FocusMap));
        }

        public void OnPageLeave()
        {

        }

        public void SetSuspended(bool bDo)
        {

        }
        public bool CanClose()
        {
            return false;
        }

        /// <summary>
        /// Builds the status line piece by piece; each part is added only if its data is present. A
        /// null city clears the label.
        /// </summary>
        public void OnCityEnter(CityInfo ctInfo)
        {
            if (ctInfo == null)
            {
                this.labelTipsInfo.Text = string.Empty;
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}({1}):  ", ctInfo.name, ctInfo.cityConfig.sizeName);

            //归属
            if (ctInfo.citySituationVo != null)
            {
                if (!string.IsNullOrEmpty(ctInfo.citySituationVo.owner))
                {
                    sb.AppendFormat("城池归属: {0};  ", ctInfo.citySituationVo.owner);
                }

                if (ctInfo.citySituationVo.st == "PREPARING")
                {
                    // Shows the seconds left until the siege starts as a TimeSpan. For example,
                    // 3725 seconds displays as 01:02:05; if the start time has already passed, the
                    // value is negative.
                    TimeSpan timeSpan = new TimeSpan(0, 0, ctInfo.citySituationVo.startT - user.Player.GetServerSecondTime());
                    sb.AppendFormat("<{0}>势力将在{1}后攻城;  ", ctInfo.citySituationVo.attCorps, timeSpan);
                }
                else if (ctInfo.citySituationVo.st == "STARTED")
                {
                    sb.AppendFormat("<{0}>势力正在攻城;  ", ctInfo.citySituationVo.attCorps);
                }
                else if (ctInfo.citySituationVo.st == "IDLE")
                {
                    sb.Append("城池状态: 和平;  ");
                }
                else
                {
                    sb.AppendFormat("城池状态: {0};  ", ctInfo.citySituationVo.st);
                }
            }

            if (!string.IsNullOrEmpty(ctInfo.OwerHero))
            {
                sb.AppendFormat("居住英雄: {0};  ", ctInfo.OwerHero);
            }
            if (!string.IsNullOrEmpty(ctInfo.Product1RealName))
            {
                sb.AppendFormat("剿匪掉落: {0};  ", ctInfo.Product1RealName);
            }

            this.labelTipsInfo.Text = sb.ToString();
        }

        public void OnCityLeave(CityInfo ctInfo)
        {
            if (ctInfo != null)
                user.GotoCity(ctInfo.id, false);
        }

        /// <summary>
        /// Each time, the reused dialog gets a new city id and the rogue battle type. Only OK
        /// starts the worker, which receives the city id as its argument.
        /// </summary>
        public void OnCityFocus(CityInfo ctInfo)
        {
            if (battleDlg == null)
            {
                battleDlg = new BattleDialog(user);
            }

            battleDlg.cityID = ctInfo.id;
            battleDlg.BattleType = "CITY_ROGUE";

            if (battleDlg.ShowDialog() == DialogResult.OK)
            {
                Thread threadAttachCity = new Thread(new ParameterizedThreadStart(DoRogue));
                threadAttachCity.Start(ctInfo.id);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It takes the dialog's current formation and repeat count and
        /// hands them, with the city id, to AutoRogueTask.
        /// </summary>
        private void DoRogue(object cityId)
        {
            int nCityId = (int)cityId;
            FormationInfo zhenxing = battleDlg.GetCurrentZhenxingInfo();
            TeamInfo saveCityRequest = zhenxing.GetSaveRequest();

            m_WorkRogue.RunRogue(nCityId,battleDlg.DoBattleTimes,saveCityRequest);

        }

        public void OnCityUnfocus(CityInfo ctInfo)
        {
            // Cities without a resident hero open no dialog.
            if (string.IsNullOrEmpty(ctInfo.OwerHero))
            {
                return;
            }

            if (visitHeroDlg == null)
            {
                visitHeroDlg = new BattleDialog(user);
            }

            visitHeroDlg.VisitHeroName = ctInfo.OwerHero;
            visitHeroDlg.BattleType = "VISIT_HERO";

            if (visitHeroDlg.ShowDialog() == DialogResult.OK)
            {
                Thread threadVisitHero = new Thread(new ParameterizedThreadStart(DoVisitHero));
                threadVisitHero.Start(ctInfo.id);
            }
        }

        /// <summary>
        /// The target is keyed by city name and passed to the personal war page, which holds the
        /// list of targets.
        /// </summary>
        public void OnClickAddPersonalWar(CityInfo ctInfo, PersonalWarSide action)
        {
            PersonalWarTarget item = new PersonalWarTarget(user);
            item.targetClass = TargetClass.City;
            item.keyName = ctInfo.name;
            item.action = action;

            user.TopForm.MWindow.PersonalWarPage.AddPersonalTargetItem(item);
        }

        private void DoVisitHero(object cityId)
        {
            int nCityId = (int)cityId;
            // The player travels only when not already in the target city: fetch its detail,
            // travel there, then wait 500 ms before requesting the hero.
            if (user.Player.m_CurCityID != nCityId)
            {
                user.worldApi.CitySituationDetail(nCityId);
                user.GotoCity(nCityId, true);
                System.Threading.Thread.Sleep(500);
            }

            VisitHeroInfoRequestVo request = new VisitHeroInfoRequestVo();
            request.heroName = visitHeroDlg.VisitHeroName;
            user.heroApi.GetVisitHeroInfo(request);

            FormationInfo zhenxing = visitHeroDlg.GetCurrentZhenxingInfo();
            TeamInfo saveCityRequest = zhenxing.GetSaveRequest();

            // Repeats the duel DoBattleTimes times, with a new match for the same request each
            // round and a one-second pause between rounds. It stops at the first result that is
            // not Completed.
            for (int i = 0; i < visitHeroDlg.DoBattleTimes; i++)
            {
                CampaignStatus enemy = user.heroApi.MatchHero(request);

                user.m_Logger.LogTips(string.Format("开始切磋英雄{0}", request.heroName));
                ResultCode finishInfo = user.MapNavigator.DoVisitHero("VISIT_HERO", enemy, saveCityRequest);
                if (finishInfo != ResultCode.Completed)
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

        private void txtSearchCityKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                DoSearchCity();
            }
        }

        private void DoSearchCity()
        {
            if (string.IsNullOrEmpty(txtSearchCityKey.Text))
            {
                return;
            }

            string strKey = txtSearchCityKey.Text.Trim();

            // Scans at most 130 ids, wrapping to 0 at 130 and starting just after the last hit.
            // For example, after a hit at 57 it checks 58..129 and then 0..57, so a lone match is
            // found again on every press. With no match, the index comes back to where it started.
            for (int i = 0; i < 130; i++)
            {
                if (m_nCurSearchCity >= 130)
                {
                    m_nCurSearchCity = 0;
                }

                CityInfo ctInfo = user.Player.m_WorldData.GetCityInfoByID(m_nCurSearchCity);
                if (ctInfo != null && ctInfo.ContainKeyword(strKey))
                {
                    worldmap1.CenterOnCity(m_nCurSearchCity);
                    worldmap1.RefreshMap();
                    // Advances past the hit so the next search continues after it. The status
                    // label is then filled as if the city had been entered.
                    m_nCurSearchCity++;
                    OnCityEnter(ctInfo);
                    return;
                }

                m_nCurSearchCity++;
            }
        }
    }
}
