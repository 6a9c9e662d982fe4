/*
 * Tracks one shop's counters and listings and decides whether a server refresh changed them.
 * UpdateInfo first passes the response and this object to GameUtils.CopyMatchingMembers. It then
 * compares incoming items position by position with IsSame. Only a changed count or a changed item
 * rebuilds ItemList through the user's Config lookups, and IsNew records whether that happened.
 * GetTargetItemsList matches listings against wanted slots, and GetListInfo formats them.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Game
{
    /// <summary>
    /// 商场信息
    /// </summary>
    class ShopInventory
    {
        /// <summary>
        /// True before the first update. Afterwards it means the last UpdateInfo rebuilt the list.
        /// </summary>
        public bool IsNew = true;
        public List<ShopItemEntry> ItemList;

        public string type; //商场类型
        public int buyTimes; //可购买次数
        public int refreshSeconds; //距离下一次刷新时间
        public int refreshTimes; //剩余可刷新次数
        public int todayTimes; //已购买次数

        public ShopInventory()
        {
            IsNew = true;
            ItemList = new List<ShopItemEntry>();
        }

        /// <summary>
        /// 服务器有刷新
        /// </summary>
        /// <param name="respVo"></param>
        public void UpdateInfo(ShopInfoResponseVo respVo, GameClient _user)
        {
            GameUtils.CopyMatchingMembers(respVo, this);

            // Reset before the comparison, so an unchanged response leaves it false.
            IsNew = false;

            if (respVo.items == null
                || respVo.items.Length == 0
                )
            {
                // An empty response forces refreshTimes to 1 and clears the listings. IsNew stays
                // false in this case.
                this.refreshTimes = 1; //没有商品
                this.ItemList.Clear();
                return;
            }

            // For example, with 6 items both times and the third differing, IsNew becomes true and
            // the whole list is rebuilt.
            if (respVo.items.Length == ItemList.Count)
            {
                for (int i = 0; i < respVo.items.Length; i++)
                {
                    ShopItemVo detail = respVo.items.GetValue(i) as ShopItemVo;
                    if (ItemList[i].IsSame(detail) == false)
                    {
                        IsNew = true;
                        break;
                    }
                }
            }
            else
                IsNew = true;

            if (IsNew)
            {
                this.ItemList.Clear();
                
                foreach (Object trItem in respVo.items)
                {
                    ShopItemVo itemDetail = trItem as ShopItemVo;

                    // Items with no ItemInfo or no ItemConfig are skipped. ItemList can then be
                    // shorter than respVo.items, so the next update sees a different count and
                    // rebuilds again.
                    KingAssist.Config.ShopItemConfig detail = _user.Config.GetShopItem(respVo.type, itemDetail.config);
                    if (detail != null)
                    {
                        KingAssist.Config.ItemConfig itemBasic = _user.Config.getItemByItemID(detail.name);
                        if (itemBasic != null)
                        {
                            ShopItemEntry entry = new ShopItemEntry();
                            entry.setVo(itemDetail, detail, itemBasic);
                            ItemList.Add(entry);
                        }
                    }
                }
            }
        }

        public string GetListInfo()
        {
            StringBuilder b = new StringBuilder();
            // Entry texts from GetDisplayText are appended with no separator between them.
            b.AppendFormat("<{0}>商品列表：", GameUtils.GetShopName(type));
            foreach (ShopItemEntry item in ItemList)
            {
                b.Append(item.GetDisplayText());
            }

            return b.ToString();
        }
        /// <summary>
        /// 获取列表中出现的可购买物品和数量
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, ShopItemInfo> GetTargetItemsList(List<ShopItemInfo> shopItemList)
        {
            // Keys are positions in ItemList. Each listing takes the first slot it matches. The
            // result is empty when nothing matches.
            Dictionary<int, ShopItemInfo> resultList = new Dictionary<int, ShopItemInfo>();
            for (int i = 0; i < ItemList.Count; i++)
            {
                ShopItemEntry item = ItemList[i];
                foreach (ShopItemInfo detail in shopItemList)
                {
                    if (item.IsTargetShopItem(detail))
                    {
                        resultList.Add(i, detail);
                        break;
                    }
                }
            }

            return resultList;
        }
    }
}
