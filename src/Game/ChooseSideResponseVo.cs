/*
 * Reply holding one DisplayNationalWarVo under the field name disp.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class ChooseSideResponseVo : JsonModel
    {
        public DisplayNationalWarVo disp;
    }
}
