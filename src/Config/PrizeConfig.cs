/*
 * Plain data holder pairing a prize string with an id and a view flag.
 */
namespace KingAssist.Config
{
    internal class EliteFbRewardConfig {
        public int id;
        public string prize;

        public bool isView;
    }
}
