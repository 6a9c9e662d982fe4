/*
 * Feast reply whose array, named heroes here, is parsed as DisplayFeastHeroVo entries.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class FeastHeroResponseVo : JsonModel
    {
        public Array heroes;

        public FeastHeroResponseVo()
        {
            this.m_ArrayDict.Add("heroes", typeof(DisplayFeastHeroVo));
        }
    }
}
