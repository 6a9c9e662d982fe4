/*
 * Request carrying a login code and a type string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class LoginRequestVo : JsonModel
    {
        public string loginCode;
        public string type;

        public LoginRequestVo():base()
        {
        }
    }
}
