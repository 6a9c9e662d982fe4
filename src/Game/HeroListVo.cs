/*
 * A hero list whose heros array is parsed as HeroVo elements through m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroListVo : VoBase
    {
        public System.Array heros;

        public HeroListVo()
        {
            m_ArrayDict.Add("heros", typeof(HeroVo));
        }
    }
}
