/*
 * Describes one exchange-shop entry; IsSame treats two entries as the same item when category and
 * code match, ignoring title, count and IsEnabled.
 */
namespace KingAssist
{
    // 兑换里项目列表实体对象
    class ShopItemInfo
    {
        public string ItemTitle;
        public string ItemCategory;
        public string ItemCode;
        public int ItemCount;

        public bool IsEnabled = true;

        public bool IsSame(ShopItemInfo shopItemInfo)
        {
            return ItemCategory == shopItemInfo.ItemCategory
                && ItemCode == shopItemInfo.ItemCode;
        }
    }
}
