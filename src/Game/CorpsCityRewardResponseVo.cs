/*
 * Holds a city reward response: base food and silver, a fund, a city count, an hour, an untyped
 * chestMap, a cityInfo array and a nested personalReward. chestMap is filled as a
 * Dictionary<string, object> of raw strings, nested maps or object arrays.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 CorpsCityRewardResponseVo
///<para>
/// baseFood {int};
///</para>
///<para>
/// baseSilver {int};
///</para>
///<para>
/// chestMap {Dictionary 类型, 内含对象类型为 :Object};
///</para>
///<para>
/// cityInfo {Array}; (数组数据的类型为:CityEnemyVo)
///</para>
///<para>
/// cityNum {int};
///</para>
///<para>
/// corpsFund {int};
///</para>
///<para>
/// hour {int};
///</para>
///<para>
/// personalReward {DisplayRewardPackageVo};
///</para>
///</summary>
    class CorpsCityRewardResponseVo : JsonModel
    {
        public int baseFood;
        public int baseSilver;
        public Dictionary<string, object> chestMap;
        public Array cityInfo;
        public int cityNum;
        public int corpsFund;
        public int hour;
        public DisplayRewardPackageVo personalReward;

        public CorpsCityRewardResponseVo()
            : base()
        {
            // Lets each object element of cityInfo be built as a CityEnemyVo; that type must
            // derive from JsonModel or the cast in ParseArray throws.
            m_ArrayDict.Add("cityInfo", typeof(CityEnemyVo));
        }
    }
}
