/*
 * Walks an account through the tutorial one guide step per tick. Each OnTick looks up the step
 * after the player's current m_guideStep, or step "1" when it is "0", and sends the game requests
 * that step needs. It then calls CheckNext, which records the step and schedules the next tick
 * with no delay. Some steps set a flag so that fightNext is sent only after the step is recorded.
 * When no next step exists and the current step is "118", the guide is marked finished and
 * OnGuideCompleted is called. Role creation is queued onto the form's thread so it can show
 * dialogs.
 */
using System;
using System.Windows.Forms;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist
{
	/// <summary>
	/// Scheduled action that advances the guide by one step per tick. Start must be called to begin
	/// the chain of ticks.
	/// </summary>
	internal class GuideAction : ScheduledAction
	{
		/// <summary>
		/// Used with BeginInvoke to run CreateRole on the thread that owns TopForm.
		/// </summary>
		public delegate void CreateRoleCallback();
		/// <summary>
		/// Set to true by Start and to false only when step "118" is reached. It is exposed through
		/// IsWorking, and OnTick itself never checks it.
		/// </summary>
		private bool m_bWorking;

		public GuideAction(GameClient User) : base(User)
		{
			m_bWorking = false;
		}
				
		private GameClient User
		{
			get { return m_User as GameClient; }
		}
		
		public bool IsWorking
		{
			get { return m_bWorking; }
		}

		public void Start()
		{
			m_bWorking = true;
			// A delay of 0 lets the first step run on the next scheduler pass.
			Change(0);
		}

		/// <summary>
		/// Parses up to four prize fields. The step is reported to the server only when it carries
		/// a reward or isNeedSave is set, so other steps advance only locally. Setting m_guideStep
		/// is what lets the next OnTick find the following step.
		/// </summary>
		private void CheckNext(GuideStepConfig curConfig)
		{
			var listPrize = GameUtils.ParseRewardList(curConfig.prize1, curConfig.prize2, curConfig.prize3, curConfig.prize4);
			if (listPrize.Count > 0 || curConfig.isNeedSave)
			{
				User.propertiesMessage.UpdateGuideSequence("MAIN", curConfig.stepId);	
				foreach (var prize in listPrize)
				{
					User.m_Logger.LogTips(string.Format("获得{0}={1}", prize.name, prize.num));
				}
			}

			User.Player.m_guideStep = curConfig.stepId;
			Change(0);
		}

		/// <summary>
		/// Takes one of two paths depending on AccountManager.Inst().notifyFlag. When it is 1, it
		/// keeps trying names from GenerateName until the server accepts one, and stops with a
		/// message box on NICKNAME_UNKNOWN_ERROR. Otherwise it shows CreateRoleForm modally.
		/// </summary>
		private void CreateRole()
		{
            string nickName;
            if (AccountManager.Inst().notifyFlag == 1)
            {
                while (true)
                {
                    nickName = User.configTool.GenerateName();
                    var nameResult = User.propertiesMessage.CreateNcikname(nickName);
                    bool bMatch = false, bError = false;
                    switch (nameResult.rsesp)
                    {
                        case "NICKENAME_CREATE_SUCC":
                            bMatch = true;
                            break;
                        case "NICKNAME_UNKNOWN_ERROR":
                            MessageBox.Show("异常错误");
                            bError = true;
                            break;
                    }

                    if (bMatch)
                    {
                        break;
                    }

                    if (bError)
                    {
                        return;
                    }

                    // Any reply other than the two handled codes, such as a taken name, leads to
                    // another attempt with a new name after 500 ms. Nothing caps the number of
                    // attempts.
                    System.Threading.Thread.Sleep(500);
                }
            }
            else
            {
                var dlg = new CreateRoleForm(User);
                dlg.ShowDialog(User.TopForm);
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here after it returns.
                dlg.Dispose();
            }
		}

		public override void OnTick()
		{
			GuideStepConfig nextConfig = null;
			bool bNeedFight = false;
			// "0" means no step has been done yet, so step "1" is fetched by id. Otherwise the
			// config supplies the step that follows the current one.
			if (User.Player.m_guideStep == "0")
			{
				nextConfig = User.Config.getGuideByStepId("1");
			}
			else
			{
				nextConfig = User.Config.getNextGuideByStepId(User.Player.m_guideStep);
			}

			if (nextConfig != null)
			{
				string[] paramArray = null;
				// Steps that read paramArray[1] need params__ to have at least two
				// underscore-separated parts. For example, "x_y" gives "y" as the key passed to
				// GetCityByName and GetMinjuHeroByCity.
				if (!string.IsNullOrEmpty(nextConfig.params__))
				{
					paramArray = nextConfig.params__.Split('_');
				}

				// A step id with no case here sends nothing, but CheckNext still records it and
				// moves on.
				switch (nextConfig.stepId)
				{
					case "6":
						User.heroMessage.GetFeastInfo();
						break;
					case "8":
						var feastHeroReq = new FeastHeroRequestVo();
						feastHeroReq.free = true;
						feastHeroReq.type = "COMMON_FIVE";
						User.heroMessage.FeastHero(feastHeroReq);
						break;						
					case "10_1":
						User.worldMessage.WorldSituation();
						User.worldMessage.GoOutOfCity();
						break;
					case "11":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							User.GotoCity(cityDef.id, true);
						}
					}
						break;
					case "13":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							var cityAttackReq = new CityLevelVo();
							cityAttackReq.cityId = cityDef.id;
							cityAttackReq.level = 1;
							User.worldMessage.DoAttackCity(cityAttackReq);
						}
					}
						break;
					case "14":
						User.campaignMessage.getAttFormation("OPEN_CITY");
						break;
					case "15":
						// Fetches the enemies first, then saves a two-hero formation. Hero 1 goes
						// at (-2,0), hero 2 at (-3,1), and hero 1 is chief.
						User.campaignMessage.nextEnemies();		
                        var saveReq = new HeroTeamVo();
                        var heros = new System.Collections.Generic.List<HeroSlotVo>();
						HeroSlotVo heroVo;
						heroVo = new HeroSlotVo();
                        heroVo.index = 1;
						heroVo.x = -2;
						heroVo.y = 0; 
						heros.Add(heroVo);
						heroVo = new HeroSlotVo();
						heroVo.index = 2;
						heroVo.x = -3;
						heroVo.y = 1;
						heros.Add(heroVo);
						saveReq.chief = 1;
						saveReq.heros = heros.ToArray();
                        User.campaignMessage.saveFormation(saveReq);
						break;
					case "16":
						// The fight is not sent here; fightNext runs after CheckNext has recorded
						// this step.
						bNeedFight = true;
						break;
                    case "24":
                        var heroEquipReq = new TroopPositionVo();
                        heroEquipReq.index = 1;
                        heroEquipReq.pos = 1;
                        User.heroMessage.FillHeroArmament(heroEquipReq);
                        break;
					case "28":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							var visitReq = new VisitHeroInfoRequestVo();
							var heroDef = User.Config.GetMinjuHeroByCity(paramArray[1]);
							if (heroDef != null)
							{
								visitReq.heroName = heroDef.name;
								User.heroMessage.GetVisitHeroInfo(visitReq);
							}

							User.GotoCity(cityDef.id, true);
						}
					}
						break;
					case "30":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							var cityAttackReq = new CityLevelVo();
							cityAttackReq.cityId = cityDef.id;
							cityAttackReq.level = 1;
							User.worldMessage.DoAttackCity(cityAttackReq);
						}
					}
						break;
					case "31":
						User.campaignMessage.getAttFormation("OPEN_CITY");
						break;
					case "32":
						User.campaignMessage.nextEnemies();
                        break;
					case "33":
						bNeedFight = true;
						break;
					case "37":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							var cityAttackReq = new CityLevelVo();
							cityAttackReq.cityId = cityDef.id;
							cityAttackReq.level = 2;
							User.worldMessage.DoAttackCity(cityAttackReq);
						}
					}
						break;
					case "38":
						User.campaignMessage.getAttFormation("OPEN_CITY");
						break;
					case "39":
						User.campaignMessage.nextEnemies();
                        break;
					case "40":
						bNeedFight = true;
						break;
					case "45":
					{
						// Role creation is queued only for accounts whose step is REGISTER or
						// FIRST_LOGIN. BeginInvoke returns at once, so OnTick records the step
						// without waiting for the role to be created.
						if (User.Player.LoginInfo.step == "REGISTER" || User.Player.LoginInfo.step == "FIRST_LOGIN")
						{
							User.TopForm.BeginInvoke(new CreateRoleCallback(CreateRole));
						}
					}
						break;
					case "48":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							User.GotoCity(cityDef.id, true);
						}
					}
						break;
					case "49":
					{
						User.worldMessage.EnterCity();
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							var req = new CityRequestVo2();
							req.cityId = cityDef.id;
							User.cityMessage.EnterCity(req);
						}
					}
						break;
					case "58":
					{
						var req = new RecruitHeroRequestVo();
                        req.nm = "贾诩";
						User.heroMessage.RecruitHero(req);
					}
						break;
					case "64":
					{
						// The item is looked up by its name and used only when the player
						// holds it.
						var item = User.Player.GetBagItemByName("初级经验书");
						if (item != null)
						{
							var reqItem = GameUtils.createUseItemRequestVO(item.idx, 1, "3");
							User.m_MessageBag.UseItem(reqItem);
						}
					}
						break;
					case "70":
						User.worldMessage.GoOutOfCity();
						break;
					case "72":
						User.worldMessage.ExploreWorldArea();
						break;
					case "74":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							var visitReq = new VisitHeroInfoRequestVo();
							var heroDef = User.Config.GetMinjuHeroByCity(paramArray[1]);
							if (heroDef != null)
							{
								visitReq.heroName = heroDef.name;
								User.heroMessage.GetVisitHeroInfo(visitReq);
							}

							User.GotoCity(cityDef.id, true);
						}
					}
						break;
					case "76":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							var cityAttackReq = new CityLevelVo();
							cityAttackReq.cityId = cityDef.id;
							cityAttackReq.level = 1;
							User.worldMessage.DoAttackCity(cityAttackReq);
						}
					}
						break;
					case "77":
						User.campaignMessage.getAttFormation("OPEN_CITY");
						break;
					case "78":
						User.campaignMessage.nextEnemies();
						break;
					case "79":
                        // Rebuilds the formation with three heroes. Hero 1 goes at (-2,0), hero 3
                        // at (-4,0), hero 2 at (-3,1), and hero 3 is chief.
                        var saveReq2 = new HeroTeamVo();
                        var heros2 = new System.Collections.Generic.List<HeroSlotVo>();
						HeroSlotVo heroVo2;
						heroVo2 = new HeroSlotVo();
                        heroVo2.index = 1;
						heroVo2.x = -2;
						heroVo2.y = 0; 
						heros2.Add(heroVo2);
						heroVo2 = new HeroSlotVo();
						heroVo2.index = 3;
						heroVo2.x = -4;
						heroVo2.y = 0; 
						heros2.Add(heroVo2);
						heroVo2 = new HeroSlotVo();
						heroVo2.index = 2;
						heroVo2.x = -3;
						heroVo2.y = 1;
						heros2.Add(heroVo2);
						saveReq2.chief = 3;
						saveReq2.heros = heros2.ToArray();
                        User.campaignMessage.saveFormation(saveReq2);
						break;
					case "80":
						bNeedFight = true;
						break;
					case "86":
						User.m_MessageTask.finishTask(30501);
						break;
                    case "91":
                        // Steps 91 to 94 fill slot positions 1 to 4 for the hero at index 2, one
                        // position per step.
                        var heroEquipReq1 = new TroopPositionVo();
                        heroEquipReq1.index = 2;
                        heroEquipReq1.pos = 1;
                        User.heroMessage.FillHeroArmament(heroEquipReq1);
                        break;
                    case "92":
						var heroEquipReq2 = new TroopPositionVo();
						heroEquipReq2.index = 2;
						heroEquipReq2.pos = 2;
						User.heroMessage.FillHeroArmament(heroEquipReq2);
                        break;
                    case "93":
						var heroEquipReq3 = new TroopPositionVo();
						heroEquipReq3.index = 2;
						heroEquipReq3.pos = 3;
						User.heroMessage.FillHeroArmament(heroEquipReq3);
                        break;
                    case "94":
						var heroEquipReq4 = new TroopPositionVo();
						heroEquipReq4.index = 2;
						heroEquipReq4.pos = 4;
						User.heroMessage.FillHeroArmament(heroEquipReq4);
                        break;
                    case "95":
                        var upgradeHeroColorReq = new UpgradeHeroColorRequestVo();
                        upgradeHeroColorReq.index = 2;
                        User.heroMessage.UpgradeHeroColor(upgradeHeroColorReq);
                        break;
                    case "99":
                        // Steps 99 to 102 each send the same upgrade for feature 1 of hero 1, so
                        // together they apply it four times.
                        var upgradeArmyFeatureReq = new UpdateArmyFeatureRequestVo();
                        upgradeArmyFeatureReq.featureIdx = 1;
                        upgradeArmyFeatureReq.heroIdx = 1;
                        User.heroMessage.UpgradeArmyFeature(upgradeArmyFeatureReq);
                        break;
					case "100":
						var upgradeArmyFeatureReq2 = new UpdateArmyFeatureRequestVo();
						upgradeArmyFeatureReq2.featureIdx = 1;
						upgradeArmyFeatureReq2.heroIdx = 1;
						User.heroMessage.UpgradeArmyFeature(upgradeArmyFeatureReq2);
                        break;
					case "101":
						var upgradeArmyFeatureReq3 = new UpdateArmyFeatureRequestVo();
						upgradeArmyFeatureReq3.featureIdx = 1;
						upgradeArmyFeatureReq3.heroIdx = 1;
						User.heroMessage.UpgradeArmyFeature(upgradeArmyFeatureReq3);
                        break;
					case "102":
						var upgradeArmyFeatureReq4 = new UpdateArmyFeatureRequestVo();
						upgradeArmyFeatureReq4.featureIdx = 1;
						upgradeArmyFeatureReq4.heroIdx = 1;
						User.heroMessage.UpgradeArmyFeature(upgradeArmyFeatureReq4);
                        break;
					case "109":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							var cityAttackReq = new CityLevelVo();
							cityAttackReq.cityId = cityDef.id;
							cityAttackReq.level = 2;
							User.worldMessage.DoAttackCity(cityAttackReq);
						}
					}						
						break;
					case "110":
						User.campaignMessage.getAttFormation("OPEN_CITY");
						User.campaignMessage.nextEnemies();
						break;
					case "111":
						bNeedFight = true;
						break;
					case "117":
					{
						var cityDef = User.Config.GetCityByName(paramArray[1]);
						if (cityDef != null)
						{
							User.worldMessage.CitySituationDetail(cityDef.id);
							User.GotoCity(cityDef.id, true);
						}
					}						
						break;
				}

				// Recording the step and scheduling the next tick come before fightNext, so the
				// next tick already points past the fight step.
				CheckNext(nextConfig);
				if (bNeedFight)
				{
					User.campaignMessage.fightNext();
				}
			}
			else if (User.Player.m_guideStep == "118")
			{
				m_bWorking = false;
				User.OnGuideCompleted();
			}
		}
	}
}
