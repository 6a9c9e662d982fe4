/*
 * Holds item and resource names with a count; Encode leaves out a null name, so an unset one never
 * appears in the output.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 ResourceOrItemDefVo
///<para>
/// item {String};
///</para>
///<para>
/// num {int};
///</para>
///<para>
/// resource {String};
///</para>
///</summary>
    class ResourceOrItemDefVo : JsonModel
    {
        public string item;
        public int num;
        public string resource;
        
        public ResourceOrItemDefVo()
            : base()
        {
        }
    }
}
