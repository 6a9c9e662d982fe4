/*
 * Describes one city industry slot: an assigned flag and times, a bid price, a nickname, product
 * tips, a type and a reward list, all parsed from JSON.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 CityIndustryItemVo
///<para>
/// assigned {Boolean};
///</para>
///<para>
/// assignTime {int};
///</para>
///<para>
/// bidPrice {int};
///</para>
///<para>
/// expireTime {int};
///</para>
///<para>
/// industryId {int};
///</para>
///<para>
/// nickName {String};
///</para>
///<para>
/// productsTips {String};
///</para>
///<para>
/// reward {Array}; (数组数据的类型为:IndustryDailyRewardVo)
///</para>
///<para>
/// type {String};
///</para>
///</summary>
    class CityIndustryItemVo : JsonModel
    {
        public bool assigned;
        public int assignTime;
        public int bidPrice;
        public int expireTime;
        public int industryId;
        public string nickName;
        public string productsTips;
        public Array reward;
        public string type;
        
        public CityIndustryItemVo()
            : base()
        {
            // Without this entry the reward array would be read and discarded; with it, each
            // object element becomes an IndustryDailyRewardVo and the array is stored as object[].
            m_ArrayDict.Add("reward", typeof(IndustryDailyRewardVo));
        }
    }
}
