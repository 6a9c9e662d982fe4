/*
 * Runs one campaign battle from start to finish and reports a GameResult. Fight holds
 * m_FightMutex, so only one fight per runner proceeds at a time. It picks or builds a formation,
 * checks food and saves the formation, then loops. Each round registers OnWarReport for
 * SCWarReport, starts the next fight and waits up to 120 s on m_ReportEvent, which OnWarReport
 * sets after parsing into m_WarReport. STARTED means more waves follow, so it pauses and requests
 * the next enemies; PASS is success, and any other state quits.
 */
using System;
using System.Threading;

namespace KingAssist.Game
{
	internal class MarchRunner
	{
		public MarchRunner(UserSession _user)
		{
			this.m_User = _user;
			this.m_WarReport = new weq8290813();
			this.m_ReportCallback = new KingAssist.FrameWork.yut8284869.ResultCallback(this.OnWarReport);
			this.m_ReportEvent = new AutoResetEvent(false);
			this.m_FightMutex = new Mutex();
		}

		private void OnWarReport(string result)
		{
			this.m_WarReport.Parse(result);
			this.m_ReportEvent.Set();
		}

		public GameResult Fight(string battleType, EnemyFormationVo entVo, FormationVo fightZhengxingVo)
		{
			GameResult result = GameResult.Success;
			try
			{
				this.m_FightMutex.WaitOne();
				string text = sda8303278.sda8316023(battleType);
				AttackFormationVo attackFormation = this.m_User.das8290875.getAttFormation(battleType);
				BattleScenarioVo scenario = this.m_User.das8290875.nextEnemies();
				Thread.Sleep(1000);
				FormationVo formation = null;
				bool flag = false;
				// With no formation given, builds one for the larger of the scenario's and entVo's
				// total power: scenario 800 and entVo 1200 build for 1200. flag marks the
				// formation as auto-built so a zero-food evaluation can retry with int.MaxValue.
				if (fightZhengxingVo == null)
				{
					int val = scenario.TotalPower;
					if (entVo != null && entVo.TotalPower > val)
					{
						val = entVo.TotalPower;
					}
					formation = this.m_User.eqw8296413(val);
					flag = true;
				}
				else
				{
					formation = fightZhengxingVo;
				}
				// Starts from the attack formation's food cost and is replaced by the evaluated
				// cost only when tyu8296226 reports false.
				int num = attackFormation.costFd;
				if (formation != null && !formation.tyu8296226(attackFormation))
				{
					MarchEvaluation evaluation = this.m_User.das8290875.evalMarchFormation(formation);
					if (evaluation.food == 0 && flag)
					{
						formation = this.m_User.eqw8296413(int.MaxValue);
						evaluation = this.m_User.das8290875.evalMarchFormation(formation);
					}
					this.m_User.weq8318472(string.Format("上阵英雄: {1}", text, formation.asd8296273(this.m_User)));
					num = evaluation.food;
				}
				else
				{
					this.m_User.weq8318472(text + "上阵英雄无变化");
				}
				// Not enough FOOD quits the campaign and returns NoFood, which LongMarchTask
				// answers with a one-hour wait.
				if (num > this.m_User.Player.Resources.FOOD)
				{
					this.m_User.m_Logger.LogImportant(text + "粮草不足");
					this.m_User.das8290875.quitCampaign();
					result = GameResult.NoFood;
				}
				else
				{
					this.m_User.das8290875.saveFormation(formation);
					for (;;)
					{
						this.m_User.ert8285010("SCWarReport", this.m_ReportCallback);
						if (this.m_WarReport.status != null)
						{
							// Resetting to PREPARE keeps the previous wave's report from being
							// read as this wave's result.
							this.m_WarReport.status.state = "PREPARE";
						}
						// When fightNext returns false, the wait is skipped and the current report
						// is read as it stands.
						if (this.m_User.das8290875.fightNext() && !this.m_ReportEvent.WaitOne(120000, false))
						{
							this.m_User.weq8318472(text + "等待超时");
							this.m_User.ert8285072("SCWarReport");
							return GameResult.TimeOut;
						}
						this.m_User.ert8285072("SCWarReport");
						if (this.m_WarReport.status == null)
						{
							this.m_User.m_Logger.LogImportant(string.Format("{0}战场异常", text));
							this.m_User.das8290875.quitCampaign();
							return GameResult.Error;
						}
						if (this.m_WarReport.status.state == "FAIL")
						{
							this.m_User.m_Logger.LogImportant(string.Format("{0}战斗失败", text));
							return GameResult.Failed;
						}
						if (!(this.m_WarReport.status.state == "STARTED"))
						{
							break;
						}
						Thread.Sleep(2000);
						this.m_User.das8290875.nextEnemies();
						Thread.Sleep(5000);
					}
					if (this.m_WarReport.status.state == "PASS")
					{
						this.m_User.m_Logger.LogTips(string.Format("{0}战斗成功", text));
						result = GameResult.Success;
					}
					else
					{
						this.m_User.m_Logger.LogImportant(string.Format("{0}出错了", text));
						this.m_User.das8290875.quitCampaign();
						result = GameResult.Error;
					}
				}
			}
			catch (Exception)
			{
				result = GameResult.Error;
			}
			finally
			{
				// Released in finally, so early returns and discarded exceptions both free the
				// mutex.
				this.m_FightMutex.ReleaseMutex();
			}
			return result;
		}

		protected Mutex m_FightMutex;

		private weq8290813 m_WarReport;

		private KingAssist.FrameWork.yut8284869.ResultCallback m_ReportCallback;

		/// <summary>
		/// Auto-reset: each Set releases exactly one wait, so one report satisfies one wave.
		/// </summary>
		private AutoResetEvent m_ReportEvent;

		private UserSession m_User;
	}
}
