/*
 * Message holding an array of units, with each element registered as DisplayTransportingUnitVo.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCTransportInfoVo : JsonModel
    {
        public Array units;

        public SCTransportInfoVo()
            : base()
        {
            this.m_ArrayDict.Add("units", typeof(DisplayTransportingUnitVo));
        }
    }
}
