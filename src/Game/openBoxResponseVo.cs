/*
 * Box-opening reply whose items array is parsed as DisplayItemVo entries, the same element type
 * BagInfoResponseVo uses.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class OpenBoxResponseVo : JsonModel
    {
        public Array items;

        public OpenBoxResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(DisplayItemVo));
        }
    }
}
