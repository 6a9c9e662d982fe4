/*
 * Value objects of the national war (国战) and the north march: the troop-sending request bodies
 * and replies, the corps reserve troops, and the parts of war replies no caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SendTroopRequestVo : JsonModel
    {
        public int cityId;
        public HeroTeamVo save;
    }

    class NewSendTroopRequestVo : SendTroopRequestVo
    {
        public string type;
    }

    class SendCorpsTroopsRequestVo : JsonModel
    {
        public HeroTeamVo save;
    }

    class SendTroopsResponseVo : JsonModel
    {
        public DisplayTroopsVo troops;
    }

    class SendReserveTroopsResponseVo : JsonModel
    {
        public DisplayTroopsVo sent;
    }

    class ReserveTroopsResponseVo : JsonModel
    {
        public Array trps;

        public ReserveTroopsResponseVo()
        {
            m_ArrayDict.Add("trps", typeof(DisplaySimpleTroopsVo));
        }
    }

    class DisplaySimpleTroopsVo : JsonModel
    {
        public string nm;
        public string uid;

        public string PlayerName { get { return nm; } }
    }

    class NationCardPanelResponseVo : JsonModel
    {
    }

    class NationalWarStatusVo : JsonModel
    {
    }

    class DisplayNWCityVo : JsonModel
    {
    }

    class DisplayHistoryVo : JsonModel
    {
    }

    class WarKillItemVo : JsonModel
    {
    }

    class CityEnemyVo : JsonModel
    {
    }
}
