/*
 * A shop item row with no fields beyond those inherited from ShopItemConfig.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;

    internal class JunxiepuShopItemConfig : ShopItemConfig
    {
    }
}
