/*
 * Bag contents reply; items is parsed as DisplayItemVo entries, a type registered in the
 * constructor.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class BagInfoResponseVo : JsonModel
    {
        public Array items;

        public BagInfoResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(DisplayItemVo));
        }
    }
}
