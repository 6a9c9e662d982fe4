/*
 * Describes a hero's drugFlag, hp, idx and mor values as integers.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroStatusVo : JsonModel
    {
        public int drugFlag;
        public int hp;
        public int idx;
        public int mor;

        public HeroStatusVo()
            : base()
        {
        }
    }
}
