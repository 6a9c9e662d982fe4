/*
 * Bag entry built from a DisplayItemVo by copying four of its fields; realName is left for the
 * caller to set.
 */
using KingAssist.Game;

namespace KingAssist
{
    class BagItemVo : DisplayItemVo
    {
        /// <summary>
        /// Not filled by the constructor; PlayerState.GetBagItemByName and GetItemCount match bag
        /// items on this field.
        /// </summary>
        public string realName;

        public BagItemVo(DisplayItemVo dispVo)
        {
            this.idx = dispVo.idx;
            this.Number = dispVo.Number;
            this.DisplayName = dispVo.DisplayName;
            this.IsUsed = dispVo.IsUsed;
        }
    }
}
