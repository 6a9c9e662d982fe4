/*
 * Maps a server reply whose segs array holds ScenarioSegmentVo items, an element type the
 * constructor registers in m_ArrayDict.
 */
using System;

using KingAssist.FrameWork;

namespace KingAssist.Game
{
    #region New Game    2010-12-03

    class WarScenarioVo : KingAssist.FrameWork.JsonModel
    {
        public Array segs;

        public WarScenarioVo()
        {
            m_ArrayDict.Add("segs", typeof(ScenarioSegmentVo));
        }
    }

    #endregion
}
