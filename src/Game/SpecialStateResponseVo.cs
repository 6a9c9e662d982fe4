/*
 * Reply holding a state string and a nested FightResponseVo under campaign.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class SpecialStateResponseVo : JsonModel
    {
        public FightResponseVo campaign;
        public string state;
    }
}
