/*
 * Holds corps data, counts and an items array whose elements are registered as CorpsPlayerItemVo.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class CorpsPlayerInfoResponseVo : JsonModel
    {
        public CorpsInfoVo corpsProperty;
        public int eliteNum;
        public Array items;
        public int vicechairmanNum;

        public CorpsPlayerInfoResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(CorpsPlayerItemVo));
        }
    }
}
