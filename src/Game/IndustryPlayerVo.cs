/*
 * Describes an industry player by icon number and name.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class IndustryPlayerVo : JsonModel
    {
        public int icon;
        public string name;

        public IndustryPlayerVo()
            : base()
        {
        }
    }
}
