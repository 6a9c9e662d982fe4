/*
 * Rogue info model with rogueType, star, and a limitedTroops array whose elements are registered
 * as plain strings.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class RogueInfoVo : JsonModel
    {
        public Array limitedTroops;
        public string rogueType;
        public int star;

        public RogueInfoVo()
        {
            m_ArrayDict.Add("limitedTroops", typeof(string));
        }
    }
}
