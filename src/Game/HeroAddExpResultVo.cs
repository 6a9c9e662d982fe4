/*
 * JSON result combining an AddExpResultDataVo, a HeroVo and a name.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroAddExpResultVo : JsonModel
    {
        public AddExpResultDataVo data;
        public HeroVo hero;
        public string name;
    }
}
