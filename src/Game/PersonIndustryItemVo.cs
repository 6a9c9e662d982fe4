/*
 * Industry entry model with city, industryId, tips and type; its reward array is registered to
 * parse as IndustryDailyRewardVo elements.
 */
using System;
using KingAssist.Game;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PersonIndustryItemVo : JsonModel
    {
        public string city;
        public int industryId;
        public Array reward;
        public string tips;
        public string type;

        public PersonIndustryItemVo()
        {
            m_ArrayDict.Add("reward", typeof(IndustryDailyRewardVo));
        }
    }
}
