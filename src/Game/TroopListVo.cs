/*
 * A troop list message; the constructor registers MyTroopsInfoVo as the element type under the key
 * trps.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TroopListVo : VoBase
    {
        public Array TroopList;

        public TroopListVo()
        {
            m_ArrayDict.Add("trps", typeof(MyTroopsInfoVo));
        }
    }
}
