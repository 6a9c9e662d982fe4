/*
 * History reply whose list array is parsed as DisplayHistoryVo entries, registered before any
 * parse.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class MyHistoryResponseVo : JsonModel
    {
        public Array list;

        public MyHistoryResponseVo()
        {
            this.m_ArrayDict.Add("list", typeof(DisplayHistoryVo));
        }
    }
}
