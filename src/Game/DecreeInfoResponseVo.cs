/*
 * JSON response that registers DecreeHeroItemVo in m_ArrayDict as the element type for the
 * decHeros array.
 */
using System;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class DecreeInfoResponseVo : JsonModel
    {
        public Array decHeros;

        public DecreeInfoResponseVo()
        {
            m_ArrayDict.Add("decHeros", typeof(DecreeHeroItemVo));
        }

    }
}
