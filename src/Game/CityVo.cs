/*
 * Carries a single city id as a FrameWork.VoBase object.
 */
namespace KingAssist.Game
{
    class CityVo : FrameWork.VoBase
    {
        public int cityId;
    }
}
