/*
 * Carries one type string; when type is null Encode returns {}, because null fields are skipped.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 PersonIndustryRequestVo
///<para>
/// type {String};
///</para>
///</summary>
    class PersonIndustryRequestVo : JsonModel
    {
        public string type;
        
        public PersonIndustryRequestVo()
            : base()
        {
        }
    }
}
