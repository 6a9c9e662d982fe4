/*
 * Defines plain data classes for game messages, each a JsonModel subclass whose public fields hold
 * one message's values, such as notices, hero updates, rank lists, training, arena status and
 * various requests. None has behaviour beyond its fields. Classes with an Array field record that
 * field's element type in the inherited m_ArrayDict from their constructor, because a System.Array
 * declaration alone says nothing about what its elements are.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
	/// <summary>
	/// Has no fields, so the message type itself is all it carries.
	/// </summary>
	internal class SCLoginWithAnotherClientVo : JsonModel
	{
	}

	internal class SCKickOutCorpsVo : JsonModel
	{
		public string name;
	}

	internal class SCHeroUpdateVo : JsonModel
	{
		public HeroInfo hero;
	}

	internal class RankListResponseVo2 : JsonModel
	{
		public RankListResponseVo2()
		{
			// The key is the field name "list", paired with the type its elements should have.
			this.m_ArrayDict.Add("list", typeof(DisplayRankItemVo));
		}

		public Array list;
	}

	internal class RemoveBuildingRequestVo : JsonModel
	{
		public int field;
	}

	internal class ReliveWarHeroRequestVo : JsonModel
	{
		public int idx;

		public string sd;
	}

	internal class RecruitMessageRequestVo : JsonModel
	{
		public string message;
	}

	internal class ArmamentTrainInfoVo : JsonModel
	{
		public ArmamentTrainInfoVo()
		{
			this.m_ArrayDict.Add("armaments", typeof(ArmamentItemVo));
		}

		public Array armaments;

		public int freeRefreshTime;

		public int heroIndex;

		public int heroIntl;

		public bool inTrain;

		public int produceCost;

		public int refreshCost;

		public string selectedArmament;

		public int totalTimes;

		public int trainMinute;

		public int usedTimes;
	}

	internal class ArenaStatusVo : JsonModel
	{
		public int cooldown;

		public int coin;

		public int highest;

		public int leftTimes;

		public int rank;

		public int resetTimes;

		public int rwdRank;
	}

	internal class GotoCampRequestVo : JsonModel
	{
		public int cityId;

		public int troopsId;

		public int way;
	}

	internal class GetStarNumRewardRequestVo : JsonModel
	{
		public int chapter;

		public int level;
	}

	internal class EvalFormationRequestVo : JsonModel
	{
		public EvalFormationRequestVo()
		{
			// Elements are HeroSlotVo, the same slot type a Formation holds in PosVoList.
			this.m_ArrayDict.Add("heros", typeof(HeroSlotVo));
		}

		public string cpType;

		public System.Array heros;
	}

	internal class DisplayTreasureVo : JsonModel
	{
		public int no;
	}

	internal class CityRequestVo : JsonModel
	{
		public int cityId;
	}

	internal class AppointInfoResponseVo : JsonModel
	{
		public AppointInfoResponseVo()
		{
			this.m_ArrayDict.Add("tips", typeof(HeroScoreVo));
		}

		public System.Array tips;
	}

	internal class AddExpResultDataVo : JsonModel
	{
		public int exp;

		public int newExpPer;

		public int newLv;

		public int orgExpPer;

		public int orgLv;
	}
}
