/*
 * Sets up automatic free feasts, gold trades for silver and food, and shop buying, and edits the
 * shopping list those automations read. SetUser creates one AutoShopBuyer, FeastAutomation and
 * CActionLuoyangTrade for the client, fills the combos, then restores saved control states and the
 * shopping list; the check box and text handlers push each change straight into those three
 * workers. The shopping list is held twice, as ShopItemInfo entries in m_ShopBuyer.pendingItems
 * and as rows of lsvShoppingItems in the same order, and every edit changes both under a lock on
 * pendingItems. Settings are written back as control states plus one serialized shopping-list
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Xml;
using System.Windows.Forms;
using KingAssist;
using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
    internal class LuoyangAffairPage : UserControl, ISubPage
    {
        // the player
        private GameClient m_User;
        /// <summary>
        /// Controls whose states are saved and restored under TabName; it is built in the Load
        /// handler, so the page must have loaded before SetUser or LoadFromXml use it.
        /// </summary>
        private List<Control> m_SettingControls;
        /// <summary>
        /// Guards the one-time creation of the workers in SetUser.
        /// </summary>
        private bool m_bInited = false;
        /// <summary>
        /// Only stores the last value passed to SetActive, which CanExit reports.
        /// </summary>
        private bool m_bAffairDoing = false;
        /// <summary>
        /// Its pendingItems list is the data behind lsvShoppingItems; index i in one is row i in
        /// the other, which the remove and edit handlers rely on.
        /// </summary>
        private AutoShopBuyer m_ShopBuyer;
        private FeastAutomation m_Feast;
        private CActionLuoyangTrade m_WorkTrade;

        private IContainer components = null;
        private CheckBox chkAutoFreeAffair;
        private ListView lsvShoppingItems;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label label1;
        private ComboBox combBuyResource;
        private Label label2;
        private ComboBox combTargetClass;
        private ComboBox combTargetItem;
        private Label label3;
        private NumberTextBox txtShopItemTargetNum;
        private Button btnAddShopItem;
        private Button btnRemoveShopItem;
        private Label label4;
        private GroupBox groupBox1;
        private NumberTextBox txtEditShopTargetNum;
        private CheckBox chkAutoShopping;
        private Label labelItemRemainInfo;
        private Button btnDoJiuyan;
        private Button btnBuySilver;
        private Button btnBuyFood;
        private Button btnRemoveAllShoppingItems;
        private GroupBox groupBox2;
        private CheckBox chkBLACK;
        private CheckBox chkEXPLOIT;
        private CheckBox chkCORPS;
        private CheckBox chkARMAMENT;
        private CheckBox chkGOODS;
        private CheckBox chkVALUABLE;
        private CheckBox chkLONGMARCH;
        private CheckBox chkCSKING;
        private CheckBox chkARENA;
        private GroupBox groupBox3;
        private Label label7;
        private Label label6;
        private CheckBox chkTradeResource;
        private NumberTextBox txtBuyFoodTimes;
        private NumberTextBox txtBuySileverTimes;

        public string TabName
        {
            get { return ("洛阳事务"); }
        }
        /// <summary>
        /// Item type codes offered in combTargetClass; "OTHER" is resolved locally by
        /// GetOtherItemList, and the other codes go to the config lookup.
        /// </summary>
        private static ItemTypeInfo[] s_ItemTypeList = 
        new ItemTypeInfo[] { 
            new ItemTypeInfo("ALL", "全部"),
            new ItemTypeInfo("102", "军械"),
            new ItemTypeInfo("101", "道具"),
            new ItemTypeInfo("103", "经验书"),
            new ItemTypeInfo("110", "宝物碎片"),
            new ItemTypeInfo("120", "将魂"),
            new ItemTypeInfo("202", "资源"),
            new ItemTypeInfo("OTHER", "其他")
};

        public LuoyangAffairPage()
        {
            InitializeComponent();
        }

		private void PageLuoyangAffair_Load(object sender, EventArgs e)
		{
			m_SettingControls = new List<Control>();

			m_SettingControls.Add(chkAutoFreeAffair);
			m_SettingControls.Add(chkBLACK);
			m_SettingControls.Add(chkCORPS);
			m_SettingControls.Add(chkEXPLOIT);
			m_SettingControls.Add(chkGOODS);
			m_SettingControls.Add(chkVALUABLE);
			m_SettingControls.Add(chkARMAMENT);
			m_SettingControls.Add(chkLONGMARCH);
			m_SettingControls.Add(chkCSKING);

			m_SettingControls.Add(chkAutoShopping);
			m_SettingControls.Add(chkARENA);
			m_SettingControls.Add(chkTradeResource);
			m_SettingControls.Add(txtBuySileverTimes);
			m_SettingControls.Add(txtBuyFoodTimes);
		}

        /// <summary>
        /// Starts true so that chkAutoFreeAffair changes before and during SetUser do not reach
        /// m_Feast, which is still null before the first call.
        /// </summary>
        bool m_bLoading = true;
        /// <summary>
        /// Only the first call takes _user and builds the workers; later calls keep the first
        /// client and only re-apply the feast setting.
        /// </summary>
        public void SetUser(GameClient _user)
        {
            m_bLoading = true;
            if (!m_bInited)
            {
                m_User = _user;
                m_ShopBuyer = new AutoShopBuyer(m_User);
                m_Feast = new FeastAutomation(m_User);
                m_WorkTrade = new CActionLuoyangTrade(m_User);
                // The workers must exist before this and LoadUISetting, because filling the combos
                // and restoring control states fire change handlers that use m_User, m_ShopBuyer
                // and m_WorkTrade.
                InitCombos();
                LoadUISetting();
                m_bInited = true;
            }

            // The restored feast check box was muted by m_bLoading, so its value is applied here
            // instead.
            if (chkAutoFreeAffair.Checked)
            {
                m_Feast.SetAutoFeast(true);
            }
            m_bLoading = false;
        }

        /// <summary>
        /// Restoring the shop check boxes fires chkBLACK_CheckedChanged, which is how the refresh
        /// list is rebuilt from saved settings; the trade boxes likewise fire their handlers.
        /// </summary>
        public void LoadUISetting()
        {
            txtEditShopTargetNum.Visible = false;
            m_User.LoadControlSettings(TabName, m_SettingControls);

            string str = m_User.GetSetting(TabName, "ShoppingItems");

            // Both copies are cleared together so they stay index-aligned before the saved entries
            // are appended.
            m_ShopBuyer.pendingItems.Clear();
            lsvShoppingItems.Items.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                LoadShoppingItems(str);
            }

        }

        /// <summary>
        /// Despite its name this writes into xmlDoc: the serialized shopping list, then the states
        /// of m_SettingControls.
        /// </summary>
        public void LoadFromXml(XmlDocument xmlDoc)
        {
            string strShopItems = SerializeShoppingItems();
            m_User.SetSetting(xmlDoc, TabName, "ShoppingItems", strShopItems);

            m_User.SaveControlSettings(xmlDoc,TabName, m_SettingControls);
        }

        /// <summary>
        /// After this the control list is empty, so a later save writes no control states.
        /// </summary>
        public void OnExit()
        {
            m_SettingControls.Clear();
        }

        public void OnPageEnter()
        {
        }

        public void OnPageLeave()
        {
        }

        #region 洛阳事务方法

        /// <summary>
        /// Each worker is only switched on, and only when its box is checked; an unchecked box
        /// leaves that worker as it was.
        /// </summary>
        public void SetActive(bool bDo)
        {
            m_bAffairDoing = bDo;

            if (chkAutoFreeAffair.Checked)
            {
                m_Feast.SetAutoFeast(chkAutoFreeAffair.Checked);
            }
            if (chkTradeResource.Checked)
            {
                m_WorkTrade.SetAutoMode(chkTradeResource.Checked);
            }
            if (chkAutoShopping.Checked)
            {
                m_ShopBuyer.SetAutoBuy(chkAutoShopping.Checked);
            }
        }

        public bool CanExit()
        {
            return this.m_bAffairDoing;
        }

        #endregion

        #region 商店购买方法
        /// <summary>
        /// Entries are separated by '|' and fields by '#'; for example "True#A#B#C#500" gives
        /// IsEnabled true, ShopType A, Label B, ItemKey C, MaxStock 500. An entry without exactly
        /// five fields is skipped, and a field that fails to parse leaves false or 0.
        /// </summary>
        public void LoadShoppingItems(string strSetting)
        {
            string[] items = strSetting.Split('|');
            lock (m_ShopBuyer.pendingItems)
            {
                foreach (string itemSetting in items)
                {
                    string[] arr = itemSetting.Split('#');
                    if (arr.Length != 5)
                    {
                        continue;
                    }
                    ShopItemInfo item = new ShopItemInfo();
                    bool.TryParse(arr[0], out item.IsEnabled);
                    item.ShopType = arr[1];
                    item.Label = arr[2];
                    item.ItemKey = arr[3];
                    int.TryParse(arr[4], out item.MaxStock);
                    m_ShopBuyer.pendingItems.Add(item);
                    // The Tag links the row to the same ShopItemInfo object, so edits through the
                    // row change the entry the buyer holds.
                    ListViewItem lvItem = new ListViewItem();
                    lvItem.Tag = item;
                    UpdateListViewItem(lvItem);
                    lsvShoppingItems.Items.Add(lvItem);
                }
            }
        }

        /// <summary>
        /// Writes the same five-field format LoadShoppingItems reads, so a field value must not
        /// contain '#' or '|' for the round trip to hold.
        /// </summary>
        public string SerializeShoppingItems()
        {
            List<string> itemList = new List<string>();
            lock (m_ShopBuyer.pendingItems)
            {
                foreach (var tmpItem in m_ShopBuyer.pendingItems)
                {
                    string str = string.Format("{0}#{1}#{2}#{3}#{4}"
                        , tmpItem.IsEnabled
                        , tmpItem.ShopType
                        , tmpItem.Label
                        , tmpItem.ItemKey
                        , tmpItem.MaxStock);
                    itemList.Add(str);
                }
            }
            return string.Join("|", itemList.ToArray());
        }

        private void InitCombos()
        {
            // Setting combTargetClass.SelectedIndex fires its handler, which fills combTargetItem
            // and then the suggested stock cap, so m_User must already be set.
            combBuyResource.SelectedIndex = 0;

            foreach (ItemTypeInfo info in s_ItemTypeList)
            {
                combTargetClass.Items.Add(info);
            }

            combTargetClass.SelectedIndex = 0;
        }

        private void InitTargetItemComb()
        {
            ItemTypeInfo info = combTargetClass.SelectedItem as ItemTypeInfo;
            if (info != null)
            {
                combTargetItem.Items.Clear();
                List<ItemConfig> items;
                if (info.ItemType == "OTHER")
                {
                    items = GetOtherItemList();
                }
                else
                {
                    items = m_User.Config.GetItemListByType(info.ItemType);
                }
                // 去除重复的
                bool bFind = false;
                foreach (ItemConfig item in items)
                {
                    bFind = false;
                    foreach (ItemConfig tmpItem in combTargetItem.Items)
                    {
                        if (tmpItem.showName == item.showName)
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if (!bFind)
                    {
                        combTargetItem.Items.Add(item);
                    }
                }
                combTargetItem.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// 获取“其他”的列表
        /// </summary>
        /// <returns></returns>
        private List<ItemConfig> GetOtherItemList()
        {
            // Returns items whose type matches none of the codes in s_ItemTypeList and whose
            // showName is not "废弃"; a null config array gives an empty list.
            List<ItemConfig> retList = new List<ItemConfig>();
            Array arr = m_User.Config.GetConfigList("ItemConfig");
            if (arr == null)
            {
                return retList;
            }
            foreach (object Obj in arr)
            {
                ItemConfig item = Obj as ItemConfig;
                if (item.showName == "废弃")
                {
                    continue;
                }
                bool bOk = true;
                foreach (ItemTypeInfo info in s_ItemTypeList)
                {
                    if (item.type == info.ItemType)
                    {
                        bOk = false;
                        break;
                    }
                }
                if (bOk)
                {
                    retList.Add(item);
                }
            }

            return retList;
        }

        #endregion

        #region 交给客户端调用，而不是设计器调用的函数

        /// <summary>
        /// A fresh ListViewItem has one subitem, so the first call fills the three columns and
        /// later calls overwrite them; setting Checked raises ItemChecked, which writes the same
        /// value back.
        /// </summary>
        private void UpdateListViewItem(ListViewItem lvItem)
        {
            ShopItemInfo item = lvItem.Tag as ShopItemInfo;
            if (item != null)
            {
                lvItem.Checked = item.IsEnabled;
                if (lvItem.SubItems.Count == 1)
                {
                    lvItem.SubItems[0].Text = item.ShopType; ;
                    lvItem.SubItems.Add(item.ItemKey.ToString());
                    lvItem.SubItems.Add(item.MaxStock.ToString());
                }
                else
                {
                    int count = 0;
                    lvItem.SubItems[count++].Text = item.ShopType; ;
                    lvItem.SubItems[count++].Text = item.ItemKey.ToString();
                    lvItem.SubItems[count++].Text = item.MaxStock.ToString();
                }
            }
        }
        #endregion

        #region 事务设置事件
        private void chkAutoFreeAffair_CheckedChanged(object sender, EventArgs e)
        {
            // 当是初始化加载时，不执行
            if (m_bLoading)
            {
                return;
            }
            m_Feast.SetAutoFeast(chkAutoFreeAffair.Checked);
        }
		#endregion

		#region 商店购买事件

        private void combTargetClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitTargetItemComb();
        }

        /// <summary>
        /// ShopType takes the chosen item's showName and ItemKey the chosen currency text; a cap of
        /// zero, or text that does not parse, is rejected.
        /// </summary>
        private void btnAddShopItem_Click(object sender, EventArgs e)
        {
            ShopItemInfo newItem = new ShopItemInfo();
            newItem.ShopType = (combTargetItem.SelectedItem as ItemConfig).showName;
            newItem.ItemKey = combBuyResource.SelectedItem as string;
            int.TryParse(txtShopItemTargetNum.Text, out newItem.MaxStock);
            if (newItem.MaxStock <= 0)
            {
                MessageBox.Show("库存上限必须不能为0且大于当前库存");
                return;
            }
            lock (m_ShopBuyer.pendingItems)
            {
                int nIndex = -1;
                // An entry IsSame reports as matching is re-enabled and gets the new cap instead
                // of a second row being added.
                for (int i = 0; i < m_ShopBuyer.pendingItems.Count; i++)
                {
                    if (m_ShopBuyer.pendingItems[i].IsSame(newItem))
                    {
                        m_ShopBuyer.pendingItems[i].IsEnabled = true;
                        m_ShopBuyer.pendingItems[i].MaxStock = newItem.MaxStock;
                        nIndex = i;
                        break;
                    }
                }
                if (nIndex >= 0)
                {
                    UpdateListViewItem(lsvShoppingItems.Items[nIndex]);
                }
                else
                {
                    m_ShopBuyer.pendingItems.Add(newItem);
                    ListViewItem lvItem = new ListViewItem();
                    lvItem.Tag = newItem;
                    UpdateListViewItem(lvItem);
                    lsvShoppingItems.Items.Add(lvItem);
                    nIndex = lsvShoppingItems.Items.Count - 1;
                }
                // Selecting the row raises ItemSelectionChanged, which opens the inline cap editor
                // on it.
                lsvShoppingItems.Items[nIndex].Selected = true;
            }
        }

        private void btnRemoveShopItem_Click(object sender, EventArgs e)
        {
            if (lsvShoppingItems.SelectedIndices.Count > 0)
            {
                int i = lsvShoppingItems.SelectedIndices[0];
                lock (m_ShopBuyer.pendingItems)
                {
                    // The same index removes both copies, keeping the list and the rows aligned.
                    m_ShopBuyer.pendingItems.RemoveAt(i);
                    lsvShoppingItems.Items.RemoveAt(i);
                }
            }
        }

        private void btnRemoveAllShoppingItems_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("你确定要删除全部的购买清单吗？", "提示", MessageBoxButtons.YesNo);

            if (res == DialogResult.Yes)
            {
                lock (m_ShopBuyer.pendingItems)
                {
                    m_ShopBuyer.pendingItems.Clear();
                    lsvShoppingItems.Items.Clear();
                }
            }
        }

        private void lsvShoppingItems_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListViewItem lvItem = e.Item;
            if (lvItem == null)
            {
                return;
            }
            ShopItemInfo activeItem = lvItem.Tag as ShopItemInfo;
            activeItem.IsEnabled = lvItem.Checked;
        }

        private void lsvShoppingItems_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            ListViewItem lvItem = e.Item;

            // Hidden first so that a deselection, or any early return, leaves the editor closed.
            txtEditShopTargetNum.Visible = false;
            if (lvItem == null)
            {
                return;
            }
            if (!e.IsSelected)
            {
                return;
            }
            if ((e.ItemIndex < 0) || (e.ItemIndex >= lsvShoppingItems.Items.Count))
            {
                return;
            }
            ShopItemInfo activeItem = lvItem.Tag as ShopItemInfo;
            Rectangle rc = lvItem.Bounds;
            // Places the editor over the third column: with widths 99 and 72 it starts 173 + 2
            // pixels into the row and is 118 - 4 = 114 wide; adding the list view's Left and Top
            // converts to groupBox1 coordinates, where both controls sit.
            Rectangle rcText = new Rectangle(rc.X + lsvShoppingItems.Columns[0].Width + lsvShoppingItems.Columns[1].Width + 2, rc.Y, lsvShoppingItems.Columns[2].Width - 4, rc.Height);
            rcText.Y += lsvShoppingItems.Top;
            rcText.X += lsvShoppingItems.Left;
            txtEditShopTargetNum.Bounds = rcText;
            txtEditShopTargetNum.Visible = true;
            if (activeItem != null)
            {
                txtEditShopTargetNum.Text = activeItem.MaxStock.ToString();
            }
        }

        /// <summary>
        /// Writes the typed cap into the selected entry on every keystroke; text that does not
        /// parse sets the cap to 0. Filling the box on selection also lands here and writes back
        /// the same value.
        /// </summary>
        private void txtEditShopTargetNum_TextChanged(object sender, EventArgs e)
        {
            if (lsvShoppingItems.SelectedIndices.Count == 0)
            {
                return;
            }
            int curIndex = lsvShoppingItems.SelectedIndices[0];
            ListViewItem lvItem = lsvShoppingItems.Items[curIndex];
            ShopItemInfo activeItem = lvItem.Tag as ShopItemInfo;
            int.TryParse(txtEditShopTargetNum.Text, out activeItem.MaxStock);
            UpdateListViewItem(lvItem);
        }

        private void chkAutoShopping_CheckedChanged(object sender, EventArgs e)
        {
            m_ShopBuyer.SetAutoBuy(chkAutoShopping.Checked);
        }

        private void combTargetItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            ItemConfig itemConfig = combTargetItem.SelectedItem as ItemConfig;
            if (itemConfig == null)
            {
                return;
            }

            // The label shows the current stock; the box then gets a suggested cap above it, by
            // type.
            int nRemain = m_User.Player.GetItemCount(itemConfig.showName);
            labelItemRemainInfo.Text = string.Format("(库存{0})", nRemain);


            // For example a stock of 30 of type "101" suggests 50, and 2000 of type "202" suggests
            // 12000; any other type adds 100.
            switch (itemConfig.type)
            {
                case "101":
                case "110":
                case "120":
                    nRemain += 20;
                    break;
                case "102":
                    nRemain += 1000;
                    break;
                case "202":
                    nRemain += 10000;
                    break;
                default:
                    nRemain += 100;
                    break;
            }

            // For these three names the suggestion is replaced by the matching maximum from
            // Resource.
            if (itemConfig.showName == "粮草")
            {
                nRemain = m_User.Player.Resource.MAX_FOOD;
            }
            else if (itemConfig.showName == "精铁")
            {
                nRemain = m_User.Player.Resource.MAX_IRON;
            }
            else if (itemConfig.showName == "银两")
            {
                nRemain = m_User.Player.Resource.MAX_SILVER;
            }
            txtShopItemTargetNum.Text = nRemain.ToString();
        }

        private void btnDoJiuyan_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("你确定要将所有的烈酒用来酒宴吗？", "提示", MessageBoxButtons.YesNo);
            if (res != DialogResult.Yes)
            {
                return;
            }

            // Runs on a separate thread so the form stays responsive; the thread is not marked as
            // background.
            Thread th = new Thread(new ThreadStart(m_Feast.DoAllJiuyan));
            th.Start();
        }
        /// <summary>
        /// Makes one trade per click: it asks for confirmation when no free trade remains, and
        /// stops when the bought count has reached the allowed count, e.g. 5 allowed minus 5 bought
        /// gives 0.
        /// </summary>
        private void btnBuySilver_Click(object sender, EventArgs e)
        {
            ResourceTradeInfoResponseVo tradeInfo = m_User.guideMessage.GetResourceTradeInfo();

            // 如果不是免费次数，就提醒下是否要用黄金买
            if (tradeInfo.freeSilver <= 0)
            {
                DialogResult res = MessageBox.Show("免费次数已用光，你确定要使用黄金购买吗？", "提示", MessageBoxButtons.YesNo);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }

            if (tradeInfo.silverCanBuyTimes - tradeInfo.silver <= 0)
            {
                m_User.m_Logger.LogImportant("今日购买次数已用光");
                return;
            }

            TradeResourceResponseVo response = m_User.guideMessage.TradeResource("SILVER");
            // A positive got value is taken as success.
            if (response.got > 0)
            {
                m_User.m_Logger.LogTips("成功购买一次银两");
            }
            else
            {
                m_User.m_Logger.LogImportant("购买银两失败");
            }
            
        }

        /// <summary>
        /// Same steps as btnBuySilver_Click, using the food counters and the "FOOD" trade.
        /// </summary>
        private void btnBuyFood_Click(object sender, EventArgs e)
        {
            ResourceTradeInfoResponseVo tradeInfo = m_User.guideMessage.GetResourceTradeInfo();

            // 如果不是免费次数，就提醒下是否要用黄金买
            if (tradeInfo.freeFood <= 0)
            {
                DialogResult res = MessageBox.Show("免费次数已用光，你确定要使用黄金购买吗？", "提示", MessageBoxButtons.YesNo);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }
            if (tradeInfo.foodCanBuyTimes - tradeInfo.food <= 0)
            {
                m_User.m_Logger.LogImportant("今日购买次数已用光");
                return;
            }

            TradeResourceResponseVo response = m_User.guideMessage.TradeResource("FOOD");
            if (response.got > 0)
            {
                m_User.m_Logger.LogTips("成功购买一次粮草");
            }
            else
            {
                m_User.m_Logger.LogImportant("购买粮草失败");
            }
        }

        /// <summary>
        /// Shared by all nine shop check boxes; the shop key is the control name without its "chk"
        /// prefix, e.g. "chkBLACK" gives "BLACK". The Contains checks keep each key at most once in
        /// the refresh list.
        /// </summary>
        private void chkBLACK_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            string str = cb.Name.Substring(3);
            if (cb.Checked)
            {
                if (!m_ShopBuyer.m_RefreshShopList.Contains(str))
                {
                    m_ShopBuyer.m_RefreshShopList.Add(str);
                }
            }
            else
            {
                if (m_ShopBuyer.m_RefreshShopList.Contains(str))
                {
                    m_ShopBuyer.m_RefreshShopList.Remove(str);
                }
            }
        }

        #endregion

        /// <summary>
        /// Unlike the feast box, this and the trade count handlers are not muted by m_bLoading, so
        /// restored values reach m_WorkTrade during SetUser.
        /// </summary>
        private void chkTradeResource_CheckedChanged(object sender, EventArgs e)
        {
            m_WorkTrade.SetAutoMode(chkTradeResource.Checked);
        }

        /// <summary>
        /// Text that does not parse sets the count to 0.
        /// </summary>
        private void txtBuySileverTimes_TextChanged(object sender, EventArgs e)
        {
            int.TryParse(txtBuySileverTimes.Text, out m_WorkTrade.SilverTradeTimes);
        }

        private void txtBuyFoodTimes_TextChanged(object sender, EventArgs e)
        {
            int.TryParse(txtBuyFoodTimes.Text, out m_WorkTrade.FoodTradeTimes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All nine shop check boxes share chkBLACK_CheckedChanged, chkAutoFreeAffair starts
        /// checked, both daily trade counts start at 1, and the inline cap editor starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAutoFreeAffair = new CheckBox();
            this.lsvShoppingItems = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.label1 = new Label();
            this.combBuyResource = new ComboBox();
            this.label2 = new Label();
            this.combTargetClass = new ComboBox();
            this.combTargetItem = new ComboBox();
            this.label3 = new Label();
            this.btnAddShopItem = new Button();
            this.btnRemoveShopItem = new Button();
            this.label4 = new Label();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.chkARENA = new CheckBox();
            this.chkCSKING = new CheckBox();
            this.chkLONGMARCH = new CheckBox();
            this.chkCORPS = new CheckBox();
            this.chkARMAMENT = new CheckBox();
            this.chkGOODS = new CheckBox();
            this.chkVALUABLE = new CheckBox();
            this.chkEXPLOIT = new CheckBox();
            this.chkBLACK = new CheckBox();
            this.btnRemoveAllShoppingItems = new Button();
            this.labelItemRemainInfo = new Label();
            this.chkAutoShopping = new CheckBox();
            this.txtEditShopTargetNum = new NumberTextBox();
            this.txtShopItemTargetNum = new NumberTextBox();
            this.btnDoJiuyan = new Button();
            this.btnBuySilver = new Button();
            this.btnBuyFood = new Button();
            this.groupBox3 = new GroupBox();
            this.txtBuyFoodTimes = new NumberTextBox();
            this.txtBuySileverTimes = new NumberTextBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.chkTradeResource = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkAutoFreeAffair
            // 
            this.chkAutoFreeAffair.AutoSize = true;
            this.chkAutoFreeAffair.Checked = true;
            this.chkAutoFreeAffair.CheckState = CheckState.Checked;
            this.chkAutoFreeAffair.Location = new Point(46, 21);
            this.chkAutoFreeAffair.Name = "chkAutoFreeAffair";
            this.chkAutoFreeAffair.Size = new Size(134, 17);
            this.chkAutoFreeAffair.TabIndex = 0;
            this.chkAutoFreeAffair.Text = "自动免费酒宴和客栈";
            this.chkAutoFreeAffair.UseVisualStyleBackColor = true;
            this.chkAutoFreeAffair.CheckedChanged += new EventHandler(this.chkAutoFreeAffair_CheckedChanged);
            // 
            // lsvShoppingItems
            // 
            this.lsvShoppingItems.CheckBoxes = true;
            this.lsvShoppingItems.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lsvShoppingItems.FullRowSelect = true;
            this.lsvShoppingItems.GridLines = true;
            this.lsvShoppingItems.HideSelection = false;
            this.lsvShoppingItems.Location = new Point(26, 93);
            this.lsvShoppingItems.MultiSelect = false;
            this.lsvShoppingItems.Name = "lsvShoppingItems";
            this.lsvShoppingItems.Size = new Size(320, 279);
            this.lsvShoppingItems.TabIndex = 1;
            this.lsvShoppingItems.UseCompatibleStateImageBehavior = false;
            this.lsvShoppingItems.View = View.Details;
            this.lsvShoppingItems.ItemChecked += new ItemCheckedEventHandler(this.lsvShoppingItems_ItemChecked);
            this.lsvShoppingItems.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lsvShoppingItems_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "购买物品";
            this.columnHeader1.Width = 99;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "用什么购买";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "库存上限";
            this.columnHeader3.Width = 118;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(23, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(31, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "使用";
            // 
            // combBuyResource
            // 
            this.combBuyResource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combBuyResource.FormattingEnabled = true;
            this.combBuyResource.Items.AddRange(new object[] {
            "银两",
            "黄金",
            "功勋",
            "远征币",
            "王者币",
            "竞技币"});
            this.combBuyResource.Location = new Point(54, 23);
            this.combBuyResource.Name = "combBuyResource";
            this.combBuyResource.Size = new Size(81, 21);
            this.combBuyResource.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(138, 27);
            this.label2.Name = "label2";
            this.label2.Size = new Size(31, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "购买";
            // 
            // combTargetClass
            // 
            this.combTargetClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combTargetClass.FormattingEnabled = true;
            this.combTargetClass.Location = new Point(173, 23);
            this.combTargetClass.Name = "combTargetClass";
            this.combTargetClass.Size = new Size(90, 21);
            this.combTargetClass.TabIndex = 5;
            this.combTargetClass.SelectedIndexChanged += new EventHandler(this.combTargetClass_SelectedIndexChanged);
            // 
            // combTargetItem
            // 
            this.combTargetItem.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combTargetItem.FormattingEnabled = true;
            this.combTargetItem.Location = new Point(323, 23);
            this.combTargetItem.Name = "combTargetItem";
            this.combTargetItem.Size = new Size(116, 21);
            this.combTargetItem.TabIndex = 6;
            this.combTargetItem.SelectedIndexChanged += new EventHandler(this.combTargetItem_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(23, 58);
            this.label3.Name = "label3";
            this.label3.Size = new Size(79, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "库存不超过：";
            // 
            // btnAddShopItem
            // 
            this.btnAddShopItem.Location = new Point(245, 53);
            this.btnAddShopItem.Name = "btnAddShopItem";
            this.btnAddShopItem.Size = new Size(55, 23);
            this.btnAddShopItem.TabIndex = 59;
            this.btnAddShopItem.Text = "添加";
            this.btnAddShopItem.UseVisualStyleBackColor = true;
            this.btnAddShopItem.Click += new EventHandler(this.btnAddShopItem_Click);
            // 
            // btnRemoveShopItem
            // 
            this.btnRemoveShopItem.Location = new Point(306, 53);
            this.btnRemoveShopItem.Name = "btnRemoveShopItem";
            this.btnRemoveShopItem.Size = new Size(59, 23);
            this.btnRemoveShopItem.TabIndex = 60;
            this.btnRemoveShopItem.Text = "删除";
            this.btnRemoveShopItem.UseVisualStyleBackColor = true;
            this.btnRemoveShopItem.Click += new EventHandler(this.btnRemoveShopItem_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(266, 27);
            this.label4.Name = "label4";
            this.label4.Size = new Size(55, 13);
            this.label4.TabIndex = 61;
            this.label4.Text = "分类中的";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.btnRemoveAllShoppingItems);
            this.groupBox1.Controls.Add(this.labelItemRemainInfo);
            this.groupBox1.Controls.Add(this.chkAutoShopping);
            this.groupBox1.Controls.Add(this.txtEditShopTargetNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lsvShoppingItems);
            this.groupBox1.Controls.Add(this.btnRemoveShopItem);
            this.groupBox1.Controls.Add(this.combBuyResource);
            this.groupBox1.Controls.Add(this.btnAddShopItem);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtShopItemTargetNum);
            this.groupBox1.Controls.Add(this.combTargetClass);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.combTargetItem);
            this.groupBox1.Location = new Point(40, 108);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(488, 382);
            this.groupBox1.TabIndex = 62;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "商店购买";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkARENA);
            this.groupBox2.Controls.Add(this.chkCSKING);
            this.groupBox2.Controls.Add(this.chkLONGMARCH);
            this.groupBox2.Controls.Add(this.chkCORPS);
            this.groupBox2.Controls.Add(this.chkARMAMENT);
            this.groupBox2.Controls.Add(this.chkGOODS);
            this.groupBox2.Controls.Add(this.chkVALUABLE);
            this.groupBox2.Controls.Add(this.chkEXPLOIT);
            this.groupBox2.Controls.Add(this.chkBLACK);
            this.groupBox2.Location = new Point(352, 93);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(121, 279);
            this.groupBox2.TabIndex = 66;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "以下商店自动使用免费刷新";
            // 
            // chkARENA
            // 
            this.chkARENA.AutoSize = true;
            this.chkARENA.Location = new Point(19, 250);
            this.chkARENA.Name = "chkARENA";
            this.chkARENA.Size = new Size(74, 17);
            this.chkARENA.TabIndex = 8;
            this.chkARENA.Text = "竞技商店";
            this.chkARENA.UseVisualStyleBackColor = true;
            this.chkARENA.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkCSKING
            // 
            this.chkCSKING.AutoSize = true;
            this.chkCSKING.Location = new Point(19, 226);
            this.chkCSKING.Name = "chkCSKING";
            this.chkCSKING.Size = new Size(74, 17);
            this.chkCSKING.TabIndex = 7;
            this.chkCSKING.Text = "王者商店";
            this.chkCSKING.UseVisualStyleBackColor = true;
            this.chkCSKING.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkLONGMARCH
            // 
            this.chkLONGMARCH.AutoSize = true;
            this.chkLONGMARCH.Location = new Point(19, 200);
            this.chkLONGMARCH.Name = "chkLONGMARCH";
            this.chkLONGMARCH.Size = new Size(74, 17);
            this.chkLONGMARCH.TabIndex = 6;
            this.chkLONGMARCH.Text = "西域商店";
            this.chkLONGMARCH.UseVisualStyleBackColor = true;
            this.chkLONGMARCH.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkCORPS
            // 
            this.chkCORPS.AutoSize = true;
            this.chkCORPS.Location = new Point(19, 172);
            this.chkCORPS.Name = "chkCORPS";
            this.chkCORPS.Size = new Size(74, 17);
            this.chkCORPS.TabIndex = 5;
            this.chkCORPS.Text = "势力商店";
            this.chkCORPS.UseVisualStyleBackColor = true;
            this.chkCORPS.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkARMAMENT
            // 
            this.chkARMAMENT.AutoSize = true;
            this.chkARMAMENT.Location = new Point(19, 143);
            this.chkARMAMENT.Name = "chkARMAMENT";
            this.chkARMAMENT.Size = new Size(62, 17);
            this.chkARMAMENT.TabIndex = 4;
            this.chkARMAMENT.Text = "军械铺";
            this.chkARMAMENT.UseVisualStyleBackColor = true;
            this.chkARMAMENT.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkGOODS
            // 
            this.chkGOODS.AutoSize = true;
            this.chkGOODS.Location = new Point(19, 113);
            this.chkGOODS.Name = "chkGOODS";
            this.chkGOODS.Size = new Size(62, 17);
            this.chkGOODS.TabIndex = 3;
            this.chkGOODS.Text = "杂货铺";
            this.chkGOODS.UseVisualStyleBackColor = true;
            this.chkGOODS.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkVALUABLE
            // 
            this.chkVALUABLE.AutoSize = true;
            this.chkVALUABLE.Location = new Point(19, 85);
            this.chkVALUABLE.Name = "chkVALUABLE";
            this.chkVALUABLE.Size = new Size(62, 17);
            this.chkVALUABLE.TabIndex = 2;
            this.chkVALUABLE.Text = "珍宝阁";
            this.chkVALUABLE.UseVisualStyleBackColor = true;
            this.chkVALUABLE.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkEXPLOIT
            // 
            this.chkEXPLOIT.AutoSize = true;
            this.chkEXPLOIT.Location = new Point(19, 59);
            this.chkEXPLOIT.Name = "chkEXPLOIT";
            this.chkEXPLOIT.Size = new Size(62, 17);
            this.chkEXPLOIT.TabIndex = 1;
            this.chkEXPLOIT.Text = "都尉府";
            this.chkEXPLOIT.UseVisualStyleBackColor = true;
            this.chkEXPLOIT.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // chkBLACK
            // 
            this.chkBLACK.AutoSize = true;
            this.chkBLACK.Location = new Point(19, 34);
            this.chkBLACK.Name = "chkBLACK";
            this.chkBLACK.Size = new Size(74, 17);
            this.chkBLACK.TabIndex = 0;
            this.chkBLACK.Text = "黑市商店";
            this.chkBLACK.UseVisualStyleBackColor = true;
            this.chkBLACK.CheckedChanged += new EventHandler(this.chkBLACK_CheckedChanged);
            // 
            // btnRemoveAllShoppingItems
            // 
            this.btnRemoveAllShoppingItems.Location = new Point(371, 53);
            this.btnRemoveAllShoppingItems.Name = "btnRemoveAllShoppingItems";
            this.btnRemoveAllShoppingItems.Size = new Size(68, 23);
            this.btnRemoveAllShoppingItems.TabIndex = 65;
            this.btnRemoveAllShoppingItems.Text = "全部删除";
            this.btnRemoveAllShoppingItems.UseVisualStyleBackColor = true;
            this.btnRemoveAllShoppingItems.Click += new EventHandler(this.btnRemoveAllShoppingItems_Click);
            // 
            // labelItemRemainInfo
            // 
            this.labelItemRemainInfo.AutoSize = true;
            this.labelItemRemainInfo.Location = new Point(159, 59);
            this.labelItemRemainInfo.Name = "labelItemRemainInfo";
            this.labelItemRemainInfo.Size = new Size(55, 13);
            this.labelItemRemainInfo.TabIndex = 64;
            this.labelItemRemainInfo.Text = "                ";
            // 
            // chkAutoShopping
            // 
            this.chkAutoShopping.AutoSize = true;
            this.chkAutoShopping.Location = new Point(6, 0);
            this.chkAutoShopping.Name = "chkAutoShopping";
            this.chkAutoShopping.Size = new Size(98, 17);
            this.chkAutoShopping.TabIndex = 63;
            this.chkAutoShopping.Text = "自动商店购买";
            this.chkAutoShopping.UseVisualStyleBackColor = true;
            this.chkAutoShopping.CheckedChanged += new EventHandler(this.chkAutoShopping_CheckedChanged);
            // 
            // txtEditShopTargetNum
            // 
            this.txtEditShopTargetNum.Location = new Point(235, 118);
            this.txtEditShopTargetNum.Name = "txtEditShopTargetNum";
            this.txtEditShopTargetNum.Size = new Size(97, 20);
            this.txtEditShopTargetNum.TabIndex = 62;
            this.txtEditShopTargetNum.Text = "0";
            this.txtEditShopTargetNum.Visible = false;
            this.txtEditShopTargetNum.TextChanged += new EventHandler(this.txtEditShopTargetNum_TextChanged);
            // 
            // txtShopItemTargetNum
            // 
            this.txtShopItemTargetNum.Location = new Point(99, 55);
            this.txtShopItemTargetNum.Name = "txtShopItemTargetNum";
            this.txtShopItemTargetNum.Size = new Size(56, 20);
            this.txtShopItemTargetNum.TabIndex = 58;
            this.txtShopItemTargetNum.Text = "0";
            // 
            // btnDoJiuyan
            // 
            this.btnDoJiuyan.Location = new Point(216, 15);
            this.btnDoJiuyan.Name = "btnDoJiuyan";
            this.btnDoJiuyan.Size = new Size(90, 27);
            this.btnDoJiuyan.TabIndex = 63;
            this.btnDoJiuyan.Text = "全部烈酒酒宴";
            this.btnDoJiuyan.UseVisualStyleBackColor = true;
            this.btnDoJiuyan.Click += new EventHandler(this.btnDoJiuyan_Click);
            // 
            // btnBuySilver
            // 
            this.btnBuySilver.Location = new Point(336, 15);
            this.btnBuySilver.Name = "btnBuySilver";
            this.btnBuySilver.Size = new Size(90, 27);
            this.btnBuySilver.TabIndex = 64;
            this.btnBuySilver.Text = "集市购买银两";
            this.btnBuySilver.UseVisualStyleBackColor = true;
            this.btnBuySilver.Click += new EventHandler(this.btnBuySilver_Click);
            // 
            // btnBuyFood
            // 
            this.btnBuyFood.Location = new Point(438, 15);
            this.btnBuyFood.Name = "btnBuyFood";
            this.btnBuyFood.Size = new Size(90, 27);
            this.btnBuyFood.TabIndex = 65;
            this.btnBuyFood.Text = "集市购买粮草";
            this.btnBuyFood.UseVisualStyleBackColor = true;
            this.btnBuyFood.Click += new EventHandler(this.btnBuyFood_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtBuyFoodTimes);
            this.groupBox3.Controls.Add(this.txtBuySileverTimes);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.chkTradeResource);
            this.groupBox3.Location = new Point(40, 48);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(488, 54);
            this.groupBox3.TabIndex = 66;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "     ";
            // 
            // txtBuyFoodTimes
            // 
            this.txtBuyFoodTimes.Location = new Point(332, 26);
            this.txtBuyFoodTimes.Name = "txtBuyFoodTimes";
            this.txtBuyFoodTimes.Size = new Size(41, 20);
            this.txtBuyFoodTimes.TabIndex = 59;
            this.txtBuyFoodTimes.Text = "1";
            this.txtBuyFoodTimes.TextChanged += new EventHandler(this.txtBuyFoodTimes_TextChanged);
            // 
            // txtBuySileverTimes
            // 
            this.txtBuySileverTimes.Location = new Point(138, 26);
            this.txtBuySileverTimes.Name = "txtBuySileverTimes";
            this.txtBuySileverTimes.Size = new Size(39, 20);
            this.txtBuySileverTimes.TabIndex = 58;
            this.txtBuySileverTimes.Text = "1";
            this.txtBuySileverTimes.TextChanged += new EventHandler(this.txtBuySileverTimes_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(217, 29);
            this.label7.Name = "label7";
            this.label7.Size = new Size(115, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "每天购买粮草次数：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(25, 29);
            this.label6.Name = "label6";
            this.label6.Size = new Size(115, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "每天购买银两次数：";
            // 
            // chkTradeResource
            // 
            this.chkTradeResource.AutoSize = true;
            this.chkTradeResource.Location = new Point(6, 0);
            this.chkTradeResource.Name = "chkTradeResource";
            this.chkTradeResource.Size = new Size(134, 17);
            this.chkTradeResource.TabIndex = 0;
            this.chkTradeResource.Text = "黄金购买银两和粮草";
            this.chkTradeResource.UseVisualStyleBackColor = true;
            this.chkTradeResource.CheckedChanged += new EventHandler(this.chkTradeResource_CheckedChanged);
            // 
            // LuoyangAffairPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnBuyFood);
            this.Controls.Add(this.btnBuySilver);
            this.Controls.Add(this.btnDoJiuyan);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkAutoFreeAffair);
            this.Name = "LuoyangAffairPage";
            this.Size = new Size(760, 496);
            this.Load += new EventHandler(this.PageLuoyangAffair_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
