/*
 * A message holding one player's name and rank.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class PlayerRankVo : JsonModel
    {
        public string name;
        public int rank;
    }
}
