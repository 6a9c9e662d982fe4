/*
 * Holds the current city number and a state string; missing keys leave curCity at 0 and state
 * null.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 PlayerCityInfoResponseVo
///<para>
/// curCity {int};
///</para>
///<para>
/// state {String};
///</para>
///</summary>
    class PlayerCityInfoResponseVo : JsonModel
    {
        public int curCity;
        public string state;
        
        public PlayerCityInfoResponseVo()
            : base()
        {
        }
    }
}
