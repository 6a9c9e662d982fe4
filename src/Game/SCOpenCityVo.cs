/*
 * Names a city by its id together with a level.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class SCOpenCityVo : JsonModel
    {
        public int cityId;
        public int level;
    }
}
