/*
 * Carries a single city id as a FrameWork.VoBase object.
 */
namespace KingAssist.Game
{
    class CityVo : KingAssist.FrameWork.JsonModel
    {
        public int cityId;
    }
}
