/*
 * Response describing cars as an int array registered in m_ArrayDict, along with the purchase
 * flags, discount time and expiry time.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class EscortCarResponseVo : JsonModel
    {
        public int buyCarDiscountTime;
        public bool canBuy;
        public Array cars;
        public bool discount;
        public int expireTime;

        public static object keyTypeMap;

        public EscortCarResponseVo()
            : base()
        {
            this.m_ArrayDict.Add("cars", typeof(int));
        }
    }
}
