/*
 * Declares no fields of its own, so parsing into it keeps no response data here.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PatrolEventResponseVo : JsonModel
    {
    }
}
