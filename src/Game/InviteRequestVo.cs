/*
 * Request body with a single field, the invitee's channel string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class InviteRequestVo : JsonModel
    {
        /// <summary>
        /// 被邀请的人所在的渠道
        /// </summary>
        public string channel;
    }
}
