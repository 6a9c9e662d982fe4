/*
 * Holds one nested DisplayTaskVo, which the base parser creates with its parameterless constructor
 * when the task value is a JSON object.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 SCAcceptTaskVo
///<para>
/// task {DisplayTaskVo};
///</para>
///</summary>
    class SCAcceptTaskVo : JsonModel
    {
        public DisplayTaskVo task;
        
        public SCAcceptTaskVo()
            : base()
        {
        }
    }
}
