/*
 * Rank list response whose l array is built from DisplayNWRankItemVo elements, as registered in
 * the constructor.
 */
using System;
using KingAssist.FrameWork;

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
