/*
 * Arena challenge request body: the opponent's name and rank.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class ArenaChallengeRequest : JsonModel
    {
        public string name;
        public int rank;
    }
}
