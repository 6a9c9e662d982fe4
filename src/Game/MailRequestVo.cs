/*
 * Request JSON model carrying one 64-bit emailId.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class MailRequestVo : JsonModel
    {
        public long emailId;
    }
}
