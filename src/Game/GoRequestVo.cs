/*
 * Request carrying a path as an array whose element type is registered as int.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class GoRequestVo : JsonModel
    {
        public Array path;

        public GoRequestVo()
        {
            this.m_ArrayDict.Add("path", typeof(int));
        }
    }
}
