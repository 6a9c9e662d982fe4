/*
 * Implements a Windows Forms page for editing office assignments. The player picks an office
 * config on the left and assigns eligible heroes to its slots through a drop-down that floats over
 * the slot list, then saves the result as a named template in the player's decree data. Every edit
 * goes into the one editing setting owned by a CActionDecree, which is filled from the server's
 * decree info response or from the chosen template. Switching templates first writes pending edits
 * back. Applying and retiring run on worker threads through that same object, and the harvest
 * drop-down only records a template name on it.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using KingAssist.Game;
using KingAssist.FrameWork;
using KingAssist.Config;

namespace KingAssist
{
    internal class PageJunFu : UserControl, ISubPage
    {
        /// <summary>
        /// Starter templates used only when the player has no templates at all. Each string is an
        /// ordered, comma-separated list of office config ids, parsed with int.Parse and filled in
        /// that order, so earlier offices get first pick of heroes.
        /// </summary>
        private static PreSettingItem[] PRE_SETTINGS = new PreSettingItem[]
        {
            new PreSettingItem("收获设置","4,3,1,2,5,6,7,8"),
            new PreSettingItem("打仗设置","1,2,3,4,5,7,6,8")
        };
        /// <summary>
        /// A name and id list pair describing one starter template.
        /// </summary>
        class PreSettingItem
        {
            public string SettingName;
            public string DecIds;
            public PreSettingItem(string settingName, string decId)
            {
                this.SettingName = settingName;
                this.DecIds = decId;
            }
        }
        /// <summary>
        /// Set once by the first SetUser call; later calls keep the original user.
        /// </summary>
        private GameClient m_User;
        /// <summary>
        /// Controls whose state is restored by LoadControlSettings and written by
        /// SaveControlSettings. It is created in the Load handler, so LoadUISetting and LoadFromXml
        /// need Load to have run first.
        /// </summary>
        private List<Control> m_UIControls;
        private bool m_bInited;
        /// <summary>
        /// Created in SetUser; holds the editing setting that all slot edits write into, plus the
        /// harvest template name. It stays null until then, which the two public harvest methods
        /// check for.
        /// </summary>
        private CActionDecree m_WorkDecree = null;
        private bool m_bFirstTimeActive = true;
        public PageJunFu()
        {
            InitializeComponent();
        }

        private void PageJunFu_Load(object sender, EventArgs e)
        {
            this.m_UIControls = new List<Control>();
            this.m_UIControls.Add(this.combHarvestSetting);
        }

        #region ISubPage 成员
        public string TabName
        {
            get { return "军府设置"; }
        }
        /// <summary>
        /// Only the first call initialises. It registers OndecreeInfo for the decree info response,
        /// creates the CActionDecree that handler reads, sends the decree info request and then
        /// builds the lists. The handler is registered before the request so the reply is not
        /// missed.
        /// </summary>
        public void SetUser(GameClient _user)
        {
            this.m_bFirstTimeActive = true;
            if (!m_bInited)
            {
                this.m_User = _user;
                this.m_bInited = true;
                m_User.RegisterHandler("Manor.decreeInfo", new ResponseHandlers.ResponseCallback(OndecreeInfo));
                m_WorkDecree = new CActionDecree(m_User);
                m_User.manorMessage.decreeInfo();
                this.LoadUISetting();
            }
            this.m_bFirstTimeActive = false;
        }
        /// <summary>
        /// Rebuilds both template drop-downs from the template dictionary, generating the starter
        /// templates first when it is empty. Setting combSettingList to index 0 raises its change
        /// handler, which loads the live game setting into the editing setting. The harvest choice
        /// defaults to the first template when any exists, and then LoadControlSettings may replace
        /// it with the stored selection.
        /// </summary>
        public void LoadUISetting()
        {
            this.InitDecreeConfigList();
            this.combSettingList.Items.Clear();
            this.combSettingList.Items.Add("当前游戏设置");
            this.combHarvestSetting.Items.Clear();
            this.combHarvestSetting.Items.Add("不替换");
            if (this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict.Count == 0)
            {
                this.GeneratePreSettings();
            }
            foreach (DecreeSettingInfo info in this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict.Values)
            {
                this.combSettingList.Items.Add(info);
                this.combHarvestSetting.Items.Add(info);
            }
            this.combSettingList.SelectedIndex = 0;
            if (this.combHarvestSetting.Items.Count > 1)
            {
                this.combHarvestSetting.SelectedIndex = 1;
            }
            else
            {
                this.combHarvestSetting.SelectedIndex = 0;
            }
            this.m_User.LoadControlSettings(this.TabName, this.m_UIControls);
        }
        /// <summary>
        /// Writes this page's control state into xmlDoc. It also folds the current edits back into
        /// their named template in memory without saving to disk, which happens only when the
        /// editing setting has a name.
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            this.m_User.SaveControlSettings(xmlDoc, this.TabName, this.m_UIControls);
            if (!string.IsNullOrEmpty(this.m_WorkDecree.EditingDecreeSetting.SettingName))
            {
                this.SaveCurrentDecreeSetting(false);
            }
        }
        public void OnExit()
        {
            this.m_UIControls.Clear();
        }
        public void OnPageEnter()
        {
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

        #endregion
        /// <summary>
        /// Fills the office list with the configs returned for the player's level. When that list
        /// is empty the previous items stay. Selecting index 0 raises
        /// lstAllDecreeConfigs_SelectedIndexChanged, which shows that office's details.
        /// </summary>
        private void InitDecreeConfigList()
        {
            List<FiefCommandingOfficeConfig> lst = m_User.Config.GetFiefCommandingOfficeConfigListyByLevel(m_User.Player.Resource.LEVEL);
            if (lst.Count > 0)
            {
                this.lstAllDecreeConfigs.Items.Clear();
                this.lstAllDecreeConfigs.Items.AddRange(lst.ToArray());
                this.lstAllDecreeConfigs.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 生成两套预设的军府设置
        /// </summary>
        private void GeneratePreSettings()
        {
            // For each starter entry, copies the live decree info into a new template and fills
            // every open slot with eligible heroes in id-list order. The template is added only if
            // at least one hero was placed. If the current decree info has no offices when this
            // runs, no office passes the ContainsKey check, so no starter template is added.
            DecreeSettingInfo info;
            string[] decIds;
            bool bSelected;
            int configId;
            List<HeroInfo> lstHeroes;
            FiefCommandingOfficeConfig config;
            foreach (PreSettingItem item in PRE_SETTINGS)
            {
                info = new DecreeSettingInfo();
                info.SettingName = item.SettingName;
                info.BuildDecreeInfoDictFrom(this.m_User.Player.m_DecreeInfo.m_curDecreeInfo, true);
                decIds = item.DecIds.Split(',');
                bSelected = false;
                foreach (string configIdStr in decIds)
                {
                    configId = int.Parse(configIdStr);
                    lstHeroes = GetHeroListByJunfuConfigId(configId);
                    config = this.m_User.Config.getFiefCommandingOfficeConfig(configId);
                    if (lstHeroes.Count > 0&&this.m_User.Player.m_DecreeInfo.m_curDecreeInfo.DecreeInfoDict.ContainsKey(configId))
                    {
                        // The candidate index is shared by all slots of one office and only moves
                        // forward. Each slot therefore takes the next eligible hero that
                        // GetSelectedHeroItems reports as not yet used in this template.
                        int localHeroIndex = 0;
                        foreach (DecreeHeroVo vo in this.m_User.Player.m_DecreeInfo.m_curDecreeInfo.DecreeInfoDict[configId].herosDict.Values)
                        {
                            if (localHeroIndex >= lstHeroes.Count)
                            {
                                break;
                            }
                            if (vo.open)
                            {
                                // For example, with candidates [A, B] and A already reported as
                                // selected, the index moves to 1 and B goes into this slot. Once
                                // the index reaches the list length, the outer check ends the scan
                                // for this office.
                                do
                                {
                                    List<DecreeHeroSettingItem> dichHeroSet = info.GetSelectedHeroItems(lstHeroes[localHeroIndex].idx, config.commandType, this.m_User);
                                    if (dichHeroSet.Count == 0)
                                    {
                                        // The slot is written in the template's own dictionary,
                                        // keyed by the slot position taken from the live data, so
                                        // the live decree info itself is not changed.
                                        info.DecreeInfoDict[configId].herosDict[vo.pos].heroIdx = lstHeroes[localHeroIndex].idx;//这里选择的是heroVo的idx.
                                        bSelected = true;
                                        break;
                                    }
                                    else
                                    {
                                        localHeroIndex++;//指向当前军府对应的英雄列表中的下一个英雄.
                                    }
                                } while (localHeroIndex < lstHeroes.Count);
                            }
                        }
                    }
                }
                if (bSelected)
                {
                    this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict.Add(info.SettingName, info); ;
                }
            }
        }
        /// <summary>
        /// Parses the response into the live decree info and refreshes the summary label through
        /// InvokeIfAlive. On the first response the editing setting is still empty, so it is filled
        /// from the response and the slot list is redrawn. Later responses rebuild the editing
        /// setting from the live info only when that info has offices.
        /// </summary>
        private void OndecreeInfo(string result)
        {
            DecreeInfoResponseVo vo = new DecreeInfoResponseVo();
            vo.Parse(result);
            GDecreeInfo.UpdateDecreeFromResponseVo(vo, this.m_User.Player.m_DecreeInfo.m_curDecreeInfo);
            this.m_User.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateDecreeLabel), new object[0]);
            if (this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict.Count == 0)
            {
                GDecreeInfo.UpdateDecreeFromResponseVo(vo, this.m_WorkDecree.EditingDecreeSetting);
                this.m_User.InvokeIfAlive(this, new AssistPage.RefreshAction(this.UpdateDecreeItemSettingListView), new object[0]);
            }
            else if (this.m_User.Player.m_DecreeInfo.m_curDecreeInfo.DecreeInfoDict.Count > 0)//如果当前军府信息是完整的，update编辑信息.
            {
                this.m_WorkDecree.EditingDecreeSetting.BuildDecreeInfoDictFrom(this.m_User.Player.m_DecreeInfo.m_curDecreeInfo, true);
            }
        }
        private void UpdateDecreeLabel()
        {
            this.labelCurDecreeInfo.Text = m_WorkDecree.GetCurrentSettingInfo(this.m_User.Player.m_DecreeInfo.m_curDecreeInfo);
        }
        /// <summary>
        /// Redraws the slots only when an office is selected and the editing setting contains that
        /// office id.
        /// </summary>
        private void UpdateDecreeItemSettingListView()
        {
            FiefCommandingOfficeConfig config = this.lstAllDecreeConfigs.SelectedItem as FiefCommandingOfficeConfig;
            if (config != null && this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict.ContainsKey(config.id))
            {
                this.LoadDecreeItemsSetting(this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict[config.id]);
            }
        }
        /// <summary>
        /// Returns a new list of the pool's heroes that the office config accepts, kept in pool
        /// order. The pool list is locked while it is scanned, and callers work on the returned
        /// copy.
        /// </summary>
        public List<HeroInfo> GetHeroListByJunfuConfigId(int nConfigId)
        {
            FiefCommandingOfficeConfig decreeItemConfig = this.m_User.Config.getFiefCommandingOfficeConfig(nConfigId);
            List<HeroInfo> lstHeroes = new List<HeroInfo>();
            lock(this.m_User.Player.DataManager.Heroes)
            {
                foreach (HeroInfo vo in this.m_User.Player.DataManager.Heroes)
                {
                    if (decreeItemConfig.IsRightHero(this.m_User, vo))
                    {
                        lstHeroes.Add(vo);
                    }
                }
            }
            return lstHeroes;
        }
        #region Event Handlers
        /// <summary>
        /// Shows the office's effect and requirement text and loads its slots when the editing
        /// setting has that office. An office missing from the editing setting leaves the previous
        /// slot rows on screen.
        /// </summary>
        private void lstAllDecreeConfigs_SelectedIndexChanged(object sender, EventArgs e)
        {
            FiefCommandingOfficeConfig config = this.lstAllDecreeConfigs.SelectedItem as FiefCommandingOfficeConfig;
            if (config == null)
            {
                return;
            }

            labelEffect.Text = config.effect;
            labelRequirement.Text = config.requirementDiscription;
            if (this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict.ContainsKey(config.id))
            {
                this.LoadDecreeItemsSetting(this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict[config.id]);
            }
        }
        /// <summary>
        /// 把有适合的英雄的放到左边，所有的英雄对象放到右边的ComBoBox列表.
        /// </summary>
        /// <param name="decreeItemInfo"></param>
        public void LoadDecreeItemsSetting(DecreeHeroItemInfo decreeItemInfo)
        {
            this.lsvDecreeHeroPos.Items.Clear();
            ListViewItem lvItem;
            foreach (DecreeHeroVo vo in decreeItemInfo.herosDict.Values)
            {
                lvItem = new ListViewItem();
                lvItem.Tag = vo;
                this.UpdateDecreeSettingLvItem(lvItem);
                this.lsvDecreeHeroPos.Items.Add(lvItem);
            }


            this.combDecreeHero.Items.Clear();
            List<HeroInfo> lst = GetHeroListByJunfuConfigId(decreeItemInfo.decId);
            this.combDecreeHero.Items.Add("不选择");
            this.combDecreeHero.Items.AddRange(lst.ToArray());
            this.combDecreeHero.SelectedIndex = 0;
            combDecreeHero.Visible = false;
        }
        /// <summary>
        /// A new ListViewItem starts with one subitem, so the first call adds the hero column and
        /// later calls overwrite both columns. The hero text is empty for an open slot with no
        /// hero, and it is the locked text when the slot is not open.
        /// </summary>
        private void UpdateDecreeSettingLvItem(ListViewItem lvItem)
        {
            DecreeHeroVo vo = lvItem.Tag as DecreeHeroVo;
            if (vo != null)
            {
                string heroName = "";
                HeroInfo heroVo = m_User.Player.DataManager.FindById(vo.heroIdx);
                if (heroVo != null)//这里需要和游戏设置对应.
                {
                    heroName = heroVo.nm;
                }
                else if (!vo.open)
                {
                    heroName = "未解锁";
                }
                if (lvItem.SubItems.Count == 1)
                {
                    lvItem.SubItems[0].Text = vo.pos.ToString();
                    lvItem.SubItems.Add(heroName);
                }
                else
                {
                    int nIndex = 0;
                    lvItem.SubItems[nIndex++].Text = vo.pos.ToString();
                    lvItem.SubItems[nIndex++].Text = heroName;
                }
            }
        }

        /// <summary>
        /// Hides the editor on every change and shows it again only for a selected row. The
        /// drop-down index is set to the slot's current hero, searching from 1 because index 0 is
        /// the none entry, and falls back to 0 when the hero is not among the candidates. That
        /// assignment can raise combDecreeHero_SelectedIndexChanged, which writes the choice back
        /// into the slot.
        /// </summary>
        private void lsvDecreeHeroPos_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem lvItem = e.Item;
            combDecreeHero.Visible = false;
            if (lvItem == null || (!e.IsSelected) || e.ItemIndex<0||e.ItemIndex>=this.lsvDecreeHeroPos.Items.Count)
            {
                return;
            }
            DecreeHeroVo vo = lvItem.Tag as DecreeHeroVo;
            HeroInfo heroVo = m_User.Player.DataManager.FindById(vo.heroIdx);
            int iIndex = 0;
            if (heroVo != null)
            {
                for (int i = 1; i < this.combDecreeHero.Items.Count; i++)
                {
                    HeroInfo heroData = this.combDecreeHero.Items[i] as HeroInfo;
                    if (heroData != null && heroData.idx == heroVo.idx)
                    {
                        iIndex = i;
                        break;
                    }
                }

            }
            combDecreeHero.SelectedIndex = iIndex;
            Rectangle rcItem = lvItem.Bounds;
            // Places the editor over the second column. The list view's Left and Top are added
            // because the drop-down is a child of the page, not of the list view. For example, an
            // item at X 0 with a first column 49 wide gives X 0+49+2+231 = 282 and a width of 85-4
            // = 81.
            Rectangle cellBounds = new Rectangle(rcItem.X + this.lsvDecreeHeroPos.Columns[0].Width + 2, rcItem.Y, this.lsvDecreeHeroPos.Columns[1].Width - 4, rcItem.Height);
            cellBounds.Y += this.lsvDecreeHeroPos.Top;
            cellBounds.X += this.lsvDecreeHeroPos.Left;
            combDecreeHero.Bounds = cellBounds;
            combDecreeHero.Visible = true;
        }

        /// <summary>
        /// Index 0 stores heroIdx 0, meaning an empty slot; any other index stores the chosen
        /// hero's idx. The row is then redrawn and the duplicate check rerun. Its text gates the
        /// Apply button.
        /// </summary>
        private void combDecreeHero_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lsvDecreeHeroPos.SelectedIndices.Count == 0)
            {
                return;
            }
            int iIndex = this.lsvDecreeHeroPos.SelectedIndices[0];
            ListViewItem lvItem = this.lsvDecreeHeroPos.Items[iIndex];
            DecreeHeroVo vo = lvItem.Tag as DecreeHeroVo;
            if (this.combDecreeHero.SelectedIndex == 0)
            {
                vo.heroIdx = 0;
            }
            else
            {
                HeroInfo heroVo = this.combDecreeHero.SelectedItem as HeroInfo;
                if (heroVo != null)
                {
                    vo.heroIdx = heroVo.idx;
                }
            }
            this.UpdateDecreeSettingLvItem(lvItem);
            string info = this.m_WorkDecree.CheckDupliatedHeros();
            labelDuplicateInfo.Text = info;
        }
        private void btnApplySetting_Click(object sender, EventArgs e)
        {
            // The label starts as spaces and is blank after Trim when no duplicates are reported,
            // so only a real message blocks applying.
            if (labelDuplicateInfo.Text.Trim()!= string.Empty)
            {
                MessageBox.Show(labelDuplicateInfo.Text);
                return;
            }
            // ApplyDecreeSetting runs on its own thread with this page as the argument, so the UI
            // thread is not held while it runs.
            Thread thread = new Thread(new System.Threading.ParameterizedThreadStart(this.m_WorkDecree.ApplyDecreeSetting));
            thread.Start((object)this);
        }
        /// <summary>
        /// Saves under the template's existing name and reads the text box only when the editing
        /// setting has no name yet, so renaming needs Save As.
        /// </summary>
        private void btnSaveSetting_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.m_WorkDecree.EditingDecreeSetting.SettingName))
            {
                this.m_WorkDecree.EditingDecreeSetting.SettingName = this.txtSettingName.Text.Trim();
            }
            if (string.IsNullOrEmpty(this.m_WorkDecree.EditingDecreeSetting.SettingName))
            {
                MessageBox.Show("请输入军府设置名称");
                return;
            }
            this.SaveCurrentDecreeSetting(true);
        }
        /// <summary>
        /// Always takes the name from the text box. If that name already exists, its template is
        /// overwritten rather than a new one being added.
        /// </summary>
        private void btnSaveAsSetting_Click(object sender, EventArgs e)
        {
            string settingName = this.txtSettingName.Text.Trim();
            if (string.IsNullOrEmpty(settingName))
            {
                MessageBox.Show("请输入军府设置名称");
                return;
            }
            this.m_WorkDecree.EditingDecreeSetting.SettingName = settingName;
            this.SaveCurrentDecreeSetting(true);
        }
        /// <summary>
        /// An existing template of the same name has the edits copied into it. Otherwise a new
        /// template is created and added to the dictionary and to both drop-downs. Dictionary keys
        /// are setting names, so every name maps to one entry. Disk is written only when saveXml is
        /// true.
        /// </summary>
        private void SaveCurrentDecreeSetting(bool saveXml)
        {
            if (this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict.ContainsKey(this.m_WorkDecree.EditingDecreeSetting.SettingName))
                this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict[this.m_WorkDecree.EditingDecreeSetting.SettingName].BuildDecreeInfoDictFrom(this.m_WorkDecree.EditingDecreeSetting, false);
            else
            {
                DecreeSettingInfo info = new DecreeSettingInfo();
                info.SettingName = this.m_WorkDecree.EditingDecreeSetting.SettingName;
                info.BuildDecreeInfoDictFrom(this.m_WorkDecree.EditingDecreeSetting, false);
                this.m_User.Player.m_DecreeInfo.m_allDecreeSettingDict.Add(info.SettingName, info);
                this.combSettingList.Items.Add(info);
                this.combHarvestSetting.Items.Add(info);
            }
            if (saveXml)
            {
                this.m_User.SaveCurrentSetting();
            }
        }
        /// <summary>
        /// Pending edits are written back to their template before the editing setting is replaced,
        /// or they would be lost. Index 0 is the live game setting and takes its SettingName; if
        /// that name is empty, the next switch skips the write-back. The slot list is refreshed for
        /// the selected office after loading.
        /// </summary>
        private void combSettingList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.m_WorkDecree.EditingDecreeSetting.SettingName))
            {
                SaveCurrentDecreeSetting(false);
            }
            if (this.combSettingList.SelectedIndex == 0)
            {
                DecreeSettingInfo settingInfo = this.m_User.Player.m_DecreeInfo.m_curDecreeInfo;
                this.m_WorkDecree.EditingDecreeSetting.SettingName = settingInfo.SettingName;
                this.m_WorkDecree.EditingDecreeSetting.BuildDecreeInfoDictFrom(settingInfo, false);
                FiefCommandingOfficeConfig config = this.lstAllDecreeConfigs.SelectedItem as FiefCommandingOfficeConfig;
                if (config != null && this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict.ContainsKey(config.id))
                {
                    this.LoadDecreeItemsSetting(this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict[config.id]);
                }
            }
            else
            {
                DecreeSettingInfo info = this.combSettingList.SelectedItem as DecreeSettingInfo;
                if (info != null)
                {
                    this.m_WorkDecree.EditingDecreeSetting.SettingName = info.SettingName;
                    this.m_WorkDecree.EditingDecreeSetting.BuildDecreeInfoDictFrom(info, false);
                    FiefCommandingOfficeConfig config = this.lstAllDecreeConfigs.SelectedItem as FiefCommandingOfficeConfig;
                    if (config != null && this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict.ContainsKey(config.id))
                    {
                        this.LoadDecreeItemsSetting(this.m_WorkDecree.EditingDecreeSetting.DecreeInfoDict[config.id]);
                    }
                }
            }
        }
        /// <summary>
        /// RetireAllDecree runs on its own thread with this page as the argument.
        /// </summary>
        private void btnRetireAll_Click(object sender, EventArgs e)
        {
            Thread thread = new Thread(new System.Threading.ParameterizedThreadStart(this.m_WorkDecree.RetireAllDecree));
            thread.Start((object)this);
        }
        /// <summary>
        /// Index 0 clears the harvest template name to an empty string. Any other index stores the
        /// chosen template's name.
        /// </summary>
        private void combHarvestSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combHarvestSetting.SelectedIndex == 0)
            {
                this.m_WorkDecree.HarvestSettingName = "";
                return;
            }
            DecreeSettingInfo info = combHarvestSetting.SelectedItem as DecreeSettingInfo;
            if (info != null)
            {
                this.m_WorkDecree.HarvestSettingName = info.SettingName;
            }
        }

        #endregion
        /// <summary>
        /// 供外面调用，如一键收获调用.
        /// </summary>
        public void UpdateHavestDecreeSetting()
        {
            if (m_WorkDecree != null)
            {
                m_WorkDecree.UpdateHavestDecreeSetting();
            }
        }
        /// <summary>
        /// 一键收获之后还原设置.
        /// </summary>
        public void RestoreDecreeSetting()
        {
            if (m_WorkDecree != null)
            {
                m_WorkDecree.RestoreDecreeSetting();
            }
        }
        #region Windows Form Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ListBox lstAllDecreeConfigs;
        private System.Windows.Forms.ListView lsvDecreeHeroPos;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelEffect;
        private System.Windows.Forms.Label labelRequirement;
        private System.Windows.Forms.ComboBox combSettingList;
        private System.Windows.Forms.Button btnSaveAsSetting;
        private System.Windows.Forms.Button btnSaveSetting;
        private System.Windows.Forms.TextBox txtSettingName;
        private System.Windows.Forms.Button btnApplySetting;
        /// <summary>
        /// Its trimmed text is empty when no duplicate heroes are reported; btnApplySetting_Click
        /// refuses to apply otherwise.
        /// </summary>
        private System.Windows.Forms.Label labelDuplicateInfo;
        /// <summary>
        /// Hidden by default; it is moved over the selected row's hero cell and shown as an
        /// in-place editor.
        /// </summary>
        private System.Windows.Forms.ComboBox combDecreeHero;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelCurDecreeInfo;
        private System.Windows.Forms.Button btnRetireAll;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The first item is the no-swap choice; template entries follow, and the selection is
        /// stored through m_UIControls.
        /// </summary>
        private System.Windows.Forms.ComboBox combHarvestSetting;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        this.lstAllDecreeConfigs = new System.Windows.Forms.ListBox();
        this.lsvDecreeHeroPos = new System.Windows.Forms.ListView();
        this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.labelEffect = new System.Windows.Forms.Label();
        this.labelRequirement = new System.Windows.Forms.Label();
        this.combSettingList = new System.Windows.Forms.ComboBox();
        this.btnSaveAsSetting = new System.Windows.Forms.Button();
        this.btnSaveSetting = new System.Windows.Forms.Button();
        this.txtSettingName = new System.Windows.Forms.TextBox();
        this.btnApplySetting = new System.Windows.Forms.Button();
        this.labelDuplicateInfo = new System.Windows.Forms.Label();
        this.combDecreeHero = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.labelCurDecreeInfo = new System.Windows.Forms.Label();
        this.btnRetireAll = new System.Windows.Forms.Button();
        this.label4 = new System.Windows.Forms.Label();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.combHarvestSetting = new System.Windows.Forms.ComboBox();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // lstAllDecreeConfigs
        // 
        this.lstAllDecreeConfigs.FormattingEnabled = true;
        this.lstAllDecreeConfigs.Location = new System.Drawing.Point(37, 64);
        this.lstAllDecreeConfigs.Name = "lstAllDecreeConfigs";
        this.lstAllDecreeConfigs.Size = new System.Drawing.Size(120, 173);
        this.lstAllDecreeConfigs.TabIndex = 47;
        this.lstAllDecreeConfigs.SelectedIndexChanged += new System.EventHandler(this.lstAllDecreeConfigs_SelectedIndexChanged);
        // 
        // lsvDecreeHeroPos
        // 
        this.lsvDecreeHeroPos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.columnHeader4,
        this.columnHeader5});
        this.lsvDecreeHeroPos.FullRowSelect = true;
        this.lsvDecreeHeroPos.GridLines = true;
        this.lsvDecreeHeroPos.Location = new System.Drawing.Point(231, 116);
        this.lsvDecreeHeroPos.Name = "lsvDecreeHeroPos";
        this.lsvDecreeHeroPos.Size = new System.Drawing.Size(210, 121);
        this.lsvDecreeHeroPos.TabIndex = 52;
        this.lsvDecreeHeroPos.UseCompatibleStateImageBehavior = false;
        this.lsvDecreeHeroPos.View = System.Windows.Forms.View.Details;
        this.lsvDecreeHeroPos.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lsvDecreeHeroPos_ItemSelectionChanged);
        // 
        // columnHeader4
        // 
        this.columnHeader4.Text = "位置";
        this.columnHeader4.Width = 49;
        // 
        // columnHeader5
        // 
        this.columnHeader5.Text = "英雄";
        this.columnHeader5.Width = 85;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(228, 66);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(67, 13);
        this.label1.TabIndex = 53;
        this.label1.Text = "军府效果：";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(228, 89);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(67, 13);
        this.label2.TabIndex = 54;
        this.label2.Text = "委任条件：";
        // 
        // labelEffect
        // 
        this.labelEffect.AutoSize = true;
        this.labelEffect.Location = new System.Drawing.Point(301, 66);
        this.labelEffect.Name = "labelEffect";
        this.labelEffect.Size = new System.Drawing.Size(85, 13);
        this.labelEffect.TabIndex = 55;
        this.labelEffect.Text = "                          ";
        // 
        // labelRequirement
        // 
        this.labelRequirement.AutoSize = true;
        this.labelRequirement.Location = new System.Drawing.Point(301, 89);
        this.labelRequirement.Name = "labelRequirement";
        this.labelRequirement.Size = new System.Drawing.Size(106, 13);
        this.labelRequirement.TabIndex = 56;
        this.labelRequirement.Text = "                                 ";
        // 
        // combSettingList
        // 
        this.combSettingList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.combSettingList.FormattingEnabled = true;
        this.combSettingList.Location = new System.Drawing.Point(37, 26);
        this.combSettingList.Name = "combSettingList";
        this.combSettingList.Size = new System.Drawing.Size(120, 21);
        this.combSettingList.TabIndex = 101;
        this.combSettingList.SelectedIndexChanged += new System.EventHandler(this.combSettingList_SelectedIndexChanged);
        // 
        // btnSaveAsSetting
        // 
        this.btnSaveAsSetting.Location = new System.Drawing.Point(265, 24);
        this.btnSaveAsSetting.Name = "btnSaveAsSetting";
        this.btnSaveAsSetting.Size = new System.Drawing.Size(75, 23);
        this.btnSaveAsSetting.TabIndex = 102;
        this.btnSaveAsSetting.Text = "模板另存为";
        this.btnSaveAsSetting.UseVisualStyleBackColor = true;
        this.btnSaveAsSetting.Click += new System.EventHandler(this.btnSaveAsSetting_Click);
        // 
        // btnSaveSetting
        // 
        this.btnSaveSetting.Location = new System.Drawing.Point(174, 24);
        this.btnSaveSetting.Name = "btnSaveSetting";
        this.btnSaveSetting.Size = new System.Drawing.Size(75, 23);
        this.btnSaveSetting.TabIndex = 103;
        this.btnSaveSetting.Text = "保存模板";
        this.btnSaveSetting.UseVisualStyleBackColor = true;
        this.btnSaveSetting.Click += new System.EventHandler(this.btnSaveSetting_Click);

        this.txtSettingName.Location = new System.Drawing.Point(356, 27);
        this.txtSettingName.Name = "txtSettingName";
        this.txtSettingName.Size = new System.Drawing.Size(100, 20);
        this.txtSettingName.TabIndex = 104;
        this.txtSettingName.Text = "军府设置1";
        // 
        // btnApplySetting
        // 
        this.btnApplySetting.Location = new System.Drawing.Point(231, 260);
        this.btnApplySetting.Name = "btnApplySetting";
        this.btnApplySetting.Size = new System.Drawing.Size(75, 29);
        this.btnApplySetting.TabIndex = 105;
        this.btnApplySetting.Text = "应用";
        this.btnApplySetting.UseVisualStyleBackColor = true;
        this.btnApplySetting.Click += new System.EventHandler(this.btnApplySetting_Click);

        this.labelDuplicateInfo.AutoSize = true;
        this.labelDuplicateInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.labelDuplicateInfo.ForeColor = System.Drawing.Color.Red;
        this.labelDuplicateInfo.Location = new System.Drawing.Point(327, 260);
        this.labelDuplicateInfo.Name = "labelDuplicateInfo";
        this.labelDuplicateInfo.Size = new System.Drawing.Size(94, 15);
        this.labelDuplicateInfo.TabIndex = 106;
        this.labelDuplicateInfo.Text = "                             ";
        // 
        // combDecreeHero
        // 
        this.combDecreeHero.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.combDecreeHero.FormattingEnabled = true;
        this.combDecreeHero.Location = new System.Drawing.Point(288, 140);
        this.combDecreeHero.Name = "combDecreeHero";
        this.combDecreeHero.Size = new System.Drawing.Size(75, 21);
        this.combDecreeHero.TabIndex = 107;
        this.combDecreeHero.Visible = false;
        this.combDecreeHero.SelectedIndexChanged += new System.EventHandler(this.combDecreeHero_SelectedIndexChanged);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(34, 268);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(91, 13);
        this.label3.TabIndex = 108;
        this.label3.Text = "当前军府设置：";
        // 
        // labelCurDecreeInfo
        // 
        this.labelCurDecreeInfo.AutoSize = true;
        this.labelCurDecreeInfo.Location = new System.Drawing.Point(34, 296);
        this.labelCurDecreeInfo.Name = "labelCurDecreeInfo";
        this.labelCurDecreeInfo.Size = new System.Drawing.Size(145, 13);
        this.labelCurDecreeInfo.TabIndex = 109;
        this.labelCurDecreeInfo.Text = "                                              ";
        // 
        // btnRetireAll
        // 
        this.btnRetireAll.Location = new System.Drawing.Point(141, 260);
        this.btnRetireAll.Name = "btnRetireAll";
        this.btnRetireAll.Size = new System.Drawing.Size(75, 29);
        this.btnRetireAll.TabIndex = 110;
        this.btnRetireAll.Text = "一键卸任";
        this.btnRetireAll.UseVisualStyleBackColor = true;
        this.btnRetireAll.Click += new System.EventHandler(this.btnRetireAll_Click);
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(20, 28);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(175, 13);
        this.label4.TabIndex = 111;
        this.label4.Text = "自动收获封地前替换军府设置：";
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.combHarvestSetting);
        this.groupBox1.Controls.Add(this.label4);
        this.groupBox1.Location = new System.Drawing.Point(488, 137);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new System.Drawing.Size(200, 100);
        this.groupBox1.TabIndex = 112;
        this.groupBox1.TabStop = false;
        // 
        // combHarvestSetting
        // 
        this.combHarvestSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.combHarvestSetting.FormattingEnabled = true;
        this.combHarvestSetting.Items.AddRange(new object[] {
        "不替换"});
        this.combHarvestSetting.Location = new System.Drawing.Point(23, 57);
        this.combHarvestSetting.Name = "combHarvestSetting";
        this.combHarvestSetting.Size = new System.Drawing.Size(120, 21);
        this.combHarvestSetting.TabIndex = 112;
        this.combHarvestSetting.SelectedIndexChanged += new System.EventHandler(this.combHarvestSetting_SelectedIndexChanged);
        // 
        // PageJunFu
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.btnRetireAll);
        this.Controls.Add(this.labelCurDecreeInfo);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.combDecreeHero);
        this.Controls.Add(this.labelDuplicateInfo);
        this.Controls.Add(this.btnApplySetting);
        this.Controls.Add(this.txtSettingName);
        this.Controls.Add(this.btnSaveSetting);
        this.Controls.Add(this.btnSaveAsSetting);
        this.Controls.Add(this.combSettingList);
        this.Controls.Add(this.labelRequirement);
        this.Controls.Add(this.labelEffect);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.lsvDecreeHeroPos);
        this.Controls.Add(this.lstAllDecreeConfigs);
        this.Name = "PageJunFu";
        this.Size = new System.Drawing.Size(852, 489);
        this.Load += new System.EventHandler(this.PageJunFu_Load);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

        }
        #endregion
    }
}
