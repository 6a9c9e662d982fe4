/*
 * Rank list response whose l array is built from DisplayNWRankItemVo elements, as registered in
 * the constructor.
 */
using System;
using KingAssist.FrameWork;
using KingAssist.FrameWork.serializer;
using KingAssist.FrameWork.deserializer;

namespace KingAssist.Game
{
    class SCNWHRankVo : JsonModel
    {
        public SCNWHRankVo()
        {
            this.m_ArrayDict.Add("l", typeof(DisplayNWRankItemVo));
        }
          
        public Array l;
    }
}
