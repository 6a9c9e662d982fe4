/*
 * One of the player's heroes as the server sends it (hero lists, hero updates, battle data):
 * index, name, level, power, intelligence, colour, star, phase, army type, armament and feature
 * levels, and troop maximum. Lists and combo boxes show a hero by its name.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class HeroInfo : JsonModel
    {
        public int idx;
        public string nm;
        public int lv;
        public int power;
        public int intl;
        public string clr;
        public int star;
        public int phs;
        public string army;
        public Array armm;
        public Array amftLvs;
        public int mxHp;

        public HeroInfo()
        {
            // 两个数组都是整数
            m_ArrayDict.Add("armm", typeof(int));
            m_ArrayDict.Add("amftLvs", typeof(int));
        }

        public override string ToString()
        {
            return nm;
        }
    }
}
