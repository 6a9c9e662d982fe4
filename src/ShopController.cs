using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

#if ARRAYLIST
#else
using System.Collections.Generic;
#endif

using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
    internal class ShopItemInfo
    {
        public string Label;
        public string ShopType;
        public string ItemKey;
        public int MaxStock;

        public bool IsSame(ShopItemInfo shopItemInfo)
        {
            return this.ShopType == shopItemInfo.ShopType && this.ItemKey == shopItemInfo.ItemKey;
        }

        public bool IsEnabled = true;
    }
    internal class AutoShopBuyer : ScheduledAction
    {
        private bool m_bAutoShop = false;
        public Dictionary<string, ShopInventory> shopCache;
        /// <summary>
        /// 目标商品列表
        /// </summary>
        public List<ShopItemInfo> pendingItems;
        public List<string> m_RefreshShopList;
        private int m_nNextRefreshSec = 0;

        public AutoShopBuyer(GameClient User)
            : base(User)
        {
            shopCache = new Dictionary<string, ShopInventory>();
            pendingItems = new List<ShopItemInfo>();
            m_RefreshShopList = new List<string>();
        }        

        private GameClient User
        {
            get { return m_User as GameClient; }
        }

        public override void OnTick()
        {
            if (m_bAutoShop)
            {
                DoShopping();
            }
        }

        public void SetAutoBuy(bool bAuto)
        {
            m_bAutoShop = bAuto;
            if (m_bAutoShop)
            {
                User.LogInfo("开启自动购买商店物品");
                this.Change(50);
            }
            else
            {
                this.Change(-1);
                User.LogInfo("关闭自动购买商店物品");
            }
        }

        //购买的类型(去掉里面不需要购买的类型)
        private void DoShopping()
        {
            m_nNextRefreshSec = 99999;//最长约27小时查询一次

            purchase("BLACK");
            purchase("EXPLOIT");
            if (User.Player.Resource.LEVEL >= 45)
            {
                purchase("VALUABLE");
            }
            if (User.Player.Corps.JoinedCorps != null)
            {
                purchase("CORPS");
            }

            purchase("GOODS");
            purchase("ARMAMENT");
            purchase("LONGMARCH");
            if (User.Player.Resource.LEVEL >= 50)
            {
                purchase("CSKING");
            }
            purchase("ARENA");
            if (m_bAutoShop)
            {
                TimeSpan ts = new TimeSpan(0, 0, m_nNextRefreshSec);//结束时间为秒
                User.LogInfo(string.Format("下次商店购买将在{0}以后进行", ts));

                this.Change((m_nNextRefreshSec + 1) * 1000);
            }
        }

        private void purchase(string shopType)
        {
            if (!m_bAutoShop) return;

            string type = GameUtils.GetShopName(shopType);

            ShopInfoResponseVo shopInfo = User.guideMessage.getShopInfo(shopType);

            while (true)
            {

                if (m_nNextRefreshSec > shopInfo.refreshSeconds)
                {
                    m_nNextRefreshSec = shopInfo.refreshSeconds;
                }

                if (!shopCache.ContainsKey(shopType))
                {
                    shopCache.Add(shopType, new ShopInventory());
                }

                ShopInventory shopItem = shopCache[shopType];
                shopItem.UpdateInfo(shopInfo, User);

                Dictionary<int, ShopItemInfo> shoppingList;
                lock (pendingItems)
                {
                    shoppingList = shopItem.GetTargetItemsList(pendingItems);
                }
                Thread.Sleep(500);

                if (shopItem.IsNew || shoppingList.Count > 0)
                {
                    User.LogInfo(shopItem.GetListInfo());

                    if (shoppingList.Count > 0)
                    {
                        foreach (int index in shoppingList.Keys)
                        {
                            ShopItemEntry buyItem = shopItem.ItemList[index];


                            int itemCount = User.Player.GetItemCount(buyItem.config.cost);
                            if (itemCount < buyItem.price)
                            {
                                User.m_Logger.LogImportant(string.Format("{0}不足，无法购买", buyItem.config.cost));
                            }
                            else
                            {
                                int nNum = User.Player.GetItemCount(buyItem._item.showName);
                                if (nNum + buyItem.config.num <= shoppingList[index].MaxStock)
                                {
                                    if (shopType == "BLACK" || shopType == "CORPS")
                                    {
                                        if (shopInfo.buyTimes == 0)
                                        {
                                            User.LogInfo(type + "购买次数已用完");
                                            return;
                                        }
                                    }

                                    if (User.guideMessage.buyShopItem(shopType, index))
                                    {
                                        User.m_Logger.LogTips(string.Format("<{0}>购买成功", buyItem._item.showName));
                                    }
                                    else
                                    {
                                        User.m_Logger.LogImportant(string.Format("<{0}>购买失败", buyItem._item.showName));
                                    }
                                    Thread.Sleep(500);
                                }
                                else
                                {
                                    User.m_Logger.LogImportant(string.Format("<{0}>购买后超过库存上限，此次不买！", buyItem._item.showName));
                                }
                            }
                        }
                    }
                }

                //刷新
                if (shopInfo.refreshTimes == 0 && m_RefreshShopList.Contains(shopType))
                {
                    shopInfo = User.guideMessage.refreshShop(shopType, false);
                    if (shopInfo.items != null && shopInfo.items.Length > 0)
                    {
                        User.m_Logger.LogTips(string.Format("成功刷新一次{0}", type));
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
        }
    }
}
