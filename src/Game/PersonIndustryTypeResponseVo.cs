/*
 * Response holding a types array, with each element registered as PersonIndustryTypeVo in
 * m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PersonIndustryTypeResponseVo : JsonModel
    {
        public Array types;

        public PersonIndustryTypeResponseVo()
            : base()
        {
            this.m_ArrayDict.Add("types", typeof(PersonIndustryTypeVo));
        }
    }
}
