/*
 * Declares no fields of its own, so parsing into it keeps no response data here.
 */
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

namespace KingAssist.Game
{
    class PatrolEventResponseVo : JsonModel
    {
    }
}
