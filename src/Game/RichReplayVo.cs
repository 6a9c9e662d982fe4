/*
 * Pairs a ReplayVo with a WarScenarioVo; each nested object is created from its field type during
 * parsing, and a null member is left out of Encode output.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{/// <summary>
/// Vo类 RichReplayVo
///<para>
/// replay {ReplayVo};
///</para>
///<para>
/// scenario {WarScenarioVo};
///</para>
///</summary>
    class RichReplayVo : JsonModel
    {
        public ReplayVo replay;
        public WarScenarioVo scenario;
        
        public RichReplayVo()
            : base()
        {
        }
    }
}
