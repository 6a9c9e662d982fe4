/*
 * Wraps one CitySituationVo under the short field name st.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;

    internal class SCCitySituationVo : JsonModel
    {
        public CitySituationVo st;
    }
}
