/*
 * Saved attack formation as returned by getAttFormation: chief, food cost, power and a heros array
 * parsed as HeroSlotVo entries.
 */
namespace KingAssist.Game
{
    using KingAssist.FrameWork;
    using System;

    internal class AttackFormationVo : JsonModel
    {
        public int chief;
        public int costFd;
        public Array heros;
        public int power;

        public AttackFormationVo()
        {
            this.m_ArrayDict.Add("heros", typeof(HeroSlotVo));
        }
    }
}
