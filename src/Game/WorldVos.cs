/*
 * Value objects of the world map: a city's war situation (st is IDLE, PREPARING or STARTED; an
 * attacker with a flag is a player's corps, one without is the NPC), the world and north-march
 * situation replies, the opened cities, a moving unit, the march progress and the war result push.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CitySituationVo : JsonModel
    {
        public int id;
        public string owner;
        public string st;
        public int startT;
        public string attCorps;
        public string attFlag;

        // 有进攻方即有城战
        public bool HaveCorpWar()
        {
            return !string.IsNullOrEmpty(attCorps);
        }

        // 进攻方没有旗号的是NPC
        public bool IsNPCAttach()
        {
            return HaveCorpWar() && string.IsNullOrEmpty(attFlag);
        }
    }

    class WorldSituationResponseVo : JsonModel
    {
        public Array cities;

        public WorldSituationResponseVo()
        {
            m_ArrayDict.Add("cities", typeof(CitySituationVo));
        }
    }

    class NorthCitySituationResponseVo : JsonModel
    {
        public CitySituationVo st;
    }

    class CityListResponseVo : JsonModel
    {
        public Array cities;

        public CityListResponseVo()
        {
            m_ArrayDict.Add("cities", typeof(OpenCityVo));
        }
    }

    class OpenCityVo : JsonModel
    {
        public int id;
        public int lv;
    }

    class DisplayTransportingUnitVo : JsonModel
    {
        public string arrt;     // 到达时间（毫秒）

        public long ArriveTime
        {
            get { return long.Parse(arrt); }
        }
    }

    class MarchProgressResponseVo : JsonModel
    {
        public int buff;
    }

    class SCNationalWarResultVo : JsonModel
    {
        public string city;
        public string winSide;
        public string attCorps;
        public string defCorps;
        public string playerName;
    }
}
