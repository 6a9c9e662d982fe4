/*
 * Carries a single string field ci, read from and written to JSON by the base class.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 CorpsMessageVo
///<para>
/// ci {String};
///</para>
///</summary>
    class CorpsMessageVo : JsonModel
    {
        public string ci;
        
        public CorpsMessageVo()
            : base()
        {
        }
    }
}
