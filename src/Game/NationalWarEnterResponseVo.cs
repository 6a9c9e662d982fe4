/*
 * Response for NationalWar.enterWar, wrapping one DisplayNationalWarVo in disp.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class NationalWarEnterResponseVo : JsonModel
    {
        public DisplayNationalWarVo disp;
    }
}
