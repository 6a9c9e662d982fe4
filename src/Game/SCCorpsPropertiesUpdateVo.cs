/*
 * Message holding a properties array, with each element registered as PropertyDifVo in
 * m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCCorpsPropertiesUpdateVo : JsonModel
    {
        public Array properties;

        public SCCorpsPropertiesUpdateVo()
            : base()
        {
            this.m_ArrayDict.Add("properties", typeof(PropertyDifVo));
        }
    }
}
