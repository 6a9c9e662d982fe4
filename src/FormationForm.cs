/*
 * Runs a dialog for editing hero formations held in a FormationRegistry: the top list shows saved
 * formations, battleZhenUI1 shows the one being edited, and the lower list holds the player's
 * heroes not yet placed in it. The field m_EditingZhenxingName ties the panel to a registry entry,
 * and an empty value means the panel holds an unsaved new formation. Every move away from the
 * current formation (selecting another, adding a new one, closing) first calls
 * SaveCurrentZhenxing, and all writes go through _Zhengxing_Save_Create. Adding or deleting
 * entries sets m_bListChanged, and ZhenxingListChanged fires once on close if it was set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
	internal class FormationForm : Form, IHeroSelectionListener
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires each button, both lists and the Load event to their
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new Button();
			this.listHeros = new ListBox();
			this.listZheng = new ListBox();
			this.btnAddNewZhen = new Button();
			this.btnDeleteZhen = new Button();
			this.labelInfo = new Label();
			this.battleZhenUI1 = new FormationPanel();
			this.btnAutoArrangeHero = new Button();
			this.btnSave = new Button();
			this.btnSaveAs = new Button();
			this.txtSaveName = new TextBox();
			base.SuspendLayout();
			this.btnClose.Location = new Point(704, 351);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(84, 30);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "关闭";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += this.btnClose_Click;
			this.listHeros.FormattingEnabled = true;
			this.listHeros.Location = new Point(44, 173);
			this.listHeros.Name = "listHeros";
			this.listHeros.Size = new Size(152, 160);
			this.listHeros.TabIndex = 1;
			this.listHeros.DoubleClick += this.listHeros_DoubleClick;
			this.listZheng.FormattingEnabled = true;
			this.listZheng.Location = new Point(44, 12);
			this.listZheng.Name = "listZheng";
			this.listZheng.Size = new Size(152, 108);
			this.listZheng.TabIndex = 3;
			this.listZheng.SelectedValueChanged += this.listZheng_SelectedValueChanged;
			this.btnAddNewZhen.Location = new Point(218, 12);
			this.btnAddNewZhen.Name = "btnAddNewZhen";
			this.btnAddNewZhen.Size = new Size(75, 24);
			this.btnAddNewZhen.TabIndex = 4;
			this.btnAddNewZhen.Text = "添加阵型";
			this.btnAddNewZhen.UseVisualStyleBackColor = true;
			this.btnAddNewZhen.Click += this.btnAddNewZhen_Click;
			this.btnDeleteZhen.Location = new Point(319, 12);
			this.btnDeleteZhen.Name = "btnDeleteZhen";
			this.btnDeleteZhen.Size = new Size(75, 24);
			this.btnDeleteZhen.TabIndex = 5;
			this.btnDeleteZhen.Text = "删除阵型";
			this.btnDeleteZhen.UseVisualStyleBackColor = true;
			this.btnDeleteZhen.Click += this.btnDeleteZhen_Click;
			this.labelInfo.AutoSize = true;
			this.labelInfo.Location = new Point(215, 48);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new Size(27, 13);
			this.labelInfo.TabIndex = 7;
			this.labelInfo.Text = "Tips";
			this.battleZhenUI1.BackColor = Color.FromArgb(129, 118, 73);
			this.battleZhenUI1.Location = new Point(218, 73);
			this.battleZhenUI1.Name = "battleZhenUI1";
			this.battleZhenUI1.Size = new Size(556, 260);
			this.battleZhenUI1.TabIndex = 0;
			this.battleZhenUI1.Text = "FormationPanel";
			this.btnAutoArrangeHero.Location = new Point(121, 144);
			this.btnAutoArrangeHero.Name = "btnAutoArrangeHero";
			this.btnAutoArrangeHero.Size = new Size(75, 23);
			this.btnAutoArrangeHero.TabIndex = 8;
			this.btnAutoArrangeHero.Text = "自动添加";
			this.btnAutoArrangeHero.UseVisualStyleBackColor = true;
			this.btnAutoArrangeHero.Click += this.btnAutoArrangeHero_Click;
			this.btnSave.Location = new Point(421, 12);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(75, 24);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "保存阵型";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += this.btnSave_Click;
			this.btnSaveAs.Location = new Point(517, 12);
			this.btnSaveAs.Name = "btnSaveAs";
			this.btnSaveAs.Size = new Size(75, 24);
			this.btnSaveAs.TabIndex = 10;
			this.btnSaveAs.Text = "另存为";
			this.btnSaveAs.UseVisualStyleBackColor = true;
			this.btnSaveAs.Click += this.btnSaveAs_Click;
			this.txtSaveName.Location = new Point(598, 15);
			this.txtSaveName.Name = "txtSaveName";
			this.txtSaveName.Size = new Size(124, 20);
			this.txtSaveName.TabIndex = 11;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(817, 393);
			base.Controls.Add(this.txtSaveName);
			base.Controls.Add(this.btnSaveAs);
			base.Controls.Add(this.btnSave);
			base.Controls.Add(this.btnAutoArrangeHero);
			base.Controls.Add(this.labelInfo);
			base.Controls.Add(this.btnDeleteZhen);
			base.Controls.Add(this.btnAddNewZhen);
			base.Controls.Add(this.listZheng);
			base.Controls.Add(this.listHeros);
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.battleZhenUI1);
			base.Name = "FormationForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FormationForm";
			base.Load += this.BuzhenForm_Load;
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Raised at most once, from OnClosed, and only when a formation was added to or removed
		/// from the registry while the dialog was open.
		/// </summary>
		public event GameClient.VoidHandler ZhenxingListChanged;

		public FormationForm(GameClient _user, FormationRegistry zhenManager)
		{
			// Both are stored before InitializeComponent, so the Load handler and every click
			// handler can rely on them.
			this.m_User = _user;
			this.m_EditManager = zhenManager;
			this.InitializeComponent();
		}

		private void BuzhenForm_Load(object sender, EventArgs e)
		{
			this.battleZhenUI1.Init();
			this.battleZhenUI1.CtrlParentUI = this;
			object zhengxingListDict;
			// Holds the dictionary's monitor while enumerating it, so other code that locks the
			// same object cannot change it mid-loop.
			lock (zhengxingListDict = this.m_EditManager.ZhengxingListDict)
			{
				foreach (Formation current in this.m_EditManager.ZhengxingListDict.Values)
				{
					this.listZheng.Items.Add(current);
				}
			}
			// With no saved formations, the panel starts as a new one with a default name.
			// _NewZhengxingInfo adds nothing to the list, so the next check only selects when
			// saved formations were loaded.
			if (this.listZheng.Items.Count == 0)
			{
				this._NewZhengxingInfo();
			}
			if (this.listZheng.Items.Count > 0)
			{
				// Setting SelectedIndex raises SelectedValueChanged, which loads the first
				// formation into the panel.
				this.listZheng.SelectedIndex = 0;
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			this.SaveCurrentZhenxing(true);
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Updating an existing formation does not set m_bListChanged, so a session that only
			// edits existing entries raises no event.
			if (this.m_bListChanged && this.ZhenxingListChanged != null)
			{
				this.ZhenxingListChanged();
			}
			base.OnClosed(e);
		}

		private void listHeros_DoubleClick(object sender, EventArgs e)
		{
			HeroInfo heroInfo = this.listHeros.SelectedItem as HeroInfo;
			// The hero leaves the unused list only if the panel accepts it. A refused hero stays
			// where it was.
			if (heroInfo != null && this.battleZhenUI1.AddHeroVo(heroInfo))
			{
				this.battleZhenUI1.FoceDraw();
				this.listHeros.Items.Remove(heroInfo);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// Puts the hero back at the top of the list of heroes not placed in the formation.
		/// </summary>
		public void OnHeroSelected(HeroInfo hVo)
		{
			this.listHeros.Items.Insert(0, hVo);
		}

		public void OnInfoReceived(string strInfo)
		{
			this.labelInfo.Text = strInfo;
		}

		private void btnSaveZhen_Click(object sender, EventArgs e)
		{
			Formation zhengxing = this.battleZhenUI1.BuildSaveData();
			if (zhengxing == null)
			{
				MessageBox.Show("阵型不能为空");
				return;
			}
			if (string.IsNullOrEmpty(this.m_EditingZhenxingName))
			{
				if (string.IsNullOrEmpty(this.txtSaveName.Text))
				{
					MessageBox.Show("请输入阵型名称");
				}
				else
				{
					zhengxing.name = this.txtSaveName.Text.Trim();
					this._Zhengxing_Save_Create(zhengxing);
					this.listZheng.SelectedItem = zhengxing;
					this.m_EditingZhenxingName = zhengxing.name;
				}
			}
			else
			{
				zhengxing.name = this.m_EditingZhenxingName;
				this._Zhengxing_Save_Create(zhengxing);
			}
		}

		/// <summary>
		/// Returns the formation built from the panel, or null if it is empty or the user declines
		/// the prompt. With no editing name, a non-empty panel is saved under the text box name, or
		/// under the first free default name if the box is empty. With an editing name, it is
		/// written back only when it differs from the stored copy.
		/// </summary>
		private Formation SaveCurrentZhenxing(bool bPrompt)
		{
			Formation currentZhengxingInfo = this.battleZhenUI1.BuildSaveData();
			if (string.IsNullOrEmpty(this.m_EditingZhenxingName))
			{
				if (currentZhengxingInfo != null)
				{
					if (bPrompt)
					{
						if (MessageBox.Show("当前阵型需要保存吗？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
						{
							return null;
						}
					}
					if (string.IsNullOrEmpty(this.txtSaveName.Text))
					{
						currentZhengxingInfo.name = this._GetDefaultZhenxingName();
					}
					else
					{
						currentZhengxingInfo.name = this.txtSaveName.Text.Trim();
					}
					this._Zhengxing_Save_Create(currentZhengxingInfo);
				}
			}
			else
			{
				Formation zhenxingInfo = this.m_EditManager.GetFormation(this.m_EditingZhenxingName);
				if (currentZhengxingInfo != null && !zhenxingInfo.IsSameFormation(currentZhengxingInfo))
				{
					this._Zhengxing_Save_Create(currentZhengxingInfo);
				}
			}
			return currentZhengxingInfo;
		}

		/// <summary>
		/// Keyed by name: an existing name only updates the registry entry and leaves the list item
		/// and m_bListChanged untouched, while a new name is stored, flagged and appended to
		/// listZheng.
		/// </summary>
		private void _Zhengxing_Save_Create(Formation newInfo)
		{
			Formation zhenxingInfo = this.m_EditManager.GetFormation(newInfo.name);
			if (zhenxingInfo != null)
			{
				this.m_EditManager.UpdateZhenxingInfo(newInfo);
				return;
			}
			this.m_EditManager.SaveFormation(newInfo);
			this.m_bListChanged = true;
			this.listZheng.Items.Add(newInfo);
		}

		private void _NewZhengxingInfo()
		{
			this.txtSaveName.Text = this._GetDefaultZhenxingName();
			this.battleZhenUI1.ClearFormation();
			this.battleZhenUI1.FoceDraw();
			this.m_EditingZhenxingName = string.Empty;
			this.UpdateNoUseHeroList();
		}

		/// <summary>
		/// Tries the numbered names from 1 upward and returns the first one the registry lacks. For
		/// example, if names 1 and 2 are taken, it returns name 3.
		/// </summary>
		private string _GetDefaultZhenxingName()
		{
			string result = string.Empty;
			int num = 1;
			while (true)
			{
				string text = string.Format("阵容{0}", num);
				if (this.m_EditManager.GetFormation(text) == null)
				{
					result = text;
					break;
				}
				num++;
			}
			return result;
		}

		/// <summary>
		/// Places each slot's hero at its x,y cell. A slot whose index matches none of the player's
		/// heroes is skipped.
		/// </summary>
		private void DisplayZhengxingInfo(Formation zhenInfo)
		{
			this.battleZhenUI1.ClearFormation();
			this.battleZhenUI1.ChiefHeroIndex = zhenInfo.chief;
			this.battleZhenUI1.ZhenxingName = zhenInfo.name;
			foreach (HeroSlotVo current in zhenInfo.PosVoList)
			{
				HeroInfo heroInfo = this.m_User.Player.DataManager.FindById(current.index);
				if (heroInfo != null)
				{
					this.battleZhenUI1.SetHeroAt(heroInfo, current.x, current.y);
				}
			}
			this.battleZhenUI1.FoceDraw();
		}

		/// <summary>
		/// Rebuilds the unused list: every owned hero whose idx equals no slot index in the panel's
		/// current formation. The ownership list is locked for the whole scan.
		/// </summary>
		private void UpdateNoUseHeroList()
		{
			this.listHeros.Items.Clear();
			Formation currentZhengxingInfo = this.battleZhenUI1.BuildSaveData();
			object pvtOwnHerosList;
			lock (pvtOwnHerosList = this.m_User.Player.DataManager.Heroes)
			{
				foreach (HeroInfo current in this.m_User.Player.DataManager.Heroes)
				{
					bool flag2 = false;
					if (currentZhengxingInfo != null)
					{
						using (List<HeroSlotVo>.Enumerator enumerator2 = currentZhengxingInfo.PosVoList.GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								HeroSlotVo current2 = enumerator2.Current;
								if (current.idx == current2.index)
								{
									flag2 = true;
									break;
								}
							}
						}
					}
					if (!flag2)
					{
						this.listHeros.Items.Add(current);
					}
				}
			}
		}

		private void listZheng_SelectedValueChanged(object sender, EventArgs e)
		{
			Formation zhengxing = this.listZheng.SelectedItem as Formation;
			if (zhengxing != null)
			{
				// The old formation must be saved before m_EditingZhenxingName is overwritten, or
				// its panel contents would be compared and stored under the newly selected name.
				this.SaveCurrentZhenxing(true);
				this.m_EditingZhenxingName = zhengxing.name;
				Formation zhenxingInfo = this.m_EditManager.GetFormation(this.m_EditingZhenxingName);
				if (zhenxingInfo != null)
				{
					this.DisplayZhengxingInfo(zhenxingInfo);
				}
				else
				{
					// The list entry has no registry entry, so the panel is left empty but keeps
					// the selected name.
					this.battleZhenUI1.ClearFormation();
					this.battleZhenUI1.ZhenxingName = this.m_EditingZhenxingName;
				}
				this.UpdateNoUseHeroList();
			}
		}

		private void btnAddNewZhen_Click(object sender, EventArgs e)
		{
			this.SaveCurrentZhenxing(true);
			this._NewZhengxingInfo();
		}

		private void btnDeleteZhen_Click(object sender, EventArgs e)
		{
			Formation zhengxing = this.listZheng.SelectedItem as Formation;
			if (zhengxing != null)
			{
				this.m_EditManager.RemoveFormation(zhengxing.name);
				this.m_bListChanged = true;
				this.listZheng.Items.RemoveAt(this.listZheng.SelectedIndex);
				// The editing name is cleared before selecting another entry, because that
				// selection runs SaveCurrentZhenxing, which must not look up the deleted name.
				this.m_EditingZhenxingName = string.Empty;
				this.battleZhenUI1.ClearFormation();
				this.battleZhenUI1.FoceDraw();
				this.UpdateNoUseHeroList();
				if (this.listZheng.Items.Count > 0)
				{
					this.listZheng.SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Asks for confirmation only when the panel already holds heroes. It then refills from the
		/// player's first five owned heroes: those passing the filter check are added at once, and
		/// the rest afterwards. For example, with A and C passing and B and D not, the order is A,
		/// C, B, D. Adding stops at the first hero the panel refuses.
		/// </summary>
		private void ArrangeDefaultZhenxing()
		{
			Formation currentZhengxingInfo = this.battleZhenUI1.BuildSaveData();
			if (currentZhengxingInfo != null && currentZhengxingInfo.PosVoList.Count > 0 && MessageBox.Show("自动添加英雄将会重置当前阵型，你确定要自动添加吗？", "提示", MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}
			this.battleZhenUI1.ClearFormation();
			if (currentZhengxingInfo != null)
			{
				// Keeps the name of the formation being replaced, since ClearFormation empties the
				// panel.
				this.battleZhenUI1.ZhenxingName = currentZhengxingInfo.name;
			}
			object pvtOwnHerosList;
			lock (pvtOwnHerosList = this.m_User.Player.DataManager.Heroes)
			{
				List<HeroInfo> list = new List<HeroInfo>();
				for (int i = 0; i < HeroTeamVo.MaxHeroCount && i < this.m_User.Player.DataManager.Heroes.Count; i++)
				{
					HeroInfo heroInfo = this.m_User.Player.DataManager.Heroes[i];
					HeroConfig heroConfig = this.m_User.Config.getHero(heroInfo.nm);
					if (HeroFilterFuc.IsRightHero("近程", heroConfig))
					{
						if (!this.battleZhenUI1.AddHeroVo(heroInfo))
						{
							break;
						}
					}
					else
					{
						list.Add(heroInfo);
					}
				}
				foreach (HeroInfo current in list)
				{
					if (!this.battleZhenUI1.AddHeroVo(current))
					{
						break;
					}
				}
			}
			this.UpdateNoUseHeroList();
			this.battleZhenUI1.FoceDraw();
		}

		private void btnAutoArrangeHero_Click(object sender, EventArgs e)
		{
			this.ArrangeDefaultZhenxing();
		}

		private void btnSaveAs_Click(object sender, EventArgs e)
		{
			Formation currentZhengxingInfo = this.battleZhenUI1.BuildSaveData();
			if (currentZhengxingInfo == null)
			{
				MessageBox.Show("阵型不能为空");
				return;
			}
			if (string.IsNullOrEmpty(this.txtSaveName.Text))
			{
				MessageBox.Show("请输入阵型名称");
				return;
			}
			// Save-as on an existing formation acts as a rename: the old entry leaves both the
			// registry and the list before the copy is stored under the new name.
			if (!string.IsNullOrEmpty(this.m_EditingZhenxingName))
			{
				this.m_EditManager.RemoveFormation(this.m_EditingZhenxingName);
				this.m_bListChanged = true;
				for (int i = 0; i < this.listZheng.Items.Count; i++)
				{
					Formation listItem = this.listZheng.Items[i] as Formation;
					if (listItem != null && listItem.name == this.m_EditingZhenxingName)
					{
						this.listZheng.Items.RemoveAt(i);
						break;
					}
				}
			}
			currentZhengxingInfo.name = this.txtSaveName.Text.Trim();
			this._Zhengxing_Save_Create(currentZhengxingInfo);
			// Set before the selection, so the selection handler's save step compares against the
			// copy just stored under the new name.
			this.m_EditingZhenxingName = currentZhengxingInfo.name;
			this.listZheng.SelectedItem = currentZhengxingInfo;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Formation zhengxing = this.SaveCurrentZhenxing(false);
			// A differing name means SaveCurrentZhenxing just created a new entry, so the dialog
			// adopts it and selects it in the list.
			if (zhengxing != null && zhengxing.name != this.m_EditingZhenxingName)
			{
				this.m_EditingZhenxingName = zhengxing.name;
				this.listZheng.SelectedItem = zhengxing;
			}
		}

		private IContainer components;

		private Button btnClose;

		private FormationPanel battleZhenUI1;

		private ListBox listHeros;

		private ListBox listZheng;

		private Button btnAddNewZhen;

		private Button btnDeleteZhen;

		private Label labelInfo;

		private Button btnAutoArrangeHero;

		private Button btnSave;

		private Button btnSaveAs;

		private TextBox txtSaveName;

		private GameClient m_User;

		/// <summary>
		/// Registry name of the formation shown in the panel. Empty or null means the panel holds a
		/// new, unsaved formation.
		/// </summary>
		private string m_EditingZhenxingName;

		/// <summary>
		/// Set whenever a formation is added to or removed from the registry, and read in OnClosed.
		/// </summary>
		private bool m_bListChanged;

		private FormationRegistry m_EditManager;
	}
}
