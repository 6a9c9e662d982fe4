/*
 * Server-sent player message, in which cm and wm hold nested CorpsMessageVo and WorldMessageVo
 * models.
 */
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class SCPlayerMessageVo : JsonModel
    {
        public string ch;

        public CorpsMessageVo cm;

        public string mk;

        public string ms;

        public string na;

        public WorldMessageVo wm;
    }
}
