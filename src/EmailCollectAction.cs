/*
 * Collects mail attachments. SetAutoCollect(true) and every EmailNotice message call Change(50) to
 * ask for a tick, and each tick, only while collecting is on, reads every inbox mail and takes
 * attachments not yet claimed.
 */
using System;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
	class EmailCollectAction : ScheduledAction
	{
		private bool m_bStopEmailAuto;
		public EmailCollectAction(GameClient User)
			: base(User)
		{
			User.RegisterHandler("EmailNotice", OnEmailNotice);
		}

		private GameClient User { get { return m_User as GameClient; } }

		/// <summary>
		/// 处理间隙
		/// </summary>
		public override void OnTick()
		{
			// m_bStopEmailAuto holds true while collecting is on; a notice arriving while it is
			// off still asks for a tick, which then does nothing.
			if (m_bStopEmailAuto)
			{
				DoGetEmailAttachement();
			}
		}

		/// <summary>
		/// 设置并打开或关闭自动收取邮件
		/// </summary>
		/// <param name="bAuto"></param>
		public void SetAutoCollect(bool bAuto)
		{
			m_bStopEmailAuto = bAuto;
			if (m_bStopEmailAuto)
			{
				User.LogInfo("开启自动收取邮件");
				Change(50);
			}
			else
			{
				Change(-1);
				User.LogInfo("关闭自动收取邮件");
			}
		}

		/// <summary>
		/// 收到收取邮件的消息
		/// </summary>
		/// <param name="result"></param>
		void OnEmailNotice(String result)
		{
			Change(50);
		}

		/// <summary>
		/// 收取邮件
		/// </summary>
		void DoGetEmailAttachement()
		{
			User.m_MessageEmail.openInBox();
			int i = 0;
			while (true)
			{
				// The index walk ends at the first null from GetEmailVo.
				DispEmailVo mail = User.Player.m_EmailInfo.GetEmailVo(i);
				if (mail == null) break;

				ReadResponseVo response = User.m_MessageEmail.read(mail.EmailId);
				if (response.record != null)
				{
					// Only mails with a record and isGot of 0 are claimed, and each success is
					// logged with the mail's subject.
					if (response.isGot == 0)
					{
						if (User.m_MessageEmail.getAttachment(mail.EmailId))
						{
							String strMsg = string.Format("成功收取邮件<{0}>", mail.subject);
							User.LogInfo(strMsg);
						}
					}
				}
				i++;
			}
		}
	}
}
