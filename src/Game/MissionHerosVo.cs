/*
 * Response model whose heros array is registered to parse as HeroInfo elements.
 */
using System;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class MissionHerosVo : JsonModel
    {
        public Array heros;

        public MissionHerosVo()
        {
            m_ArrayDict.Add("heros", typeof(HeroInfo));
        }
    }
}
