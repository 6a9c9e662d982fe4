/*
 * Message models for the game server, each deriving from JsonModel and holding its data in public
 * fields. Fields that carry lists are typed System.Array, and the constructor of each such class
 * records the element type in the inherited m_ArrayDict, under a key spelled exactly like the
 * field. A few models add helpers that read those arrays. MyTroopsInfoVo lists its hero names, and
 * ChapterListVo finds the highest elite chapter and its stage count for a difficulty.
 */
namespace KingAssist.Game {
	
	

	using ArrayList = System.Collections.ArrayList;
	using Hashtable = System.Collections.Hashtable;
	using System.Collections.Generic;
	using KingAssist.FrameWork;

	internal class WeekTaskItemVo : JsonModel {
		public int finishTimes;
		public int gold;
		public int maxTimes;
		public int reward;
		public string type;
	}

	internal class WarActionVo : JsonModel {
		/// <summary>
		/// Registers strings for afs, EffectVo for effects and PositionVo for path.
		/// </summary>
		public WarActionVo() {
			m_ArrayDict.Add("afs",typeof(string));
			m_ArrayDict.Add("effects",typeof(EffectVo));
			m_ArrayDict.Add("path",typeof(PositionVo));
		}

		public System.Array afs;
		public System.Array effects;
		public string ext;
		public int ml;
		public System.Array path;
		/// <summary>
		/// Typed object, so no element type is registered for it.
		/// </summary>
		public object synchroCheck;
	}

	internal class ActionArgsVo : JsonModel {
		public ActionArgsVo() {
			// paramList holds strings.
			m_ArrayDict.Add("paramList",typeof(string));
		}

		public int index;
		public int num;
		public System.Array paramList;
	}

	internal class UpgradeHeroColorRequestVo : JsonModel {
		public int index;
	}

	internal class UpgradeCorpsLevelRequestVo : JsonModel {
		public string feature;
	}

	internal class UpgradeBuildingRequestVo : JsonModel {
		public int field;
	}

	internal class UpdateGuideSequenceRequestVo : JsonModel {
		public string guideType;
		public string seq;
	}

	internal class HeroTrainingVo : JsonModel {
		public HeroTrainingVo() {
			// increase holds TrainIncreaseExpVo entries.
			m_ArrayDict.Add("increase",typeof(TrainIncreaseExpVo));
		}

		public int gainExp;
		public int heroIndex;
		public System.Array increase;
		public int totalTimes;
		public int trainMinute;
		public int usedTimes;
	}

	internal class TaskActionRequestVo : JsonModel {
		public int taskId;
	}

	internal class ShopNextRefreshTimeResponseVo : JsonModel {
		public int armament;
		public int black;
		public int common;
		public int exploit;
		public int gold;
		public int goods;
		public int leftTimes;
		public int market;
		public int valuable;
	}

	internal class SCWorldMoveEventVo : JsonModel {
	}

	internal class SCUpdNumVo : JsonModel {
		public TroopsNumVo dat;
	}

	internal class SCTransportParkVo : JsonModel {
		public int cityId;
		public long playerId;
	}

	internal class SCPromptVo : JsonModel {
		public SCPromptVo() {
			// args holds strings.
			m_ArrayDict.Add("args",typeof(string));
		}

		public System.Array args;
		public string prompt;
		public string style;
	}

	internal class SCMyTroopsVo : JsonModel {
		public SCMyTroopsVo() {
			// Each trps entry is a MyTroopsInfoVo, which registers its own heros array.
			m_ArrayDict.Add("trps",typeof(MyTroopsInfoVo));
		}

		public System.Array trps;
	}

	internal class SCErrorMessageVo : JsonModel {
		public string ch;
		public string et;
		public string ms;
	}

	internal class SCCommonNotifyVo : JsonModel {
		public string type;
	}

	internal class ReadResponseVo : JsonModel {
		public string content;
		public int isGot;
		public DisplayRewardPackageVo record;
	}

	internal class ProduceArmamentInfoRequestVo : JsonModel {
		public int field;
	}

	internal class NpcWarsResponseVo : JsonModel {
		public NpcWarsResponseVo() {
			// l holds DisplayNpcWarVo entries.
			m_ArrayDict.Add("l",typeof(DisplayNpcWarVo));
		}

		public System.Array l;
	}

	internal class MyTroopsInfoVo : JsonModel {
		public MyTroopsInfoVo() {
			m_ArrayDict.Add("heros",typeof(SimpleDisplayHeroVo));
		}

		public int city;
		public System.Array heros;
		public int power;
		public string sd;
		public string uid;

		/// <summary>
		/// Joins the nm of every SimpleDisplayHeroVo in heros with commas, skipping other element
		/// types. Example: heroes named A and B give "A,B"; a null or empty array gives an empty
		/// string.
		/// </summary>
		public string GetHeroList() {
			List<string> list = new List<string>();
			if (heros != null) {
				SimpleDisplayHeroVo hVo;
				foreach (object obj in heros) {
					hVo = obj as SimpleDisplayHeroVo;
					if (hVo != null) {
						list.Add(hVo.nm);
					}
				}
			}

			return string.Join(",", list.ToArray());
		}
	}

	internal class MilitiaRecruitStatusResponseVo : JsonModel {
		public int exp;
		public int fundRecruitTimes;
		public int goldRecruitTimes;
		public int level;
		public int maxNum;
		public int mxExp;
		public int num;
	}

