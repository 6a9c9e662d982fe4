/*
 * Patrol reply: events is parsed as DisplayPatrolEventVo entries, patroled holds a single event of
 * that type, and jf, nextTm and rewarded are plain integers.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class PatrolInfoResponseVo : JsonModel
    {
        public Array events;
        public int jf;
        public int nextTm;
        public DisplayPatrolEventVo patroled;
        public int rewarded;

        public PatrolInfoResponseVo()
        {
            this.m_ArrayDict.Add("events", typeof(DisplayPatrolEventVo));
        }
    }
}
