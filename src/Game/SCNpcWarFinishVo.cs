/*
 * Carries one 64-bit id, read with long.TryParse so values beyond the Int32 range are kept.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 SCNpcWarFinishVo
///<para>
/// id {long};
///</para>
///</summary>
    class SCNpcWarFinishVo : JsonModel
    {
        public long id;
        
        public SCNpcWarFinishVo()
            : base()
        {
        }
    }
}
