/*
 * Collects email attachments on a timer, but only while auto mode is on. The constructor
 * subscribes to the "EmailNotice" action, so a server notice reschedules the timer with
 * Change(50). SetAutoCollect switches ticking on or off. Each tick calls openInBox and then walks
 * the player's iop16246006 email cache by index. Only unclaimed attachments are requested.
 */
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist
{
    /// <summary>
    /// 邮件收取线程
    /// </summary>
    class AutoEmailCollector : TimerTask
    {
        public AutoEmailCollector(GameAssistant User) : base(User)
        {
            User.AddActionHandler("EmailNotice", OnEmailNotice);
        }
        /// <summary>
        /// 基类关联版本
        /// </summary>
        private GameAssistant User
        {
            get { return m_User as GameAssistant; }
        }
        /// <summary>
        /// Read by Tick on every firing, so the timer can stay scheduled while this flag alone
        /// blocks work.
        /// </summary>
        bool m_bAuto = false; //自动模式

        public override void Tick()
        {
            // A notice that arrives after SetAutoCollect(false) still reschedules the timer
            // through OnEmailNotice, but the tick stops here and sends no request.
            if (m_bAuto == false)
                return;

            DoGetEmailAttachement();
        }

        /// <summary>
        /// 设置自动模式
        /// </summary>
        /// <param name="bAuto"></param>
        public void SetAutoCollect(bool bAuto)
        {
            m_bAuto = bAuto;
            if (m_bAuto == true)
            {
                User.iou16277955("开启自动收取邮件");
                this.Change(50);
            }
            else
            {
                this.Change(-1); //关闭
                User.iou16277955("关闭自动收取邮件");
            }
        }

        private void OnEmailNotice(string result)
        {
            Change(50);
        }
        //收取
        private void DoGetEmailAttachement()
        {
            User.m_MessageEmail.openInBox();
            // Indexes from 0 and stops at the first position where GetEmailVo returns null. There
            // is no fixed count, so the walk covers however many entries the cache holds.
            int nIndex = 0;
            while (true)
            {
                DispEmailVo emailVo = User.Player.iop16246006.GetEmailVo(nIndex);
                if (emailVo != null)
                {
                    ReadResponseVo emailDetailVo = User.m_MessageEmail.read(emailVo.id);
                    // Requests the attachment only when the detail has a record and isGot is 0. A
                    // false result from getAttachment is dropped without any message.
                    if (emailDetailVo.record != null && emailDetailVo.isGot == 0)
                    {
                        bool bGot = User.m_MessageEmail.getAttachment(emailVo.id);
                        if (bGot)
                        {
                            string strMsg = string.Format("成功收取邮件<{0}>", emailVo.subject);
                            User.iou16277955(strMsg);
                        }
                    }
                }
                else
                    break;
                nIndex++;
            }
        }
    }
}
