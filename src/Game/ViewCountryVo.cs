/*
 * One country of the Country.viewCountry reply: its id and the corps that belong to it
 * (corpsList entries parse as ViewCountryCorpsVo, matched by corpsId).
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ViewCountryVo : JsonModel
    {
        public int countryId;
        public Array corpsList;

        public ViewCountryVo()
        {
            m_ArrayDict.Add("corpsList", typeof(ViewCountryCorpsVo));
        }
    }

    class ViewCountryCorpsVo : JsonModel
    {
        public string corpsId;
    }
}
