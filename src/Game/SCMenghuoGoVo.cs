/*
 * Carries a single integer id; a non-numeric id token is parsed as 0.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 SCMenghuoGoVo
///<para>
/// id {int};
///</para>
///</summary>
    class SCMenghuoGoVo : JsonModel
    {
        public int id;
        
        public SCMenghuoGoVo()
            : base()
        {
        }
    }
}
