/*
 * Holds item and res strings with a count; a JSON key is stored only when it matches one of these
 * field names, ignoring case.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 DisplayResourceItemVo
///<para>
/// item {String};
///</para>
///<para>
/// num {int};
///</para>
///<para>
/// res {String};
///</para>
///</summary>
    class DisplayResourceItemVo : JsonModel
    {
        public string item;
        public int num;
        public string res;
        
        public DisplayResourceItemVo()
            : base()
        {
        }
    }
}
