/*
 * Holds chapter entries, registered as EliteChapterVo items. For a given difficulty string, it
 * answers the highest chapter reached and how many stages that chapter lists.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 剧情章节列表
    /// </summary>
    [Serializable]
    class ChapterListVo : VoBase
    {
        public Array data;

        public ChapterListVo()
        {
            this.m_ArrayDict.Add("data", typeof(EliteChapterVo));
        }
        /// <summary>
        /// 剧情最大进度
        /// </summary>
        /// <param name="strDiff"></param>
        /// <returns></returns>
        public int GetMaxChapter(string strDiff)
        {
            // Returns 1 when data is missing or empty, and also when no entry has this difficulty.
            // Chapters below 1 never lower the result.
            if (data == null || data.Length == 0)
                return 1;

            int n = 1;
            foreach (Object item in data)
            {
                EliteChapterVo detail = item as EliteChapterVo;
                //只处理此困难度
                if (detail.difficult == strDiff)
                {
                    if (n <= detail.chapter)
                    {
                        n = detail.chapter;
                    }
                }
            }

            return n;
        }
        /// <summary>
        /// 剧情最大进度行
        /// </summary>
        /// <param name="strDiff"></param>
        /// <returns></returns>
        public int GetMaxStage(string strDiff)
        {
            // Returns 0 for missing data, but 1 when entries exist and none match the difficulty.
            if (data == null || data.Length == 0)
                return 0;

            int stageMax = 1;
            int chapterMax = 1;
            foreach (Object item in data)
            {
                EliteChapterVo detail = item as EliteChapterVo;
                //只处理此困难度
                if (detail.difficult == strDiff)
                {
                    // Because of <=, a later entry with the same chapter overrides an earlier one,
                    // and null stages count as 1. For example, chapter 2 with 3 stages followed by
                    // chapter 3 with null stages gives 1.
                    if (chapterMax <= detail.chapter)
                    {
                        chapterMax = detail.chapter;

                        if (detail.stages == null)
                            stageMax = 1;
                        else
                            stageMax = detail.stages.Length;
                    }
                }
            }

            return stageMax;
        }
    }
}
