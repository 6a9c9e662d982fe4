/*
 * Data object pairing a cityId with a heroIdx array. The constructor registers int as the array's
 * element type in m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    /// <summary>
    /// 武将训练响应
    /// </summary>
    [Serializable]
    class CityHeroesVo : JsonModel
    {
        public int cityId;
        public Array heroIdx;

        public CityHeroesVo()
        {
            //force data type
            //父类添加obj
            this.m_ArrayDict.Add("heroIdx", typeof(int));
        }
    }
}
