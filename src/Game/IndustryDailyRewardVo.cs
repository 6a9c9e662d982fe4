/*
 * Describes a daily reward as an amount of a named resource.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class IndustryDailyRewardVo : JsonModel
    {
        public int amount;
        public string resource;

        public IndustryDailyRewardVo()
            : base()
        {
        }
    }
}
