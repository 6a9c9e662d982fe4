/*
 * Holds a hero name and a nickname, each stored exactly as the unescaped contents of its JSON
 * string token.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 DuplicatePlayerHeroVo
///<para>
/// heroName {String};
///</para>
///<para>
/// nickName {String};
///</para>
///</summary>
    class DuplicatePlayerHeroVo : JsonModel
    {
        public string heroName;
        public string nickName;
        
        public DuplicatePlayerHeroVo()
            : base()
        {
        }
    }
}
