/*
 * Response carrying one integer field value, built on JsonModel.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class OpenFieldResponseVo : JsonModel
    {
        public int field;

        public OpenFieldResponseVo()
            : base()
        {
        }
    }
}