	internal class LoginResponseVo : JsonModel {
		public LoginResponseVo() {
			// branchGuides holds strings.
			m_ArrayDict.Add("branchGuides",typeof(string));
		}

		public string account;
		public string bbsWebsite;
		public System.Array branchGuides;
		public string chargeUrl;
		public string guide;
		public int lvLimit;
		public string miniChargeUrl;
		public string miniClientUrl;
		public string nickName;
		public long playerId;
		public int regTime;
		public int serverTime;
		public string serverTitle;
		public string sessionId;
		public string step;
	}

	internal class InnerNoticeRequestVo : JsonModel {
		public string message;
	}

	internal class HeroVo : JsonModel {
		public HeroVo() {
			// Both arrays hold ints.
			m_ArrayDict.Add("armaments",typeof(int));
			m_ArrayDict.Add("armyFeatureLevels",typeof(int));
		}

		public System.Array armaments;
		public System.Array armyFeatureLevels;
		public HeroAttrAdditionVo attr;
		public HeroDataVo config;
		public HeroEntityVo entity;
		public TreasureRepositoryVo treasureRepo;
	}

	internal class HarvestProductRequestVo : JsonModel {
		public int field;
	}

	internal class GoResponseVo : JsonModel {
		public bool ok;
		public DisplayTransportingUnitVo unit;
	}

	internal class EscortWorldDataVo : JsonModel {
		public string Owner;
		public int Stamina;
		public int Cost;
		public int Score;
		public int Rank;
		public int Tier;
		public int Steps;
		public bool IsActive;
		public int id;
	}

	internal class CityRequestVo2 : JsonModel {
		public int cityId;
	}

	internal class ChapterListVo : JsonModel {
		public System.Array data;

		public ChapterListVo() {
			// Each entry is an EliteChapterResponseVo whose difficult, chapter and stages the
			// helpers below read.
			m_ArrayDict.Add("data",typeof(EliteChapterResponseVo));
		}

		/// <summary>
		/// 取得精英副本可推进最大关卡
		/// </summary>
		/// <returns></returns>
		public int GetCurrentChapter(string strDiff) {
			// Empty data reports chapter 1, the same floor used when no entry matches strDiff.
			if (data == null || data.Length == 0) {
				return 1;
			}

			int nMax = 1;
			EliteChapterResponseVo item;
			foreach (object obj in data) {
				item = obj as EliteChapterResponseVo;
				if (item.difficult == strDiff) {
					// Keeps the largest chapter among entries whose difficult equals strDiff
					// exactly. Example: chapters 2, 5 and 3 for that difficulty return 5.
					if (nMax <= item.chapter) {
						nMax = item.chapter;
					}
				}
			}

			return nMax;
		}

		/// <summary>
		/// 取得精英副本可推进最大阶段
		/// </summary>
		/// <param name="strDiff"></param>
		/// <returns></returns>
		public int GetStageCount(string strDiff) {
			// Empty data returns 0, while data with no matching entry returns 1.
			if (data == null || data.Length == 0) {
				return 0;
			}

			int nStage = 1;
			int nMax = 1;
			EliteChapterResponseVo item;
			foreach (object obj in data) {
				item = obj as EliteChapterResponseVo;
				if (item.difficult == strDiff) {
					// The stage count comes from the entry with the highest chapter, and with <= a
					// later entry of equal chapter replaces an earlier one. Example: chapter 3
					// with 4 stages, then chapter 5 with 2 stages, returns 2; a null stages array
					// counts as 1.
					if (nMax <= item.chapter) {
						nMax = item.chapter;
						if (item.stages == null) {
							nStage = 1;
						}
						else {
							nStage = item.stages.Length;
						}
					}
				}
			}

			return nStage;
		}
	}

	internal class EliteCampaignInfoRequestVo : JsonModel {
		public int chapter;
	}

	internal class DoHeroActivityResponseVo : JsonModel {
		public int ok;
	}

	internal class DispMonthSignInItemVo : JsonModel {
		public int day;
		public int doubleV;
		public DisplayRewardPackageVo freeRwd;
		public int st;

		public static object keyTypeMap;
	}

	internal class DisplayOpenHeroVo : JsonModel {
		public int city;
		public string name;
	}

	internal class DecreeHeroItemVo : JsonModel {
		public DecreeHeroItemVo() {
			// heros holds DecreeHeroVo entries.
			m_ArrayDict.Add("heros",typeof(DecreeHeroVo));
		}

		public int availables;
		public int decId;
		public System.Array heros;
	}

	internal class NicknameRequestVo : JsonModel {
		public string nickname;
		public string rsesp;
	}

	internal class CreateCorpsRequestVo : JsonModel {
		public string name;
	}

	internal class BuyManorBuildingQueueNumResponseVo : JsonModel {
		public int num;
	}

	internal class BossRankResponseVo : JsonModel {
		public BossRankResponseVo() {
			m_ArrayDict.Add("ranks",typeof(DisplayBossRankVo));
		}

		/// <summary>
		/// my is a single DisplayBossRankVo, while ranks holds the list of them.
		/// </summary>
		public DisplayBossRankVo my;
		public System.Array ranks;
	}

	internal class GarrisonRequestVo : JsonModel {
		public GarrisonRequestVo() {
			// heroIdx holds ints.
			m_ArrayDict.Add("heroIdx",typeof(int));
		}

		public int cityId;
		public System.Array heroIdx;
	}
}
