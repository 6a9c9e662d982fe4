/*
 * Carries the client time as a string, which Encode writes in quotes, or gives {} when it is null.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 PingRequestVo
///<para>
/// clientTime {String};
///</para>
///</summary>
    class PingRequestVo : JsonModel
    {
        public string clientTime;
        
        public PingRequestVo()
            : base()
        {
        }
    }
}
