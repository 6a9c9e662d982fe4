/*
 * Plain data object holding a nickname and an rsesp string, with no array registrations.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 查询角色响应值
    /// </summary>
    [Serializable]
    class NicknameInfoVo : VoBase
    {
        public string nickname;
        public string rsesp;

        public NicknameInfoVo()
        { }
    }
}
