/*
 * Spars with a list of named heroes, one hero per OnTick. Each tick takes the hero at m_CurIndex,
 * travels to its city if needed and toasts it when enabled. It then spars until the server reports
 * no matches left, MaxVisits is reached or a request fails. SetHeroes loads the list and resets
 * progress, SetAutoVisit starts or stops the run, and m_CurIndex and m_VisitTimes carry progress
 * between ticks.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
	/// <summary>
	/// 切磋天下英雄行为
	/// </summary>
	class CActionVisitHero : ScheduledAction
	{
		/// <summary>
		/// 单日最多免费切磋次数
		/// </summary>
		public const int MAX_FREE_TIMES = 3;

		// 需要切磋的英雄列表
		private List<string> m_VisitHeros;		
		// 从列表中找到第一个未切磋的英雄
		private int m_CurIndex;

		/// <summary>
		/// 切磋时出战的武将
		/// </summary>
		public HeroTeamVo SaveFormation;
		// 已切磋次数
		private int m_VisitTimes;
		/// <summary>
		/// 敬酒
		/// </summary>
		public bool ToastEnabled;
		/// <summary>
		/// 切磋最多次数
		/// </summary>
		public int MaxVisits = 15;

		/// <summary>
		/// 构造函数
		/// </summary>
		public CActionVisitHero(GameClient User) : base(User)
		{			
			m_VisitHeros = new List<string>();
			m_CurIndex = 0;
		}

		private GameClient User { get { return m_User as GameClient; } }

		/// <summary>
		/// 设置需要切磋的武将
		/// </summary>
		/// <param name="heros">武将名称列表</param>
		public void SetHeroes(List<string> heros)
		{
			m_VisitHeros.Clear();
			m_CurIndex = 0;
			// The count resets only here; SetAutoVisit(true) rewinds m_CurIndex but keeps
			// m_VisitTimes, so the MaxVisits budget spans restarts.
			m_VisitTimes = 0;			
			m_VisitHeros.AddRange(heros);
		}

		/// <summary>
		/// 打开或关闭自动切磋英雄
		/// </summary>
		/// <param name="bStart"></param>
		public void SetAutoVisit(bool bStart)
		{
			if (bStart)
			{
				m_CurIndex = 0;
				m_bStoped = false;
				User.LogInfo("自动切磋英雄开启");
				Change(0);
			}
			else
			{
				m_bStoped = true;
				Change(-1);
				User.LogInfo("自动切磋英雄关闭");
			}
		}

		public override void OnTick()
		{
			if (m_bStoped)
			{
				Change(-1);
				return;
			}

			// Returns without calling Change, so this method schedules no further tick once the
			// cap is reached.
			if (m_VisitTimes >= MaxVisits)
			{
				User.LogInfo("切磋英雄结束");
				return;
			}

			if (m_CurIndex < m_VisitHeros.Count)
			{
				String strHeroName = m_VisitHeros[m_CurIndex];

				VisitHeroInfoRequestVo request = new VisitHeroInfoRequestVo();
				request.heroName = strHeroName;
				VisitHeroInfo response = User.heroMessage.GetVisitHeroInfo(request);
				int nRemain = response.matchTimes;
				if (nRemain > 0)
				{
					if (User.Player.m_CurCityID != response.cityId)
					{
						User.GotoCity(response.cityId, true);
					}

					// Rechecked after travelling; returning here leaves m_CurIndex unchanged, so
					// the same hero is tried again when the run resumes.
					if (m_bStoped)
						return;

					User.LogInfo(string.Format("开始切磋英雄<{0}>", strHeroName));
					// 切磋英雄之前先敬酒
					if (ToastEnabled)
					{
						if (response.toast == 0)
						{
							User.LogInfo(string.Format("给英雄<{0}>敬酒", strHeroName));
							User.heroMessage.visitHeroActivity(strHeroName);
						}
					}
					
					// 开始切磋
					bool bEnd = false;
					while (nRemain > 0 && !bEnd)
					{
						FightResponseVo matchVo = User.heroMessage.MatchHero(request);
						RequestResult eResult = User.configUpdater.Process("VISIT_HERO", matchVo, SaveFormation);
						switch (eResult)
						{
							case RequestResult.Success:
								{
									m_VisitTimes++;
									// Re-reading the info after each win keeps nRemain in step
									// with the server: a hero with 3 matches left gives three
									// wins, raises m_VisitTimes by 3 and leaves nRemain at 0.
									response = User.heroMessage.GetVisitHeroInfo(request);
									nRemain = response.matchTimes;
									if (m_bStoped || m_VisitTimes >= MaxVisits)
										bEnd = true;
								}
								break;

							case RequestResult.Error:
							case RequestResult.TimeOut:
								{
									User.LogInfo("300秒后再次尝试");
									Change(300 * 1000);
								}
								bEnd = true;
								break;

							default:
								bEnd = true;
								break;
						}
					}
				}

				if (nRemain <= 0)
				{
					User.LogInfo("今日切磋次数已用完");
				}
				else
				{
					Change(1000);
				}
				// Every hero gets one pass per run; m_CurIndex advances whatever the outcome of
				// the sparring.
				m_CurIndex++;
			}
			else
			{
				User.LogInfo("切磋英雄全部完成");
			}
		}
	}
}
