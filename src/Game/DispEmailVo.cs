/*
 * Describes one mail entry with id, cata, sender, subject, status and type, and sendTime as an
 * integer. sendTime is parsed with int.TryParse, so a non-numeric token leaves it at 0.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 DispEmailVo
///<para>
/// cata {String};
///</para>
///<para>
/// id {int};
///</para>
///<para>
/// sender {String};
///</para>
///<para>
/// sendTime {int};
///</para>
///<para>
/// status {String};
///</para>
///<para>
/// subject {String};
///</para>
///<para>
/// type {String};
///</para>
///</summary>
    class DispEmailVo : JsonModel
    {
        public string cata;
        public int id;
        public string sender;
        public int sendTime;
        public string status;
        public string subject;
        public string type;

        public int EmailId { get { return id; } }
        
        public DispEmailVo()
            : base()
        {
        }
    }
}
