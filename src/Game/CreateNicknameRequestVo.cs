/*
 * Request body carrying the nickname to create.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CreateNicknameRequestVo : JsonModel
    {
        public string nickname;	
    }
}
