/*
 * Reserve troop reply whose heros array is parsed as SimpleDisplayHeroVo entries, registered in
 * the constructor, alongside icon and rtFood numbers.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class ReserveTroopsDetailResponseVo : JsonModel
    {
        public Array heros;
        public int icon;
        public int rtFood;

        public ReserveTroopsDetailResponseVo()
        {
            this.m_ArrayDict.Add("heros", typeof(SimpleDisplayHeroVo));
        }
    }
}
