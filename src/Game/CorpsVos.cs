/*
 * Value objects of the corps (军团) requests: the joined corps, the message count, the donation
 * count, the corps search and its entries (and their order by name), the kill ranking, and the
 * parts no caller reads.
 */
using System;
using System.Collections.Generic;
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

    // 势力按名字排序
    class CorpsQueryItemVoComparer : IComparer<CorpsQueryItemVo>
    {
        public int Compare(CorpsQueryItemVo x, CorpsQueryItemVo y)
        {
            return string.Compare(x.name, y.name);
        }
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
