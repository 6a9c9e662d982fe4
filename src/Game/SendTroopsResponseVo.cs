/*
 * Data classes for server messages, each derived from JsonModel with public fields for the message
 * values. Every field typed System.Array is registered in m_ArrayDict in the constructor against
 * its element type. Classes without array fields leave their constructor empty.
 * SendCityTroopsRequestVo carries a HeroTeamVo under save, like the send requests built by the war
 * automation.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// Holds one ReplayVo and no array, so nothing is registered in m_ArrayDict.
    /// </summary>
    class WatchWarResponseVo : JsonModel
    {
        public ReplayVo replay;

        public WatchWarResponseVo()
        {

        }
    }

    /// <summary>
    /// replayList entries are registered as RichReplayVo.
    /// </summary>
    class WatchFirstWarResponseVo : JsonModel
    {
        public System.Array replayList;

        public WatchFirstWarResponseVo()
        {
            m_ArrayDict.Add("replayList", typeof(RichReplayVo));
        }
    }

    /// <summary>
    /// Besides isLast and num, actions is the only array, and its entries are registered as
    /// WarActionVo.
    /// </summary>
    class WarRoundVo : JsonModel
    {
        public System.Array actions;

        public bool isLast;
        public int num;

        public WarRoundVo()
        {
            m_ArrayDict.Add("actions", typeof(WarActionVo));
        }
    }

    /// <summary>
    /// items entries are WarKillItemVo, while killCount and randNo are plain integers.
    /// </summary>
    class WarKillRankResponseVo : JsonModel
    {
        public System.Array items;

        public int killCount;
        public int randNo;

        public WarKillRankResponseVo()
        {
            m_ArrayDict.Add("items", typeof(WarKillItemVo));
        }
    }

    class VisitHeroInfoListResponseVo : JsonModel
    {
        public System.Array infoList;

        public VisitHeroInfoListResponseVo()
        {
            m_ArrayDict.Add("infoList", typeof(VisitHeroInfo));
        }
    }

    class TravelDiceResponseVo : JsonModel
    {
        public int nextStep;
        public int num1;
        public int num2;

        public TravelDiceResponseVo()
        {

        }
    }

    /// <summary>
    /// enemies entries are SimpleDisplayHeroVo. The other fields are scalars apart from rwd, which
    /// is a flag.
    /// </summary>
    class StationInfoVo : JsonModel
    {
        public System.Array enemies;

        public int icon;

        public int id;

        public int level;

        public string name;

        public bool rwd;

        public StationInfoVo()
        {
            m_ArrayDict.Add("enemies", typeof(SimpleDisplayHeroVo));
        }
    }

    /// <summary>
    /// rewards entries are SignInRewardVo, each of which carries a nested DisplayRewardPackageVo.
    /// </summary>
    class SignInRewardResponseVo : JsonModel
    {
        public bool canSign;

        public int curNum;

        public System.Array rewards;

        public SignInRewardResponseVo()
        {
            m_ArrayDict.Add("rewards", typeof(SignInRewardVo));
        }
    }

    class SignInRewardVo : JsonModel
    {
        public int doubleVip;

        public int id;

        public DisplayRewardPackageVo reward;

        public SignInRewardVo()
        {
        }
    }

    class ShopItemRequestVo : JsonModel
    {
        public int idx;

        public string type;

        public ShopItemRequestVo()
        {
        }
    }

    /// <summary>
    /// city takes a city id, and save holds the HeroTeamVo lineup.
    /// </summary>
    class SendCityTroopsRequestVo : JsonModel
    {
        public int city;

        public HeroTeamVo save;

        public SendCityTroopsRequestVo()
        {
        }
    }

    class SCPveWinVo : JsonModel
    {
        public int refreshTm;

        public SCPveWinVo()
        {
        }
    }

    class SCDissolutionTeamVo : JsonModel
    {
        public int duplicateId;

        public SCDissolutionTeamVo()
        {
        }
    }

    class ReplayRequestVo : JsonModel
    {
        public long id;

        public ReplayRequestVo()
        {
        }
    }

    /// <summary>
    /// items entries are RankHeroItemVo. The my-prefixed fields describe the requesting player's
    /// own standing.
    /// </summary>
    class RankHeroResponseVo : JsonModel
    {
        public System.Array items;

        public string myHeroName;

        public int myHighestPower;

        public int myRankNo;

        public RankHeroResponseVo()
        {
            m_ArrayDict.Add("items", typeof(RankHeroItemVo));
        }
    }

    class ItemDataVo : JsonModel
    {
        public string color;

        public string prices;

        public string type;

        public ItemDataVo()
        {
        }
    }

    /// <summary>
    /// Declares no fields of its own.
    /// </summary>
    class HeroAttrAdditionVo : JsonModel
    {
        public HeroAttrAdditionVo()
        {
        }
    }

    class RefreshTimesVo : JsonModel
    {
        public int commonLeftTimes;
        /// <summary>
        /// commonLeftSeconds and goldLeftSeconds start at 999, while commonLeftTimes starts at 0.
        /// </summary>
        public int commonLeftSeconds = 999;
        public int goldLeftSeconds = 999;

        public RefreshTimesVo()
        {
        }
    }

    class EscortWorldInfoResponseVo : JsonModel
    {
        public System.Array list;

        public int remainLootTime;

        /// <summary>
        /// Declared static, so a single value is shared by every instance of this class.
        /// </summary>
        static public object keyTypeMap;

        public EscortWorldInfoResponseVo()
        {
            m_ArrayDict.Add("list", typeof(EscortWorldDataVo));
        }
    }

    class EscortRefreshResponseVo : JsonModel
    {
        public bool isAdditionTime;

        public int needCost;

        public int taskId;

        public EscortRefreshResponseVo()
        {
        }
    }

    /// <summary>
    /// buildings entries are registered as IndustryBuildingVo.
    /// </summary>
    class EnterCityResponseVo : JsonModel
    {
        public System.Array buildings;

        public EnterCityResponseVo()
        {
            m_ArrayDict.Add("buildings", typeof(IndustryBuildingVo));
        }
    }

    class DuplicateTeamInfoVo : JsonModel
    {
        public int currMember;

        public int duplicateId;

        public string leader;

        public int status;

        public int teamId;

        public bool twice;

        public DuplicateTeamInfoVo()
        {
        }
    }

    class DrawLoginRewardRequestVo : JsonModel
    {
        public int days;

        public DrawLoginRewardRequestVo()
        {
        }
    }

    /// <summary>
    /// troops entries are registered as DisplayTroopsVo. The other fields are plain values.
    /// </summary>
    class DisplayWayVo : JsonModel
    {
        public int lCampN;

        public int rCampN;

        public string state;

        public System.Array troops;

        public int way;

        public DisplayWayVo()
        {
            m_ArrayDict.Add("troops", typeof(DisplayTroopsVo));
        }
    }

    class DispAddUpItemVo : JsonModel
    {
        public int days;

        public bool drawed;

        public DisplayRewardPackageVo rwd;

        /// <summary>
        /// Static like the field of the same name above, so one value is shared across instances.
        /// </summary>
        static public object keyTypeMap;

        public DispAddUpItemVo()
        {
        }
    }

    /// <summary>
    /// The array key is city, and its entries are CityInfoVo.
    /// </summary>
    class CorpsOccupyCitiesResponseVo : JsonModel
    {
        public System.Array city;

        public CorpsOccupyCitiesResponseVo()
        {
            m_ArrayDict.Add("city", typeof(CityInfoVo));
        }
    }

    class CalcHeroCostFoodResponseVo : JsonModel
    {
        public int costFood;

        public CalcHeroCostFoodResponseVo()
        {
        }
    }

    class BuyHornRequestVo : JsonModel
    {
        public int amount;

        public BuyHornRequestVo()
        {
        }
    }
}
