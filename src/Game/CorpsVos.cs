/*
 * Value objects of the corps (军团) requests: the joined corps, the message count, the donation
 * count, the corps search and its entries, the kill ranking, and the parts no caller reads.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class JoinedCorpsResponseVo : JsonModel
    {
        public CorpsInfoVo corps;
    }

    class CorpsInfoVo : JsonModel
    {
        public string corpsId;
        public string corpsName;
    }

    class CorpsMessageNumResponseVo : JsonModel
    {
        public int num;
    }

    class DonateInfoResponseVo : JsonModel
    {
        public int times;   // 今日已捐献次数
    }

    class CorpsQueryRequestVo : JsonModel
    {
        public int page;
        public int pageSize;
        public string name;
    }

    class CorpsQueryItemVo : JsonModel
    {
        public string name;
    }

    class ZhanjiRankResponseVo : JsonModel
    {
        public int zhanji;
    }

    class CorpsPlayerItemVo : JsonModel
    {
    }

    class DisplayRankItemVo : JsonModel
    {
    }
}
