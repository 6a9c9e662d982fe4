/*
 * The player's nation-war troops as the last troop list reported them: the list itself, counts
 * (all troops, or without those staying in city 1; or by side) and the troops to recall.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 城战部队数据
    /// </summary>
    class GNationWarInfo
    {
        public List<MyTroopsInfoVo> myTroops = new List<MyTroopsInfoVo>();

        public void UpdateTroops(SCMyTroopsVo vo)
        {
            lock (myTroops)
            {
                myTroops.Clear();
                if (vo.trps != null)
                {
                    foreach (object trp in vo.trps)
                    {
                        myTroops.Add(trp as MyTroopsInfoVo);
                    }
                }
            }
        }

        // 出征部队数量，bAll为false时不计留在1号城的部队
        public int GetTroopsCount(bool bAll)
        {
            int count = 0;
            lock (myTroops)
            {
                foreach (MyTroopsInfoVo troop in myTroops)
                {
                    if (bAll || troop.city != 1)
                        count++;
                }
            }
            return count;
        }

        // 某一方(LEFT/RIGHT)的部队数量
        public int GetTroopsCount(string side)
        {
            return GetHasTroopCity(side).Count;
        }

        // 在城市中的部队
        public List<MyTroopsInfoVo> GetHasTroopCity()
        {
            List<MyTroopsInfoVo> list = new List<MyTroopsInfoVo>();
            lock (myTroops)
            {
                foreach (MyTroopsInfoVo troop in myTroops)
                {
                    if (troop.city != 0)
                        list.Add(troop);
                }
            }
            return list;
        }

        // 某一方(LEFT/RIGHT)的部队
        public List<MyTroopsInfoVo> GetHasTroopCity(string side)
        {
            List<MyTroopsInfoVo> list = new List<MyTroopsInfoVo>();
            foreach (MyTroopsInfoVo troop in GetHasTroopCity())
            {
                if (troop.sd == side)
                    list.Add(troop);
            }
            return list;
        }
    }
}
