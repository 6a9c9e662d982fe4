/*
 * Holds a gold cost, an experience percentage and a selected flag that becomes true only for a
 * case-insensitive true token.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 TrainIncreaseExpVo
///<para>
/// costGold {int};
///</para>
///<para>
/// expPercent {int};
///</para>
///<para>
/// selected {Boolean};
///</para>
///</summary>
    class TrainIncreaseExpVo : JsonModel
    {
        public int costGold;
        public int expPercent;
        public bool selected;

        public TrainIncreaseExpVo()
            : base()
        {
        }
    }
}
