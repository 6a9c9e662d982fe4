/*
 * Binds the escort and raid settings controls to one CActionEscort worker, which SetUser creates
 * once for the given GameClient. Most event handlers write a control's value straight into a field
 * or list on that worker, so the worker always holds the live settings. LoadUISetting restores the
 * settings through the client, and LoadFromXml writes the current state back into an XmlDocument
 * under the TabName section. The escort formation order is kept twice, as lsvEscortZhenxing rows
 * and as m_WorkEscort.ZhenxingSortList entries, and the up, down and delete buttons rely on the
 * same index pointing at the same formation in both. The white and black player lists are mirrored
 * the same way in lstWhite and lstBlack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using KingAssist.Game;

namespace KingAssist
{
	internal class PageEscort : UserControl, ISubPage
	{
		private IContainer components = null;

		private CheckBox chkAutoYunbiao;

		private ComboBox combQulity;

		private Label label1;

		private Label label2;

		private NumberTextBox txtSilverRefresh;

		private NumberTextBox txtGoldRefresh;

		private Label label3;

		private GroupBox groupBox1;

		private Label label4;

		private ListView lsvEscortZhenxing;

		private ColumnHeader columnHeader4;

		private ColumnHeader columnHeader5;

		private Button btnDown;

		private Button btnDel;

		private Button btnUp;

		private Panel panelControl;

		private Button btnBuzhen;

		private CheckBox chkNoQualityStop;

		private CheckBox chkJiebiao;

		private GroupBox groupBox2;

		private Button btnJiebiaoBuzhen;

		private ComboBox combJiebiaoBuzhen;

		private Label label6;

		private CheckBox chkFightWhiteList;

		private CheckBox chkAvoidCountry;

		private Label label5;

		private CheckBox chkBlackList;

		private Button btnAddBlack;

		private TextBox txtBlack;

		private Label label7;

		private Button btnAddWhite;

		private TextBox txtWhite;

		private ListBox lstWhite;

		private ListBox lstBlack;

		private Label label8;

		private ComboBox combJiebiaoQuality;

		private Button btnRemoveBlack;

		private Button btnRemoveWhite;

		private Button btnEnemy2White;

		private Button btnClearBlack;

		private Button btnClearWhite;

		private Button btnEnemy2Black;

		private ToolTip m_TipsCtrl;

		/// <summary>
		/// Controls whose values are saved and restored by LoadControlSettings and
		/// SaveControlSettings. The list is built in the Load event, so that event must run before
		/// SetUser reaches LoadUISetting. The two auto switches and the nickname boxes are not in
		/// it, so they are not restored.
		/// </summary>
		private List<Control> m_UIList;

		/// <summary>
		/// Makes the setup in SetUser run only once; later calls with another client change
		/// nothing.
		/// </summary>
		private bool m_bInited;

		private CActionEscort m_WorkEscort;

		private GameClient m_Player;

		private bool m_bLoading = true;

		/// <summary>
		/// Also serves as the section key for every stored setting of this page.
		/// </summary>
		public string TabName
		{
			get
			{
				return "镖行四海";
			}
		}

		/// <summary>
		/// Formation items show their tip text. The "最强战力" string entry, or no selection, clears
		/// the tooltip.
		/// </summary>
		private void UpdateZhenxingTips(ComboBox comb)
		{
			Formation zhenXing = comb.SelectedItem as Formation;
			if (zhenXing != null)
			{
				this.m_TipsCtrl.SetToolTip(comb, zhenXing.GetTipsText(this.m_Player));
			}
			else
			{
				this.m_TipsCtrl.SetToolTip(comb, string.Empty);
			}
		}

		public PageEscort()
		{
			this.InitializeComponent();
		}

		private void PageEscort_Load(object sender, EventArgs e)
		{
			this.m_UIList = new List<Control>();
			this.m_UIList.Add(this.txtSilverRefresh);
			this.m_UIList.Add(this.txtGoldRefresh);
			this.m_UIList.Add(this.combQulity);
			this.m_UIList.Add(this.chkNoQualityStop);
			this.m_UIList.Add(this.combJiebiaoBuzhen);
			this.m_UIList.Add(this.chkAvoidCountry);
			this.m_UIList.Add(this.chkFightWhiteList);
			this.m_UIList.Add(this.chkBlackList);
			this.m_UIList.Add(this.combJiebiaoQuality);
			this.m_TipsCtrl = new ToolTip();
			this.m_TipsCtrl.IsBalloon = false;
		}

		/// <summary>
		/// Filling the quality combos and setting SelectedIndex fires their SelectedIndexChanged
		/// handlers, which copy the index into the worker. LoadUISetting then runs and may
		/// overwrite those defaults with stored values. If "紫色" is not in ESCORT_QUALITY, IndexOf
		/// gives -1 and the combo is left with no selection.
		/// </summary>
		public void SetUser(GameClient _user)
		{
			this.m_bLoading = true;
			if (!this.m_bInited)
			{
				this.m_Player = _user;
				this.m_bInited = true;
				this.m_WorkEscort = new CActionEscort(this.m_Player);
				this.combQulity.Items.AddRange(this.m_WorkEscort.ESCORT_QUALITY.ToArray());
				this.combQulity.SelectedIndex = this.m_WorkEscort.ESCORT_QUALITY.IndexOf("紫色");
				this.combJiebiaoQuality.Items.AddRange(this.m_WorkEscort.ESCORT_QUALITY.ToArray());
				this.combJiebiaoQuality.SelectedIndex = this.m_WorkEscort.ESCORT_QUALITY.IndexOf("紫色");
				this.LoadUISetting();
				this.m_Player.NewEscortStarted += new GameClient.VoidHandler(this.m_WorkEscort.OnEscortStarted);
			}
			this.m_bLoading = false;
		}

		/// <summary>
		/// Formations are loaded into EscortZhenManager first because LoadZhenxingSetting resolves
		/// the stored order through that manager. Each list string is split on '#', so "a#b" adds
		/// two names to both the worker list and the list box.
		/// </summary>
		public void LoadUISetting()
		{
			this.m_Player.LoadBuzhenInfo(this.m_WorkEscort.EscortZhenManager, "EscortZhen");
			this.m_Player.LoadControlSettings(this.TabName, this.m_UIList);
			string setting = this.m_Player.GetSetting(this.TabName, "ZhenxingSort");
			if (!string.IsNullOrEmpty(setting))
			{
				this.LoadZhenxingSetting(setting);
			}
			this.RefreshJiebiaoFormations();
			string setting2 = this.m_Player.GetSetting(this.TabName, "WhiteList");
			if (!string.IsNullOrEmpty(setting2))
			{
				string[] array = setting2.Split(new char[]
				{
					'#'
				});
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string item = array2[i];
					this.m_WorkEscort.WhiteList.Add(item);
					this.lstWhite.Items.Add(item);
				}
			}
			string setting3 = this.m_Player.GetSetting(this.TabName, "BlackList");
			if (!string.IsNullOrEmpty(setting3))
			{
				string[] array3 = setting3.Split(new char[]
				{
					'#'
				});
				string[] array4 = array3;
				for (int j = 0; j < array4.Length; j++)
				{
					string item2 = array4[j];
					this.m_WorkEscort.BlackList.Add(item2);
					this.lstBlack.Items.Add(item2);
				}
			}
		}

		/// <summary>
		/// The stored order is '|'-separated formation names; names the manager cannot resolve are
		/// dropped. Formations that are in the manager but missing from the stored order are
		/// appended after it. For example, stored "A|C" with A, B and C in the manager gives A, C,
		/// B.
		/// </summary>
		private void LoadZhenxingSetting(string strSetting)
		{
			this.lsvEscortZhenxing.Items.Clear();
			string[] array = strSetting.Split(new char[]
			{
				'|'
			});
			string[] array2 = array;
			ListViewItem listViewItem;
			for (int i = 0; i < array2.Length; i++)
			{
				string text = array2[i];
				Formation zhenxingResponseVo = this.m_WorkEscort.EscortZhenManager.GetFormation(text);
				if (zhenxingResponseVo != null)
				{
					this.m_WorkEscort.ZhenxingSortList.Add(zhenxingResponseVo.name);
					listViewItem = new ListViewItem();
					listViewItem.Tag = zhenxingResponseVo;
					this.UpdateZhenxingLvItem(listViewItem);
					this.lsvEscortZhenxing.Items.Add(listViewItem);
				}
			}
			// Locked while enumerating, because the dictionary is shared with the manager's owner.
			lock (this.m_WorkEscort.EscortZhenManager.ZhengxingListDict)
			{
				foreach (Formation current in this.m_WorkEscort.EscortZhenManager.ZhengxingListDict.Values)
				{
					if (!this.m_WorkEscort.ZhenxingSortList.Contains(current.name))
					{
						this.m_WorkEscort.ZhenxingSortList.Add(current.name);
						ListViewItem listViewItem2 = new ListViewItem();
						listViewItem2.Tag = current;
						this.UpdateZhenxingLvItem(listViewItem2);
						this.lsvEscortZhenxing.Items.Add(listViewItem2);
					}
				}
			}
		}

		/// <summary>
		/// Despite its name, this writes the current state into xmlDoc. Lists that are empty are
		/// not written, so the next load finds no key and starts with an empty list.
		/// </summary>
		public void LoadFromXml(System.Xml.XmlDocument xmlDoc)
		{
			this.m_Player.SaveControlSettings(xmlDoc, this.TabName, this.m_UIList);
			this.m_Player.SaveBuzhenInfo(xmlDoc, this.m_WorkEscort.EscortZhenManager, "EscortZhen");
			if (this.m_WorkEscort.ZhenxingSortList.Count > 0)
			{
				string value = string.Join("|", this.m_WorkEscort.ZhenxingSortList.ToArray());
				this.m_Player.SetSetting(xmlDoc, this.TabName, "ZhenxingSort", value);
			}
			if (this.m_WorkEscort.WhiteList.Count > 0)
			{
				string value2 = string.Join("#", this.m_WorkEscort.WhiteList.ToArray());
				this.m_Player.SetSetting(xmlDoc, this.TabName, "WhiteList", value2);
			}
			if (this.m_WorkEscort.BlackList.Count > 0)
			{
				string value3 = string.Join("#", this.m_WorkEscort.BlackList.ToArray());
				this.m_Player.SetSetting(xmlDoc, this.TabName, "BlackList", value3);
			}
		}

		/// <summary>
		/// The handler is removed using a new delegate with the same target and method, which
		/// matches the one added in SetUser.
		/// </summary>
		public void OnExit()
		{
			this.m_Player.NewEscortStarted -= new GameClient.VoidHandler(this.m_WorkEscort.OnEscortStarted);
			this.m_UIList.Clear();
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

		/// <summary>
		/// Always false.
		/// </summary>
		public bool CanExit()
		{
			return false;
		}

		/// <summary>
		/// Index 0 is always the "最强战力" string, and the JiebiaoZhenManager formations follow it.
		/// The old index is kept only while it is still in range: with an old index of 3 and only
		/// two formations (count 3), the selection falls back to 0. The choice is made by position,
		/// so if the formations change, the same index may point to a different formation.
		/// </summary>
		public void RefreshJiebiaoFormations()
		{
			int selectedIndex = this.combJiebiaoBuzhen.SelectedIndex;
			// Clearing resets SelectedIndex to -1, so the reassignment below fires
			// SelectedIndexChanged and refreshes CustomFormation.
			this.combJiebiaoBuzhen.Items.Clear();
			this.combJiebiaoBuzhen.Items.Add("最强战力");
			lock (this.m_Player.Player.Formations.ZhengxingListDict)
			{
				foreach (Formation zhenxingResponseVo in this.m_Player.Player.Formations.ZhengxingListDict.Values)
				{
					this.combJiebiaoBuzhen.Items.Add(zhenxingResponseVo);
				}
			}
			if (selectedIndex >= 0 && selectedIndex < this.combJiebiaoBuzhen.Items.Count)
			{
				this.combJiebiaoBuzhen.SelectedIndex = selectedIndex;
			}
			else
			{
				this.combJiebiaoBuzhen.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// A new ListViewItem has exactly one subitem, so the first branch fills the name and adds
		/// the hero column. Items that already have subitems are overwritten in place.
		/// </summary>
		private void UpdateZhenxingLvItem(ListViewItem lvItem)
		{
			Formation zhenxingResponseVo = lvItem.Tag as Formation;
			if (zhenxingResponseVo != null)
			{
				if (lvItem.SubItems.Count == 1)
				{
					lvItem.SubItems[0].Text = zhenxingResponseVo.name;
					lvItem.SubItems.Add(zhenxingResponseVo.GetHeroNames(this.m_Player));
				}
				else
				{
					int num = 0;
					lvItem.SubItems[num++].Text = zhenxingResponseVo.name;
					lvItem.SubItems[num++].Text = zhenxingResponseVo.GetHeroNames(this.m_Player);
				}
			}
		}

		/// <summary>
		/// The panel holding the up, delete and down buttons floats just right of the two columns
		/// on the selected row. Row bounds are relative to the list view, so adding Left and Top
		/// moves them into groupBox1 coordinates. Example: X = 0 + 93 + 241 + 22 = 356. Any change
		/// of selection hides the panel first.
		/// </summary>
		private void lsvEscortZhenxing_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			ListViewItem item = e.Item;
			this.panelControl.Visible = false;
			if (item != null && e.IsSelected && e.ItemIndex >= 0 && e.ItemIndex < this.lsvEscortZhenxing.Items.Count)
			{
				this.lsvEscortZhenxing.Items.IndexOf(item);
				Rectangle bounds = item.Bounds;
				Rectangle rectangle = new Rectangle(bounds.X + this.lsvEscortZhenxing.Columns[0].Width + this.lsvEscortZhenxing.Columns[1].Width, bounds.Y, this.panelControl.Width, bounds.Height);
				rectangle.Y += this.lsvEscortZhenxing.Top;
				rectangle.X += this.lsvEscortZhenxing.Left;
				this.panelControl.Bounds = rectangle;
				this.panelControl.Visible = true;
				this.panelControl.BringToFront();
			}
		}

		private void lsvEscortZhenxing_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
		}

		private void chkAutoYunbiao_CheckedChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.SetAutoEscort(this.chkAutoYunbiao.Checked);
		}

		/// <summary>
		/// The change handler is attached only while the modal dialog is open.
		/// </summary>
		private void btnBuzhen_Click(object sender, EventArgs e)
		{
			FormationForm frmZhenxing = new FormationForm(this.m_Player, this.m_WorkEscort.EscortZhenManager);
			frmZhenxing.ZhenxingListChanged += new GameClient.VoidHandler(this.buzhenDlg_ZhenxingListChanged);
			frmZhenxing.ShowDialog(this);
			frmZhenxing.ZhenxingListChanged -= new GameClient.VoidHandler(this.buzhenDlg_ZhenxingListChanged);
		}

		/// <summary>
		/// Rebuilds the rows from ZhenxingSortList so that rows and list entries line up index by
		/// index again. It first drops names the manager no longer resolves, walking backwards so
		/// RemoveAt does not shift entries not yet visited. It then appends formations that are new
		/// to the manager.
		/// </summary>
		private void buzhenDlg_ZhenxingListChanged()
		{
			this.lsvEscortZhenxing.Items.Clear();
			lock (this.m_WorkEscort.ZhenxingSortList)
			{
				for (int i = this.m_WorkEscort.ZhenxingSortList.Count - 1; i >= 0; i--)
				{
					Formation zhenXingById = this.m_WorkEscort.EscortZhenManager.GetFormation(this.m_WorkEscort.ZhenxingSortList[i]);
					if (zhenXingById == null)
					{
						this.m_WorkEscort.ZhenxingSortList.RemoveAt(i);
					}
				}
				foreach (string current in this.m_WorkEscort.ZhenxingSortList)
				{
					Formation zhenXingById2 = this.m_WorkEscort.EscortZhenManager.GetFormation(current);
					if (zhenXingById2 != null)
					{
						ListViewItem listViewItem = new ListViewItem();
						listViewItem.Tag = zhenXingById2;
						this.UpdateZhenxingLvItem(listViewItem);
						this.lsvEscortZhenxing.Items.Add(listViewItem);
					}
				}
			}
			lock (this.m_WorkEscort.EscortZhenManager.ZhengxingListDict)
			{
				foreach (Formation current2 in this.m_WorkEscort.EscortZhenManager.ZhengxingListDict.Values)
				{
					if (!this.m_WorkEscort.ZhenxingSortList.Contains(current2.name))
					{
						this.m_WorkEscort.ZhenxingSortList.Add(current2.name);
						ListViewItem listViewItem2 = new ListViewItem();
						listViewItem2.Tag = current2;
						this.UpdateZhenxingLvItem(listViewItem2);
						this.lsvEscortZhenxing.Items.Add(listViewItem2);
					}
				}
			}
		}

		/// <summary>
		/// TryParse sets the out field to 0 when parsing fails, so empty text means 0.
		/// </summary>
		private void txtSilverRefresh_TextChanged(object sender, EventArgs e)
		{
			int.TryParse(this.txtSilverRefresh.Text, out this.m_WorkEscort.MaxSilverRefreshTime);
		}

		private void txtGoldRefresh_TextChanged(object sender, EventArgs e)
		{
			int.TryParse(this.txtGoldRefresh.Text, out this.m_WorkEscort.MaxGoldRefreshTime);
		}

		/// <summary>
		/// Stores the position in ESCORT_QUALITY, or -1 when nothing is selected.
		/// </summary>
		private void combQulity_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.NeedQualityId = this.combQulity.SelectedIndex;
		}

		/// <summary>
		/// Only the first selected row moves. The row and its ZhenxingSortList entry swap at the
		/// same indices, which keeps the two collections aligned.
		/// </summary>
		private void btnUp_Click(object sender, EventArgs e)
		{
			if (this.lsvEscortZhenxing.SelectedIndices.Count != 0)
			{
				int num = this.lsvEscortZhenxing.SelectedIndices[0];
				if (num > 0)
				{
					ListViewItem value = this.lsvEscortZhenxing.Items[num];
					this.lsvEscortZhenxing.Items.RemoveAt(num);
					this.lsvEscortZhenxing.Items.Insert(num - 1, value);
					string value2 = this.m_WorkEscort.ZhenxingSortList[num];
					this.m_WorkEscort.ZhenxingSortList.RemoveAt(num);
					this.m_WorkEscort.ZhenxingSortList.Insert(num - 1, value2);
				}
			}
		}

		/// <summary>
		/// The bound uses the sort list count, which matches the row count while the two stay
		/// aligned.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			if (this.lsvEscortZhenxing.SelectedIndices.Count != 0)
			{
				int num = this.lsvEscortZhenxing.SelectedIndices[0];
				if (num < this.m_WorkEscort.ZhenxingSortList.Count - 1)
				{
					ListViewItem value = this.lsvEscortZhenxing.Items[num];
					this.lsvEscortZhenxing.Items.RemoveAt(num);
					this.lsvEscortZhenxing.Items.Insert(num + 1, value);
					string value2 = this.m_WorkEscort.ZhenxingSortList[num];
					this.m_WorkEscort.ZhenxingSortList.RemoveAt(num);
					this.m_WorkEscort.ZhenxingSortList.Insert(num + 1, value2);
				}
			}
		}

		/// <summary>
		/// After confirmation, the row, its sort entry and the formation in EscortZhenManager are
		/// all removed by the same index and name.
		/// </summary>
		private void btnDel_Click(object sender, EventArgs e)
		{
			if (this.lsvEscortZhenxing.SelectedIndices.Count != 0)
			{
				if (MessageBox.Show("确定要删除该阵型吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					int num = this.lsvEscortZhenxing.SelectedIndices[0];
					this.lsvEscortZhenxing.Items.RemoveAt(num);
					string text = this.m_WorkEscort.ZhenxingSortList[num];
					this.m_WorkEscort.ZhenxingSortList.RemoveAt(num);
					this.m_WorkEscort.EscortZhenManager.RemoveFormation(text);
				}
			}
		}

		private void chkNoQualityStop_CheckedChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.StopIfNoQuality = this.chkNoQualityStop.Checked;
		}

		/// <summary>
		/// m_MessageEscort.worldInfo() is called only when raiding is being switched on, and before
		/// the worker is told.
		/// </summary>
		private void chkJiebiao_CheckedChanged(object sender, EventArgs e)
		{
			if (this.chkJiebiao.Checked)
			{
				this.m_Player.m_MessageEscort.worldInfo();
			}
			this.m_WorkEscort.SetAutoJiebiao(this.chkJiebiao.Checked);
		}

		private void chkAvoidCountry_CheckedChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.NotFightCountry = this.chkAvoidCountry.Checked;
		}

		private void chkFightWhiteList_CheckedChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.WhiteOnly = this.chkFightWhiteList.Checked;
		}

		/// <summary>
		/// The name is trimmed; empty text and names already on the list are ignored.
		/// </summary>
		private void btnAddWhite_Click(object sender, EventArgs e)
		{
			string text = this.txtWhite.Text.Trim();
			if (!string.IsNullOrEmpty(text) && !this.m_WorkEscort.WhiteList.Contains(text))
			{
				this.m_WorkEscort.WhiteList.Add(text);
				this.lstWhite.Items.Add(text);
			}
		}

		/// <summary>
		/// Removes the selected name from both the worker list and the list box; nothing happens
		/// with no selection.
		/// </summary>
		private void btnRemoveWhite_Click(object sender, EventArgs e)
		{
			string text = this.lstWhite.SelectedItem as string;
			if (!string.IsNullOrEmpty(text))
			{
				if (this.m_WorkEscort.WhiteList.Contains(text))
				{
					this.m_WorkEscort.WhiteList.Remove(text);
					this.lstWhite.Items.Remove(text);
				}
			}
		}

		private void chkBlackList_CheckedChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.NoBlack = this.chkBlackList.Checked;
		}

		private void btnAddBlack_Click(object sender, EventArgs e)
		{
			string text = this.txtBlack.Text.Trim();
			if (!string.IsNullOrEmpty(text) && !this.m_WorkEscort.BlackList.Contains(text))
			{
				this.m_WorkEscort.BlackList.Add(text);
				this.lstBlack.Items.Add(text);
			}
		}

		private void btnRemoveBlack_Click(object sender, EventArgs e)
		{
			string text = this.lstBlack.SelectedItem as string;
			if (!string.IsNullOrEmpty(text))
			{
				if (this.m_WorkEscort.BlackList.Contains(text))
				{
					this.m_WorkEscort.BlackList.Remove(text);
					this.lstBlack.Items.Remove(text);
				}
			}
		}

		/// <summary>
		/// Index 0 sets CustomFormation to null. A formation entry stores its GetSaveRequest
		/// result. At -1, after the combo is cleared, SelectedItem is null and CustomFormation
		/// keeps its old value.
		/// </summary>
		private void combJiebiaoBuzhen_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.combJiebiaoBuzhen.SelectedIndex == 0)
			{
				this.m_WorkEscort.CustomFormation = null;
			}
			else
			{
				Formation zhenxingResponseVo = this.combJiebiaoBuzhen.SelectedItem as Formation;
				if (zhenxingResponseVo != null)
				{
					this.m_WorkEscort.CustomFormation = zhenxingResponseVo.GetSaveRequest();
				}
			}
			this.UpdateZhenxingTips(sender as ComboBox);
		}

		/// <summary>
		/// Opens the formation editor modally on the player's JiebiaoZhenManager, whose formations
		/// fill combJiebiaoBuzhen.
		/// </summary>
		private void btnJiebiaoBuzhen_Click(object sender, EventArgs e)
		{
			FormationForm frmZhenxing = new FormationForm(this.m_Player, this.m_Player.Player.Formations);
			frmZhenxing.ZhenxingListChanged += new GameClient.VoidHandler(this.m_Player.TopForm.m_EscortPage.buzhenDlg_ZhenxingListChanged);
			frmZhenxing.ShowDialog(this);
			frmZhenxing.ZhenxingListChanged -= new GameClient.VoidHandler(this.m_Player.TopForm.m_EscortPage.buzhenDlg_ZhenxingListChanged);
		}

		private void combJiebiaoQuality_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.m_WorkEscort.NeedJiebiaoQualityId = this.combJiebiaoQuality.SelectedIndex;
		}

		/// <summary>
		/// Asks for confirmation only when the list is not empty, then clears both the worker list
		/// and the list box.
		/// </summary>
		private void btnClearWhite_Click(object sender, EventArgs e)
		{
			if (this.m_WorkEscort.WhiteList.Count != 0)
			{
				if (MessageBox.Show("确定要清除列表吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					this.m_WorkEscort.WhiteList.Clear();
					this.lstWhite.Items.Clear();
				}
			}
		}

		/// <summary>
		/// Fetches the enemy list and adds each named EscortEnemyVo to the white list. Entries of
		/// another type, entries with an empty name, and names already present are skipped.
		/// </summary>
		private void btnEnemy2White_Click(object sender, EventArgs e)
		{
			EscortEnemyListResponseVo escortEnemyListResponseVo = this.m_Player.m_MessageEscort.enemyList();
			if (escortEnemyListResponseVo.list != null && escortEnemyListResponseVo.list.Length > 0)
			{
				object[] list = escortEnemyListResponseVo.list;
				for (int i = 0; i < list.Length; i++)
				{
					object obj = list[i];
					EscortEnemyVo escortEnemyVo = obj as EscortEnemyVo;
					if (escortEnemyVo != null && !string.IsNullOrEmpty(escortEnemyVo.name))
					{
						if (!this.m_WorkEscort.WhiteList.Contains(escortEnemyVo.name))
						{
							this.m_WorkEscort.WhiteList.Add(escortEnemyVo.name);
							this.lstWhite.Items.Add(escortEnemyVo.name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same confirm-then-clear rule as the white list, applied to the black list.
		/// </summary>
		private void btnClearBlack_Click(object sender, EventArgs e)
		{
			if (this.m_WorkEscort.BlackList.Count != 0)
			{
				if (MessageBox.Show("确定要清除列表吗？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					this.m_WorkEscort.BlackList.Clear();
					this.lstBlack.Items.Clear();
				}
			}
		}

		/// <summary>
		/// Same import as btnEnemy2White_Click, but into the black list.
		/// </summary>
		private void btnEnemy2Black_Click(object sender, EventArgs e)
		{
			EscortEnemyListResponseVo escortEnemyListResponseVo = this.m_Player.m_MessageEscort.enemyList();
			if (escortEnemyListResponseVo.list != null && escortEnemyListResponseVo.list.Length > 0)
			{
				object[] list = escortEnemyListResponseVo.list;
				for (int i = 0; i < list.Length; i++)
				{
					object obj = list[i];
					EscortEnemyVo escortEnemyVo = obj as EscortEnemyVo;
					if (escortEnemyVo != null && !string.IsNullOrEmpty(escortEnemyVo.name))
					{
						if (!this.m_WorkEscort.BlackList.Contains(escortEnemyVo.name))
						{
							this.m_WorkEscort.BlackList.Add(escortEnemyVo.name);
							this.lstBlack.Items.Add(escortEnemyVo.name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Disposes the designer component container along with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Each control's properties are set before its event handler is attached,
		/// so setting Text or Checked here fires no handler while m_WorkEscort is still null.
		/// chkNoQualityStop starts checked, but the worker only gets its value when the box changes
		/// or when stored settings are applied.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkAutoYunbiao = new CheckBox();
			this.combQulity = new ComboBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.txtSilverRefresh = new NumberTextBox();
			this.txtGoldRefresh = new NumberTextBox();
			this.label3 = new Label();
			this.groupBox1 = new GroupBox();
			this.chkNoQualityStop = new CheckBox();
			this.btnBuzhen = new Button();
			this.panelControl = new Panel();
			this.btnUp = new Button();
			this.btnDel = new Button();
			this.btnDown = new Button();
			this.label4 = new Label();
			this.lsvEscortZhenxing = new ListView();
			this.columnHeader4 = new ColumnHeader();
			this.columnHeader5 = new ColumnHeader();
			this.chkJiebiao = new CheckBox();
			this.groupBox2 = new GroupBox();
			this.btnRemoveBlack = new Button();
			this.btnRemoveWhite = new Button();
			this.label8 = new Label();
			this.combJiebiaoQuality = new ComboBox();
			this.lstBlack = new ListBox();
			this.lstWhite = new ListBox();
			this.chkBlackList = new CheckBox();
			this.btnAddBlack = new Button();
			this.txtBlack = new TextBox();
			this.label7 = new Label();
			this.btnAddWhite = new Button();
			this.txtWhite = new TextBox();
			this.label6 = new Label();
			this.chkFightWhiteList = new CheckBox();
			this.chkAvoidCountry = new CheckBox();
			this.label5 = new Label();
			this.btnJiebiaoBuzhen = new Button();
			this.combJiebiaoBuzhen = new ComboBox();
			this.btnClearWhite = new Button();
			this.btnClearBlack = new Button();
			this.btnEnemy2White = new Button();
			this.btnEnemy2Black = new Button();
			this.groupBox1.SuspendLayout();
			this.panelControl.SuspendLayout();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.chkAutoYunbiao.AutoSize = true;
			this.chkAutoYunbiao.ForeColor = SystemColors.Highlight;
			this.chkAutoYunbiao.Location = new Point(33, 22);
			this.chkAutoYunbiao.Name = "chkAutoYunbiao";
			this.chkAutoYunbiao.Size = new Size(86, 21);
			this.chkAutoYunbiao.TabIndex = 0;
			this.chkAutoYunbiao.Text = "自动运镖";
			this.chkAutoYunbiao.UseVisualStyleBackColor = true;
			this.chkAutoYunbiao.CheckedChanged += new EventHandler(this.chkAutoYunbiao_CheckedChanged);
			this.combQulity.DropDownStyle = ComboBoxStyle.DropDownList;
			this.combQulity.FormattingEnabled = true;
			this.combQulity.Location = new Point(148, 19);
			this.combQulity.Name = "combQulity";
			this.combQulity.Size = new Size(121, 24);
			this.combQulity.TabIndex = 1;
			this.combQulity.SelectedIndexChanged += new EventHandler(this.combQulity_SelectedIndexChanged);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(62, 22);
			this.label1.Name = "label1";
			this.label1.Size = new Size(78, 17);
			this.label1.TabIndex = 2;
			this.label1.Text = "最低品质：";
			this.label2.AutoSize = true;
			this.label2.Location = new Point(34, 59);
			this.label2.Name = "label2";
			this.label2.Size = new Size(106, 17);
			this.label2.TabIndex = 3;
			this.label2.Text = "银币刷新次数：";
			this.txtSilverRefresh.Location = new Point(148, 59);
			this.txtSilverRefresh.Margin = new Padding(4);
			this.txtSilverRefresh.Name = "txtSilverRefresh";
			this.txtSilverRefresh.Size = new Size(73, 22);
			this.txtSilverRefresh.TabIndex = 58;
			this.txtSilverRefresh.Text = "0";
			this.txtSilverRefresh.TextChanged += new EventHandler(this.txtSilverRefresh_TextChanged);
			this.txtGoldRefresh.Location = new Point(388, 59);
			this.txtGoldRefresh.Margin = new Padding(4);
			this.txtGoldRefresh.Name = "txtGoldRefresh";
			this.txtGoldRefresh.Size = new Size(73, 22);
			this.txtGoldRefresh.TabIndex = 60;
			this.txtGoldRefresh.Text = "0";
			this.txtGoldRefresh.TextChanged += new EventHandler(this.txtGoldRefresh_TextChanged);
			this.label3.AutoSize = true;
			this.label3.Location = new Point(269, 59);
			this.label3.Name = "label3";
			this.label3.Size = new Size(106, 17);
			this.label3.TabIndex = 59;
			this.label3.Text = "黄金刷新次数：";
			this.groupBox1.Controls.Add(this.chkNoQualityStop);
			this.groupBox1.Controls.Add(this.btnBuzhen);
			this.groupBox1.Controls.Add(this.panelControl);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.lsvEscortZhenxing);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtGoldRefresh);
			this.groupBox1.Controls.Add(this.combQulity);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.txtSilverRefresh);
			this.groupBox1.Location = new Point(27, 49);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(503, 471);
			this.groupBox1.TabIndex = 61;
			this.groupBox1.TabStop = false;
			this.chkNoQualityStop.AutoSize = true;
			this.chkNoQualityStop.Checked = true;
			this.chkNoQualityStop.CheckState = CheckState.Checked;
			this.chkNoQualityStop.Location = new Point(37, 96);
			this.chkNoQualityStop.Name = "chkNoQualityStop";
			this.chkNoQualityStop.Size = new Size(198, 21);
			this.chkNoQualityStop.TabIndex = 68;
			this.chkNoQualityStop.Text = "没有合适的品质时停止运镖";
			this.chkNoQualityStop.UseVisualStyleBackColor = true;
			this.chkNoQualityStop.CheckedChanged += new EventHandler(this.chkNoQualityStop_CheckedChanged);
			this.btnBuzhen.Location = new Point(403, 126);
			this.btnBuzhen.Name = "btnBuzhen";
			this.btnBuzhen.Size = new Size(75, 29);
			this.btnBuzhen.TabIndex = 67;
			this.btnBuzhen.Text = "布阵";
			this.btnBuzhen.UseVisualStyleBackColor = true;
			this.btnBuzhen.Click += new EventHandler(this.btnBuzhen_Click);
			this.panelControl.BackColor = SystemColors.Window;
			this.panelControl.Controls.Add(this.btnUp);
			this.panelControl.Controls.Add(this.btnDel);
			this.panelControl.Controls.Add(this.btnDown);
			this.panelControl.Location = new Point(366, 188);
			this.panelControl.Name = "panelControl";
			this.panelControl.Size = new Size(119, 21);
			this.panelControl.TabIndex = 66;
			this.panelControl.Visible = false;
			this.btnUp.Location = new Point(3, 1);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new Size(26, 21);
			this.btnUp.TabIndex = 63;
			this.btnUp.Text = "↑";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new EventHandler(this.btnUp_Click);
			this.btnDel.Location = new Point(67, 1);
			this.btnDel.Name = "btnDel";
			this.btnDel.Size = new Size(45, 21);
			this.btnDel.TabIndex = 64;
			this.btnDel.Text = "删除";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.Click += new EventHandler(this.btnDel_Click);
			this.btnDown.Location = new Point(35, 1);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new Size(26, 21);
			this.btnDown.TabIndex = 65;
			this.btnDown.Text = "↓";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new EventHandler(this.btnDown_Click);
			this.label4.AutoSize = true;
			this.label4.Location = new Point(19, 132);
			this.label4.Name = "label4";
			this.label4.Size = new Size(204, 17);
			this.label4.TabIndex = 62;
			this.label4.Text = "运镖阵型（请点击调整次序）：";
			this.lsvEscortZhenxing.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeader4,
				this.columnHeader5
			});
			this.lsvEscortZhenxing.FullRowSelect = true;
			this.lsvEscortZhenxing.GridLines = true;
			this.lsvEscortZhenxing.Location = new Point(22, 163);
			this.lsvEscortZhenxing.Margin = new Padding(4);
			this.lsvEscortZhenxing.Name = "lsvEscortZhenxing";
			this.lsvEscortZhenxing.Size = new Size(465, 216);
			this.lsvEscortZhenxing.TabIndex = 61;
			this.lsvEscortZhenxing.UseCompatibleStateImageBehavior = false;
			this.lsvEscortZhenxing.View = View.Details;
			this.lsvEscortZhenxing.ItemChecked += new ItemCheckedEventHandler(this.lsvEscortZhenxing_ItemChecked);
			this.lsvEscortZhenxing.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lsvEscortZhenxing_ItemSelectionChanged);
			this.columnHeader4.Text = "阵型";
			this.columnHeader4.Width = 93;
			this.columnHeader5.Text = "英雄";
			this.columnHeader5.Width = 241;
			this.chkJiebiao.AutoSize = true;
			this.chkJiebiao.ForeColor = SystemColors.Highlight;
			this.chkJiebiao.Location = new Point(569, 31);
			this.chkJiebiao.Name = "chkJiebiao";
			this.chkJiebiao.Size = new Size(86, 21);
			this.chkJiebiao.TabIndex = 62;
			this.chkJiebiao.Text = "自动劫镖";
			this.chkJiebiao.UseVisualStyleBackColor = true;
			this.chkJiebiao.CheckedChanged += new EventHandler(this.chkJiebiao_CheckedChanged);
			this.groupBox2.Controls.Add(this.btnEnemy2Black);
			this.groupBox2.Controls.Add(this.btnEnemy2White);
			this.groupBox2.Controls.Add(this.btnClearBlack);
			this.groupBox2.Controls.Add(this.btnClearWhite);
			this.groupBox2.Controls.Add(this.btnRemoveBlack);
			this.groupBox2.Controls.Add(this.btnRemoveWhite);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.combJiebiaoQuality);
			this.groupBox2.Controls.Add(this.lstBlack);
			this.groupBox2.Controls.Add(this.lstWhite);
			this.groupBox2.Controls.Add(this.chkBlackList);
			this.groupBox2.Controls.Add(this.btnAddBlack);
			this.groupBox2.Controls.Add(this.txtBlack);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.btnAddWhite);
			this.groupBox2.Controls.Add(this.txtWhite);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.chkFightWhiteList);
			this.groupBox2.Controls.Add(this.chkAvoidCountry);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.btnJiebiaoBuzhen);
			this.groupBox2.Controls.Add(this.combJiebiaoBuzhen);
			this.groupBox2.Location = new Point(563, 49);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(506, 470);
			this.groupBox2.TabIndex = 63;
			this.groupBox2.TabStop = false;
			this.btnRemoveBlack.Location = new Point(344, 169);
			this.btnRemoveBlack.Name = "btnRemoveBlack";
			this.btnRemoveBlack.Size = new Size(46, 25);
			this.btnRemoveBlack.TabIndex = 122;
			this.btnRemoveBlack.Text = "删除";
			this.btnRemoveBlack.UseVisualStyleBackColor = true;
			this.btnRemoveBlack.Click += new EventHandler(this.btnRemoveBlack_Click);
			this.btnRemoveWhite.Location = new Point(89, 169);
			this.btnRemoveWhite.Name = "btnRemoveWhite";
			this.btnRemoveWhite.Size = new Size(46, 25);
			this.btnRemoveWhite.TabIndex = 121;
			this.btnRemoveWhite.Text = "删除";
			this.btnRemoveWhite.UseVisualStyleBackColor = true;
			this.btnRemoveWhite.Click += new EventHandler(this.btnRemoveWhite_Click);
			this.label8.AutoSize = true;
			this.label8.Location = new Point(20, 68);
			this.label8.Name = "label8";
			this.label8.Size = new Size(78, 17);
			this.label8.TabIndex = 120;
			this.label8.Text = "最低品质：";
			this.combJiebiaoQuality.DropDownStyle = ComboBoxStyle.DropDownList;
			this.combJiebiaoQuality.FormattingEnabled = true;
			this.combJiebiaoQuality.Location = new Point(106, 65);
			this.combJiebiaoQuality.Name = "combJiebiaoQuality";
			this.combJiebiaoQuality.Size = new Size(121, 24);
			this.combJiebiaoQuality.TabIndex = 119;
			this.combJiebiaoQuality.SelectedIndexChanged += new EventHandler(this.combJiebiaoQuality_SelectedIndexChanged);
			this.lstBlack.FormattingEnabled = true;
			this.lstBlack.ItemHeight = 16;
			this.lstBlack.Location = new Point(280, 200);
			this.lstBlack.Margin = new Padding(4);
			this.lstBlack.Name = "lstBlack";
			this.lstBlack.Size = new Size(200, 244);
			this.lstBlack.TabIndex = 118;
			this.lstWhite.FormattingEnabled = true;
			this.lstWhite.ItemHeight = 16;
			this.lstWhite.Location = new Point(24, 201);
			this.lstWhite.Margin = new Padding(4);
			this.lstWhite.Name = "lstWhite";
			this.lstWhite.Size = new Size(200, 244);
			this.lstWhite.TabIndex = 117;
			this.chkBlackList.AutoSize = true;
			this.chkBlackList.Location = new Point(279, 111);
			this.chkBlackList.Name = "chkBlackList";
			this.chkBlackList.Size = new Size(128, 21);
			this.chkBlackList.TabIndex = 116;
			this.chkBlackList.Text = "不打劫以下玩家";
			this.chkBlackList.UseVisualStyleBackColor = true;
			this.chkBlackList.CheckedChanged += new EventHandler(this.chkBlackList_CheckedChanged);
			this.btnAddBlack.Location = new Point(434, 138);
			this.btnAddBlack.Name = "btnAddBlack";
			this.btnAddBlack.Size = new Size(46, 25);
			this.btnAddBlack.TabIndex = 114;
			this.btnAddBlack.Text = "添加";
			this.btnAddBlack.UseVisualStyleBackColor = true;
			this.btnAddBlack.Click += new EventHandler(this.btnAddBlack_Click);
			this.txtBlack.Location = new Point(329, 138);
			this.txtBlack.Name = "txtBlack";
			this.txtBlack.Size = new Size(99, 22);
			this.txtBlack.TabIndex = 113;
			this.label7.AutoSize = true;
			this.label7.Location = new Point(276, 141);
			this.label7.Name = "label7";
			this.label7.Size = new Size(50, 17);
			this.label7.TabIndex = 112;
			this.label7.Text = "昵称：";
			this.btnAddWhite.Location = new Point(178, 138);
			this.btnAddWhite.Name = "btnAddWhite";
			this.btnAddWhite.Size = new Size(46, 25);
			this.btnAddWhite.TabIndex = 110;
			this.btnAddWhite.Text = "添加";
			this.btnAddWhite.UseVisualStyleBackColor = true;
			this.btnAddWhite.Click += new EventHandler(this.btnAddWhite_Click);
			this.txtWhite.Location = new Point(73, 138);
			this.txtWhite.Name = "txtWhite";
			this.txtWhite.Size = new Size(99, 22);
			this.txtWhite.TabIndex = 109;
			this.label6.AutoSize = true;
			this.label6.Location = new Point(20, 141);
			this.label6.Name = "label6";
			this.label6.Size = new Size(50, 17);
			this.label6.TabIndex = 108;
			this.label6.Text = "昵称：";
			this.chkFightWhiteList.AutoSize = true;
			this.chkFightWhiteList.Location = new Point(24, 108);
			this.chkFightWhiteList.Name = "chkFightWhiteList";
			this.chkFightWhiteList.Size = new Size(114, 21);
			this.chkFightWhiteList.TabIndex = 107;
			this.chkFightWhiteList.Text = "只劫以下玩家";
			this.chkFightWhiteList.UseVisualStyleBackColor = true;
			this.chkFightWhiteList.CheckedChanged += new EventHandler(this.chkFightWhiteList_CheckedChanged);
			this.chkAvoidCountry.AutoSize = true;
			this.chkAvoidCountry.Location = new Point(280, 68);
			this.chkAvoidCountry.Name = "chkAvoidCountry";
			this.chkAvoidCountry.Size = new Size(114, 21);
			this.chkAvoidCountry.TabIndex = 106;
			this.chkAvoidCountry.Text = "不劫本国玩家";
			this.chkAvoidCountry.UseVisualStyleBackColor = true;
			this.chkAvoidCountry.CheckedChanged += new EventHandler(this.chkAvoidCountry_CheckedChanged);
			this.label5.AutoSize = true;
			this.label5.Location = new Point(21, 22);
			this.label5.Name = "label5";
			this.label5.Size = new Size(78, 17);
			this.label5.TabIndex = 105;
			this.label5.Text = "劫镖阵型：";
			this.btnJiebiaoBuzhen.Location = new Point(249, 19);
			this.btnJiebiaoBuzhen.Margin = new Padding(4);
			this.btnJiebiaoBuzhen.Name = "btnJiebiaoBuzhen";
			this.btnJiebiaoBuzhen.Size = new Size(63, 28);
			this.btnJiebiaoBuzhen.TabIndex = 104;
			this.btnJiebiaoBuzhen.Text = "布阵";
			this.btnJiebiaoBuzhen.UseVisualStyleBackColor = true;
			this.btnJiebiaoBuzhen.Click += new EventHandler(this.btnJiebiaoBuzhen_Click);
			this.combJiebiaoBuzhen.DropDownStyle = ComboBoxStyle.DropDownList;
			this.combJiebiaoBuzhen.FormattingEnabled = true;
			this.combJiebiaoBuzhen.Location = new Point(106, 19);
			this.combJiebiaoBuzhen.Margin = new Padding(4);
			this.combJiebiaoBuzhen.Name = "combJiebiaoBuzhen";
			this.combJiebiaoBuzhen.Size = new Size(133, 24);
			this.combJiebiaoBuzhen.TabIndex = 103;
			this.combJiebiaoBuzhen.SelectedIndexChanged += new EventHandler(this.combJiebiaoBuzhen_SelectedIndexChanged);
			this.btnClearWhite.Location = new Point(24, 169);
			this.btnClearWhite.Name = "btnClearWhite";
			this.btnClearWhite.Size = new Size(46, 25);
			this.btnClearWhite.TabIndex = 123;
			this.btnClearWhite.Text = "清除";
			this.btnClearWhite.UseVisualStyleBackColor = true;
			this.btnClearWhite.Click += new EventHandler(this.btnClearWhite_Click);
			this.btnClearBlack.Location = new Point(279, 169);
			this.btnClearBlack.Name = "btnClearBlack";
			this.btnClearBlack.Size = new Size(46, 25);
			this.btnClearBlack.TabIndex = 124;
			this.btnClearBlack.Text = "清除";
			this.btnClearBlack.UseVisualStyleBackColor = true;
			this.btnClearBlack.Click += new EventHandler(this.btnClearBlack_Click);
			this.btnEnemy2White.Location = new Point(155, 169);
			this.btnEnemy2White.Name = "btnEnemy2White";
			this.btnEnemy2White.Size = new Size(72, 25);
			this.btnEnemy2White.TabIndex = 125;
			this.btnEnemy2White.Text = "导入仇人";
			this.btnEnemy2White.UseVisualStyleBackColor = true;
			this.btnEnemy2White.Click += new EventHandler(this.btnEnemy2White_Click);
			this.btnEnemy2Black.Location = new Point(408, 169);
			this.btnEnemy2Black.Name = "btnEnemy2Black";
			this.btnEnemy2Black.Size = new Size(72, 25);
			this.btnEnemy2Black.TabIndex = 126;
			this.btnEnemy2Black.Text = "导入仇人";
			this.btnEnemy2Black.UseVisualStyleBackColor = true;
			this.btnEnemy2Black.Click += new EventHandler(this.btnEnemy2Black_Click);
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.chkJiebiao);
			base.Controls.Add(this.chkAutoYunbiao);
			base.Controls.Add(this.groupBox1);
			base.Name = "PageEscort";
			base.Size = new Size(1136, 602);
			base.Load += new EventHandler(this.PageEscort_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.panelControl.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
