/*
 * One listing of a shop as ShopInventory keeps it: the server's listing (ShopItemVo), the shop item
 * config it names (what is sold, how many, for which currency) and the item config of the goods.
 * IsTargetShopItem tells whether the listing is one the shopping list wants.
 */
using KingAssist.Config;

namespace KingAssist.Game
{
    class ShopItemEntry
    {
        public ShopItemVo vo;
        public ShopItemConfig config;
        public ItemConfig _item;
        public int price;

        public void setVo(ShopItemVo itemVo, ShopItemConfig itemInfo, ItemConfig itemConfig)
        {
            vo = itemVo;
            config = itemInfo;
            _item = itemConfig;
            price = itemConfig.price;
        }

        public bool IsSame(ShopItemVo itemVo)
        {
            return vo.IsSame(itemVo);
        }

        // 未售出，且商品和货币都与购买目标一致
        public bool IsTargetShopItem(ShopItemInfo target)
        {
            return target.IsEnabled && !vo.sold
                && _item.showName == target.ShopType
                && config.cost == target.ItemKey;
        }

        public string GetDisplayText()
        {
            return string.Format("[{0}X{1} {2}{3}]", _item.showName, config.num, price, config.cost);
        }
    }
}
