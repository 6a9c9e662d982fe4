/*
 * Request body carrying the nickname to create.
 */
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

namespace KingAssist.Game
{
    class CreateNicknameRequestVo : JsonModel
    {
        public string nickname;	
    }
}
