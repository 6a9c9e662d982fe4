/*
 * Response whose list array is registered to parse as DisplayNWCityVo elements.
 */
using System;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class GetDeclaredResponseVo : JsonModel
    {
        public Array list;

        public GetDeclaredResponseVo()
        {
            m_ArrayDict.Add("list", typeof(DisplayNWCityVo));
        }
    }
}
