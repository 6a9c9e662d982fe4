/*
 * Response to an armament refresh. armaments parses into ArmamentItemVo elements through the
 * registration in the constructor, and refreshTime comes with it.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class RefreshArmamentResponseVo : JsonModel
    {
        public RefreshArmamentResponseVo()
        {
            this.m_ArrayDict.Add("armaments", typeof(ArmamentItemVo));
        }

        /// <summary>
        /// 军械数据
        /// </summary>
        public Array armaments;

        /// <summary>
        /// 军械坊刷新时间
        /// </summary>
        public int refreshTime;	
    }
}
