/*
 * Describes a hero by index, with its hp and mor values.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroCampaignStatusVo : JsonModel
    {
        public int hp;
        public int index;
        public int mor;

        public HeroCampaignStatusVo() : base()
        {
        }
    }
}
