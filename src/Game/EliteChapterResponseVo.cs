/*
 * Data model for an elite chapter. Its constructor registers element types in m_ArrayDict under
 * the array field names: Int32 for gotStarNumRwds and EliteStageInfoVo for stages.
 */
using System;
using KingAssist.FrameWork;


namespace KingAssist.Game
{
	internal class EliteChapterResponseVo:JsonModel
	{
		public Int32 chapter;
		public String difficult;
        public System.Array gotStarNumRwds;
        public System.Array stages;

        public EliteChapterResponseVo()
		{
            m_ArrayDict.Add("gotStarNumRwds", typeof(Int32));
            m_ArrayDict.Add("stages", typeof(EliteStageInfoVo));		
		}
		
	}
}
