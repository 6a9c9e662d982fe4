/*
 * Holds one chat message with the string fields cname, corpsId, flag, ename, rn, mg and ty, the
 * bool dbl, and the integers did, tid and exp. Each is filled when a JSON key matches its name
 * ignoring case. Encode writes the non-null strings and always writes the bool and integer fields.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 AbstractChatMessageVo
///<para>
/// cname {String};
///</para>
///<para>
/// corpsId {String};
///</para>
///<para>
/// flag {String};
///</para>
///<para>
/// dbl {Boolean};
///</para>
///<para>
/// did {int};
///</para>
///<para>
/// tid {int};
///</para>
///<para>
/// ename {String};
///</para>
///<para>
/// exp {int};
///</para>
///<para>
/// rn {String};
///</para>
///<para>
/// mg {String};
///</para>
///<para>
/// ty {String};
///</para>
///</summary>
    class AbstractChatMessageVo : JsonModel
    {
        public string cname;
        public string corpsId;
        public string flag;
        public bool dbl;
        public int did;
        public int tid;
        public string ename;
        public int exp;
        public string rn;
        public string mg;
        public string ty;

        public string MessageType { get { return ty; } }
        public int DialogId { get { return did; } }
        public bool IsDouble { get { return dbl; } }
        
        public AbstractChatMessageVo()
            : base()
        {
        }
    }
}
