/*
 * Makes faction donations when auto-donate is on. SetAutoDonate schedules a tick 500 ms later, and
 * OnTick calls DoDonate. DoDonate loads joined-faction data if needed, checks the VIP level, then
 * donates every 1.5 s until the server's count reaches DonateTimes. It stops on a failed donation
 * or when auto-donate is turned off. It does not reschedule itself.
 */
using System;
using KingAssist.Game;
using KingAssist.Config;
using KingAssist.FrameWork;

namespace KingAssist
{
	internal class CActionCorp : ScheduledAction
	{
		/// <summary>
		/// Target for the server-reported daily count in rsp.times. For example, with times 0 and a
		/// target of 2, it donates twice.
		/// </summary>
		public int DonateTimes = 1;

		private bool m_bAuto;

		public CActionCorp(GameClient User) : base(User)
		{
		}

		private GameClient User
		{
			get { return m_User as GameClient; }
		}

		public override void OnTick()
		{
			if (m_bAuto)
			{
				DoDonate();
			}
		}

		public void SetAutoDonate(bool bAuto)
		{
			m_bAuto = bAuto;
			if (m_bAuto)
			{
				User.LogInfo("开启自动势力捐献");
				Change(500);
			}
			else
			{
				Change(-1);
				User.LogInfo("关闭自动势力捐献");
			}
		}

		private void DoDonate()
		{
			try
			{
				// The joined faction is fetched only when it is not already loaded. The second
				// check then covers an account that is in no faction.
				if (User.Player.Corps.JoinedCorps == null)
				{
					User.corpsJoinMessage.GetJoinedCorps();
				}

				if (User.Player.Corps.JoinedCorps == null)
				{
					User.LogInfo("你没有加入势力，无法进行捐献");
					return;
				}

				// The VIP level is checked only when a config entry for the donation exists.
				VipFuncitonOpenLevelConfig vipfunc = User.Config.getVIPFuncOpenConfig("军团捐献");
				if (vipfunc != null && User.Player.Resource.VIP_LEVEL < vipfunc.level)
				{
					User.LogInfo("VIP等级不足，无法进行势力捐献");
					return;
				}

				var rsp = User.corpsJoinMessage.getDonateInfo();
				while (rsp.times < DonateTimes)
				{
					System.Threading.Thread.Sleep(1500);
					// Checked after each pause, so turning auto-donate off ends the loop before
					// the next donation.
					if (!m_bAuto)
					{
						break;
					}
					if (User.corpsJoinMessage.donate())
					{
						User.LogInfo("完成一次势力捐献");
						// The count is read again from the server after each success rather than
						// being counted locally.
						rsp = User.corpsJoinMessage.getDonateInfo();
					}
					else
					{
						User.m_Logger.LogImportant("势力捐献失败");
						break;
					}
				}

				if (rsp.times >= DonateTimes)
				{
					User.LogInfo(string.Format("今日捐献已达{0}次",rsp.times));
				}
			}
			catch (Exception e)
			{
				User.LogInfo("Donate Error: " + e.Message);
			}
		}
	}
}
