/*
 * Serializable data object carrying a single cityId, with no array types registered.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 武将训练完成信息
    /// </summary>
    [Serializable]
    class CityVo2 : JsonModel
    {
        public int cityId;

        public CityVo2()
        { }
    }
}
