/*
 * Data object with index, num and a paramList array. The constructor registers String as the
 * element type for paramList in the base class's m_ArrayDict.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    [Serializable]
    class ParamListVo : VoBase
    {
        public int index;
        public int num;
        public Array paramList;

        public ParamListVo()
        {
             //父类添加obj
            this.m_ArrayDict.Add("paramList", typeof(String));
        }
        
    }
}
