/*
 * Holds one entry with fields idx, n, nm and us; JSON keys match these names ignoring case, and us
 * is parsed as a bool.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 DisplayItemVo
///<para>
/// idx {int};
///</para>
///<para>
/// n {int};
///</para>
///<para>
/// nm {String};
///</para>
///<para>
/// us {Boolean};
///</para>
///</summary>
    class DisplayItemVo : JsonModel
    {
        public int idx;
        public int n;
        public string nm;
        public bool us;

        public int Number { get { return n; } set { n = value; } }
        public string DisplayName { get { return nm; } set { nm = value; } }
        public bool IsUsed { get { return us; } set { us = value; } }
        
        public DisplayItemVo()
            : base()
        {
        }
    }
}
