/*
 * Response listing personal industries; the constructor registers PersonIndustryItemVo so each
 * entry of items is parsed into that type.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PersonIndustryListResponseVo : JsonModel
    {
        public PersonIndustryListResponseVo()
        {
            this.m_ArrayDict.Add("items", typeof(PersonIndustryItemVo));
        }

        /// <summary>
        /// 所有产业的列表
        /// </summary>
        public Array items;	
    }
}
