/*
 * Notice model that carries only the mail type string.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class EmailNoticeVo : JsonModel
    {
        /// <summary>
        /// 邮件类型
        /// </summary>
        public string type;
    }
}
