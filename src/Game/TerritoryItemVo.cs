/*
 * Describes one territory entry with a city number, names, scale and a peace flag, filled by
 * case-insensitive field match; keys with no matching field are read and ignored.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 TerritoryItemVo
///<para>
/// city {int};
///</para>
///<para>
/// corpsName {String};
///</para>
///<para>
/// name {String};
///</para>
///<para>
/// peace {Boolean};
///</para>
///<para>
/// scale {String};
///</para>
///</summary>
    class TerritoryItemVo : JsonModel
    {
        public int city;
        public string corpsName;
        public string name;
        public bool peace;
        public string scale;
        
        public TerritoryItemVo()
            : base()
        {
        }
    }
}
