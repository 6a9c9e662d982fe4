/*
 * A shop entry. IsSame compares config, discount and sold by value, and throws
 * NullReferenceException when given null.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ShopItemVo : JsonModel
    {
        public int config;
        public int discount;         // 折扣
        public bool sold;            // 是否已经购买

        public bool IsSame(ShopItemVo itVo)
        {
            return config == itVo.config &&
                discount == itVo.discount &&
                sold == itVo.sold;
        }
    }
}
