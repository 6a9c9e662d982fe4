/*
 * Edits the player's stored hero formations in a dialog: listZheng shows the stored formations,
 * listHeros shows the heroes not yet placed, and the FormationPanel holds the formation being
 * edited. m_EditingZhenxingName ties the panel to a stored entry. When that name is empty, the
 * panel holds a new formation whose name comes from txtSaveName or GetDefaultZhenxingName.
 * Switching formations, adding a new one and closing all call SaveCurrentZhenxing first, so panel
 * edits are stored before the panel is cleared or reloaded. Adding or removing a stored formation
 * sets m_bListChanged, and OnClosed raises ZhenxingListChanged at most once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using KingAssist.FrameWork;
using KingAssist.Game;
using KingAssist.Config;

namespace KingAssist
{
    /// <summary>
    /// OnHeroSelected and ShowMessage are the IHeroCallback members, and BuzhenForm_Load gives the
    /// panel this form as CtrlParentUI.
    /// </summary>
    internal class FormationForm : Form, IHeroCallback
    {
        #region Datas

        /// <summary>
        /// Source of Player.ZhenxingData, Player.HeroData and Config; the handlers read them, and
        /// it is assigned before InitializeComponent wires the Load handler.
        /// </summary>
        private GameAssistant m_User;

        /// <summary>
        /// 阵型列表变化事件
        /// </summary>
        public event GameAssistant.ActionHandler ZhenxingListChanged;

        // 当前正在编辑的阵型名字
        private string m_EditingZhenxingName;

        /// <summary>
        /// Set only when a stored formation is added or removed, and read only in OnClosed;
        /// updating an existing formation leaves it false.
        /// </summary>
        private bool m_bListChanged; // 阵型列表是否发生变化

        #endregion Datas

        #region Constructors

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.listHeros = new System.Windows.Forms.ListBox();
            this.listZheng = new System.Windows.Forms.ListBox();
            this.btnAddNewZhen = new System.Windows.Forms.Button();
            this.btnDeleteZhen = new System.Windows.Forms.Button();
            this.labelInfo = new System.Windows.Forms.Label();
            this.zhenxingUI = new KingAssist.FormationPanel();
            this.btnAutoArrangeHero = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.txtSaveName = new System.Windows.Forms.TextBox();

            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(704, 351);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 30);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // listHeros
            // 
            this.listHeros.FormattingEnabled = true;
            this.listHeros.Location = new System.Drawing.Point(44, 173);
            this.listHeros.Name = "listHeros";
            this.listHeros.Size = new System.Drawing.Size(152, 160);
            this.listHeros.TabIndex = 1;
            this.listHeros.DoubleClick += new System.EventHandler(this.listHeros_DoubleClick);
            // 
            // listZheng
            // 
            this.listZheng.FormattingEnabled = true;
            this.listZheng.Location = new System.Drawing.Point(44, 12);
            this.listZheng.Name = "listZheng";
            this.listZheng.Size = new System.Drawing.Size(152, 108);
            this.listZheng.TabIndex = 3;
            this.listZheng.SelectedValueChanged += new System.EventHandler(this.listZheng_SelectedValueChanged);
            // 
            // btnAddNewZhen
            // 
            this.btnAddNewZhen.Location = new System.Drawing.Point(218, 12);
            this.btnAddNewZhen.Name = "btnAddNewZhen";
            this.btnAddNewZhen.Size = new System.Drawing.Size(75, 24);
            this.btnAddNewZhen.TabIndex = 4;
            this.btnAddNewZhen.Text = "添加阵型";
            this.btnAddNewZhen.UseVisualStyleBackColor = true;
            this.btnAddNewZhen.Click += new System.EventHandler(this.btnAddNewZhen_Click);
            // 
            // btnDeleteZhen
            // 
            this.btnDeleteZhen.Location = new System.Drawing.Point(319, 12);
            this.btnDeleteZhen.Name = "btnDeleteZhen";
            this.btnDeleteZhen.Size = new System.Drawing.Size(75, 24);
            this.btnDeleteZhen.TabIndex = 5;
            this.btnDeleteZhen.Text = "删除阵型";
            this.btnDeleteZhen.UseVisualStyleBackColor = true;
            this.btnDeleteZhen.Click += new System.EventHandler(this.btnDeleteZhen_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(215, 48);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(27, 13);
            this.labelInfo.TabIndex = 7;
            this.labelInfo.Text = "Tips";
            // 
            // zhenxingUI
            // 
            this.zhenxingUI.BackColor = System.Drawing.Color.FromArgb(129, 118, 73);
            this.zhenxingUI.Location = new System.Drawing.Point(218, 73);
            this.zhenxingUI.Name = "zhenxingUI";
            this.zhenxingUI.Size = new System.Drawing.Size(556, 260);
            this.zhenxingUI.TabIndex = 0;
            this.zhenxingUI.Text = "FormationPanel";
            // 
            // btnAutoArrangeHero
            // 
            this.btnAutoArrangeHero.Location = new System.Drawing.Point(121, 144);
            this.btnAutoArrangeHero.Name = "btnAutoArrangeHero";
            this.btnAutoArrangeHero.Size = new System.Drawing.Size(75, 23);
            this.btnAutoArrangeHero.TabIndex = 8;
            this.btnAutoArrangeHero.Text = "自动添加";
            this.btnAutoArrangeHero.UseVisualStyleBackColor = true;
            this.btnAutoArrangeHero.Click += new System.EventHandler(this.btnAutoArrangeHero_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(421, 12);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 24);
            this.btnSave.TabIndex = 9;
            this.btnSave.Text = "保存阵型";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new System.Drawing.Point(517, 12);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(75, 24);
            this.btnSaveAs.TabIndex = 10;
            this.btnSaveAs.Text = "另存为";
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // txtSaveName
            // 
            this.txtSaveName.Location = new System.Drawing.Point(598, 15);
            this.txtSaveName.Name = "txtSaveName";
            this.txtSaveName.Size = new System.Drawing.Size(124, 20);
            this.txtSaveName.TabIndex = 11;
            // 
            // FormationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(817, 393);
            this.Controls.Add(this.txtSaveName);
            this.Controls.Add(this.btnSaveAs);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnAutoArrangeHero);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnDeleteZhen);
            this.Controls.Add(this.btnAddNewZhen);
            this.Controls.Add(this.listZheng);
            this.Controls.Add(this.listHeros);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.zhenxingUI);
            this.Name = "FormationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormationForm";
            this.Load += new System.EventHandler(this.BuzhenForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private FormationPanel zhenxingUI;
        private System.Windows.Forms.ListBox listHeros;
        private System.Windows.Forms.ListBox listZheng;
        private System.Windows.Forms.Button btnAddNewZhen;
        private System.Windows.Forms.Button btnDeleteZhen;

        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.Button btnAutoArrangeHero;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.TextBox txtSaveName;
        #endregion Constructors

        #region Methods

        public FormationForm(GameAssistant _user)
        {
            this.m_User = _user;
            this.InitializeComponent();
        }

        /// <summary>
        /// The panel is initialised and given its parent before any formation is loaded into it.
        /// </summary>
        private void BuzhenForm_Load(object sender, EventArgs e)
        {
            zhenxingUI.Init();
            zhenxingUI.CtrlParentUI = this;

            // Enumerates under a lock on the dictionary itself, so it does not overlap with other
            // code that locks the same object; the FormationInfo objects themselves become the
            // list items.
            lock (m_User.Player.ZhenxingData.ZhengxingListDict)
            {
                foreach (FormationInfo info in m_User.Player.ZhenxingData.ZhengxingListDict.Values)
                {
                    listZheng.Items.Add(info);
                }
            }

            // 如果没有阵容创建一个默认阵容名字
            if (listZheng.Items.Count == 0)
            {
                // NewZhenxing only resets the panel and proposes a name; it adds no list item, so
                // with no stored formations the count stays 0 and nothing is selected below.
                NewZhenxing();
            }

            // 默认选中第一个阵容
            if (listZheng.Items.Count > 0)
            {
                // Setting SelectedIndex raises listZheng_SelectedValueChanged, which loads the
                // first stored formation into the panel and refreshes the hero list.
                listZheng.SelectedIndex = 0;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // May prompt to save an unsaved formation; the answer only decides saving, and closing
            // is never cancelled here.
            SaveCurrentZhenxing(true);
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            if (m_bListChanged
                && ZhenxingListChanged != null)
            {
                // Raised after the form is gone and only when the stored list gained or lost
                // entries, so listeners reload once rather than per change.
                ZhenxingListChanged();
            }
            base.OnClosed(e);
        }

        private void listHeros_DoubleClick(object sender, EventArgs e)
        {
            HeroVo hvo = listHeros.SelectedItem as HeroVo;
            // The hero leaves listHeros only when AddHeroVo accepts it; a refused hero stays in
            // the list.
            if (hvo != null && zhenxingUI.AddHeroVo(hvo))
            {
                zhenxingUI.FoceDraw();
                listHeros.Items.Remove(hvo);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void OnHeroSelected(HeroVo hVo)
        {
            // Inserted at index 0 so that a hero handed back shows at the top of the unplaced
            // list.
            listHeros.Items.Insert(0, hVo);
        }

        public void ShowMessage(string strInfo)
        {
            // Text shown in labelInfo above the panel.
            labelInfo.Text = strInfo;
        }

        private void btnSaveZhen_Click(object sender, EventArgs e)
        {
            FormationInfo zhenInfo = zhenxingUI.BuildFormation();
            if (zhenInfo == null)
            {
                MessageBox.Show("阵型不能为空");
                return;
            }

            if (String.IsNullOrEmpty(m_EditingZhenxingName)) // 保存当前阵法
            {
                if (String.IsNullOrEmpty(txtSaveName.Text))
                {
                    MessageBox.Show("请输入阵型名称");
                    return;
                }
                zhenInfo.name = txtSaveName.Text.Trim();
                SaveZhenxing(zhenInfo);
                listZheng.SelectedItem = zhenInfo;
                m_EditingZhenxingName = zhenInfo.name;
            }
            else // 覆盖原来选中的
            {
                zhenInfo.name = m_EditingZhenxingName;
                SaveZhenxing(zhenInfo);
            }
        }

        /// <param name="bPrompt">是否提示保存</param>
        private FormationInfo SaveCurrentZhenxing(bool bPrompt)
        {
            // Returns the formation built from the panel, or null when the user declines the
            // prompt. For a new formation (empty editing name), the formation is stored only if
            // the panel produced one, named from txtSaveName or the first free default. For a
            // stored formation, it is written back only when IsSameFormation reports a difference;
            // this branch does not set info.name, so SaveZhenxing relies on the name the panel
            // already carries. With bPrompt false the prompt is skipped and saving is
            // unconditional.
            FormationInfo info = zhenxingUI.BuildFormation();
            if (String.IsNullOrEmpty(m_EditingZhenxingName)) // 保存当前阵法
            {
                if (info != null)
                {
                    if (!bPrompt ||
                        MessageBox.Show("当前阵型需要保存吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        if (String.IsNullOrEmpty(txtSaveName.Text))
                        {
                            info.name = GetDefaultZhenxingName();
                        }
                        else
                        {
                            info.name = txtSaveName.Text.Trim();
                        }
                        SaveZhenxing(info);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else // 覆盖原来选中的
            {
                // 阵型信息是否改变
                FormationInfo storedInfo = m_User.Player.ZhenxingData.GetZhenxingInfo(m_EditingZhenxingName);
                if (info != null && !storedInfo.IsSameFormation(info))
                {
                    SaveZhenxing(info);
                }
            }
            return info;
        }

        private void SaveZhenxing(FormationInfo newInfo)
        {
            // Name decides add versus update: an existing name is overwritten in place, so saving
            // under a taken name replaces that formation.
            FormationInfo info = m_User.Player.ZhenxingData.GetZhenxingInfo(newInfo.name);
            if (info != null) // 修改
            {
                m_User.Player.ZhenxingData.UpdateZhenxingInfo(newInfo);
            }
            else // 添加
            {
                m_User.Player.ZhenxingData.AddZhenxingInfo(newInfo);
                m_bListChanged = true;
                // The same FormationInfo object goes into the store and the list box, which lets
                // callers select it afterwards with SelectedItem.
                listZheng.Items.Add(newInfo);
            }
        }

        private void NewZhenxing()
        {
            // Proposes a free default name in the text box; nothing is stored until a save.
            txtSaveName.Text = GetDefaultZhenxingName();

            zhenxingUI.ClearHeroes();
            zhenxingUI.FoceDraw();

            // An empty editing name marks the panel as holding an unsaved new formation for
            // SaveCurrentZhenxing.
            m_EditingZhenxingName = String.Empty;
            // Called after clearing the panel, so every hero is listed as available.
            RefreshHeroList();
        }

        private string GetDefaultZhenxingName()
        {
            string zhenxingName = String.Empty;
            // Tries 阵容1, 阵容2, ... and returns the first that is not stored. For example, with 阵容1
            // and 阵容2 stored it returns 阵容3, and after 阵容1 is deleted it returns 阵容1 again.
            for (int i = 1;; ++i)
            {
                String strZheng = String.Format("阵容{0}", i);
                if (m_User.Player.ZhenxingData.GetZhenxingInfo(strZheng) == null)
                {
                    zhenxingName = strZheng;
                    break;
                }
            }
            return zhenxingName;
        }

        private void LoadZhenxing(FormationInfo zhenInfo)
        {
            zhenxingUI.ClearHeroes();

            zhenxingUI.ChiefHeroIndex = zhenInfo.chief;
            zhenxingUI.ZhenxingName = zhenInfo.name;

            foreach (FormationPosition posVo in zhenInfo.PosVoList)
            {
                // Heroes are matched by their index; positions whose hero is no longer found are
                // skipped, so the panel can end up with fewer heroes than were stored.
                HeroVo hVo = m_User.Player.HeroData.GetHeroByIndex(posVo.index);
                if (hVo != null)
                {
                    zhenxingUI.SetHeroAt(hVo, posVo.x, posVo.y);
                }
            }

            zhenxingUI.FoceDraw();
        }

        private void RefreshHeroList()
        {
            listHeros.Items.Clear();
            // The panel's current formation decides membership, so this must run after the panel
            // is loaded or cleared. A null formation lists every hero.
            FormationInfo zhenInfo = zhenxingUI.BuildFormation();
            lock (m_User.Player.HeroData.HeroList)
            {
                foreach (HeroVo hVo in m_User.Player.HeroData.HeroList)
                {
                    bool bIsInZhen = false;
                    if (zhenInfo != null)
                    {
                        foreach (FormationPosition posVo in zhenInfo.PosVoList)
                        {
                            // A hero is left out when its idx equals the index of any position in
                            // the formation.
                            if (hVo.idx == posVo.index)
                            {
                                bIsInZhen = true;
                                break;
                            }
                        }
                    }
                    if (!bIsInZhen)
                    {
                        listHeros.Items.Add(hVo);
                    }
                }
            }
        }

        private void listZheng_SelectedValueChanged(object sender, EventArgs e)
        {
            FormationInfo selectedInfo = listZheng.SelectedItem as FormationInfo;
            if (selectedInfo != null)
            {
                // Must run before m_EditingZhenxingName changes; otherwise the previous panel
                // contents would be compared with, or saved under, the newly selected name.
                SaveCurrentZhenxing(true); // 提示保存当前阵法
                m_EditingZhenxingName = selectedInfo.name;
                // Reloads by name from the store rather than using the list item, so the panel
                // starts from the stored copy.
                selectedInfo = m_User.Player.ZhenxingData.GetZhenxingInfo(m_EditingZhenxingName); // 使用保存的阵法作为编辑基础
                if (selectedInfo != null)
                {
                    LoadZhenxing(selectedInfo);
                }
                else
                {
                    // 如果的前阵法不存在为空阵法
                    zhenxingUI.ClearHeroes();
                    zhenxingUI.ZhenxingName = m_EditingZhenxingName;
                }
                RefreshHeroList();
            }
        }


        private void btnAddNewZhen_Click(object sender, EventArgs e)
        {
            // Saves (after a prompt) before NewZhenxing clears the panel, which would otherwise
            // lose the edits.
            SaveCurrentZhenxing(true);
            NewZhenxing();
        }

        private void btnDeleteZhen_Click(object sender, EventArgs e)
        {
            FormationInfo selectedInfo = listZheng.SelectedItem as FormationInfo;
            if (selectedInfo == null)
                return;

            // Removes the formation from both the store and the list, then empties the panel and
            // clears the editing name so the deleted formation is not saved again.
            m_User.Player.ZhenxingData.RemoveZhenxingInfo(selectedInfo.name);
            m_bListChanged = true;
            listZheng.Items.RemoveAt(listZheng.SelectedIndex);

            m_EditingZhenxingName = String.Empty;

            // 刷新英雄列表
            zhenxingUI.ClearHeroes();
            zhenxingUI.FoceDraw();
            RefreshHeroList();

            // 重新选一个阵型
            if (listZheng.Items.Count > 0)
            {
                // Reselecting raises the selection handler, which loads the new first formation
                // and refreshes the hero list.
                listZheng.SelectedIndex = 0;
            }
        }

        private void ArrangeDefaultZhenxing()
        {
            FormationInfo chezeck = zhenxingUI.BuildFormation();
            // Asks for confirmation only when the panel already holds heroes; an empty panel is
            // overwritten silently.
            if (chezeck != null && chezeck.PosVoList.Count > 0)
            {
                DialogResult result = MessageBox.Show("自动添加英雄将会重置当前阵型，你确定要自动添加吗？", "提示", MessageBoxButtons.YesNo);
                if (result != DialogResult.Yes)
                {
                    return;
                }
            }

            zhenxingUI.ClearHeroes();

            if (chezeck != null)
            {
                // Keeps the current formation's name on the refilled panel.
                zhenxingUI.ZhenxingName = chezeck.name;
            }

            lock (m_User.Player.HeroData.HeroList)
            {
                List<HeroVo> extraHeors = new List<HeroVo>();

                // 英雄列表前5个就是初始4个 + NPC，默认全部上阵
                for (int i = 0; i < 5; ++i)
                {
                    HeroVo heroVo = m_User.Player.HeroData.HeroList[i];
                    KingAssist.Config.HeroConfig2 heroConfig = m_User.Config.getHero(heroVo.nm);

                    // Heroes for which IsRightHero accepts 近程 are placed immediately, and the rest
                    // are queued and placed afterwards. For example, if heroes 0 and 3 pass, the
                    // placing order is 0, 3, 1, 2, 4.
                    if (HeroFilterFuc.IsRightHero("近程", heroConfig))
                    {
                        if (zhenxingUI.AddHeroVo(heroVo))
                        {
                            continue;
                        }
                        else
                        {
                            // AddHeroVo refusing a hero ends this pass; the queued heroes are
                            // still tried below.
                            break;
                        }
                    }

                    extraHeors.Add(heroVo);
                }

                foreach (HeroVo vero in extraHeors)
                {
                    // Stops at the first hero the panel refuses.
                    if (!zhenxingUI.AddHeroVo(vero))
                    {
                        break;
                    }
                }
            }

            RefreshHeroList();
            zhenxingUI.FoceDraw();
        }

        private void btnAutoArrangeHero_Click(object sender, EventArgs e)
        {
            ArrangeDefaultZhenxing();
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            FormationInfo zhenInfo = zhenxingUI.BuildFormation();
            if (zhenInfo == null)
            {
                MessageBox.Show("阵型不能为空");
                return;
            }
            if (String.IsNullOrEmpty(txtSaveName.Text))
            {
                MessageBox.Show("请输入阵型名称");
                return;
            }

            // For a stored formation, the old entry and its list item are removed, so save-as
            // renames rather than copies.
            if (!String.IsNullOrEmpty(m_EditingZhenxingName)) // 删除旧阵型
            {
                m_User.Player.ZhenxingData.RemoveZhenxingInfo(m_EditingZhenxingName);
                m_bListChanged = true;
                for (int i = listZheng.Items.Count - 1; i >= 0; --i)
                {
                    FormationInfo item = listZheng.Items[i] as FormationInfo;
                    if (item != null && item.name == m_EditingZhenxingName)
                    {
                        listZheng.Items.RemoveAt(i);
                    }
                }
            }

            zhenInfo.name = txtSaveName.Text.Trim();
            // If the new name already exists, SaveZhenxing overwrites that formation instead of
            // adding a list item.
            SaveZhenxing(zhenInfo);
            // Set before the selection change, so the selection handler's save step compares the
            // panel with the just-stored copy and finds nothing to save.
            m_EditingZhenxingName = zhenInfo.name;
            listZheng.SelectedItem = zhenInfo;

            return;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saves without a prompt; for a new formation it is stored under the text box or
            // default name.
            FormationInfo info = SaveCurrentZhenxing(false);
            if (info != null && info.name != m_EditingZhenxingName)
            {
                // The name is updated before SelectedItem is set, so the selection handler that
                // follows treats the saved formation as the one being edited and does not store it
                // again.
                m_EditingZhenxingName = info.name;
                listZheng.SelectedItem = info;
            }
        }
        #endregion Methods
    }
}
