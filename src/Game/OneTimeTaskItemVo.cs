/*
 * Pairs a task type string with a finished flag; a missing finished key leaves the flag false.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 OneTimeTaskItemVo
///<para>
/// finished {Boolean};
///</para>
///<para>
/// type {String};
///</para>
///</summary>
    class OneTimeTaskItemVo : JsonModel
    {
        public bool finished;
        public string type;
        
        public OneTimeTaskItemVo()
            : base()
        {
        }
    }
}
