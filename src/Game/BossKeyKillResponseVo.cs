/*
 * Response holding a list of boss entries; the constructor registers BossKeyKillInfoVo so each
 * infos element parses into that type. keyTypeMap is static, so all instances share it.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 客户端从服务端获得Boss信息的响应对象
    /// </summary>
    class BossKeyKillResponseVo:JsonModel
    {
        public BossKeyKillResponseVo()
        {
            this.m_ArrayDict.Add("infos",typeof(BossKeyKillInfoVo));
        }

        /// <summary>
        /// Boss信息
        /// </summary>
        public Array infos;

        public static object keyTypeMap;
    }
}
