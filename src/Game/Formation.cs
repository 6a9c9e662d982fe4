/*
 * Holds one named hero formation: an ordered list of hero slots plus the chief value. Power and
 * tooltip text are worked out on demand by looking up each slot's index in the user's team hero
 * manager. Slots whose hero is not found are skipped, so the figures follow the current team
 * rather than anything stored here. GetSaveRequest turns the formation into the server message,
 * and IsSameFormation compares two formations slot by slot.
 */
using System;
using System.Collections.Generic;

namespace KingAssist.Game
{
    class Formation
    {
        public string name;

        /// <summary>
        /// Slot order is kept as given, and GetSaveRequest copies it into the request array in the
        /// same order.
        /// </summary>
        public List<HeroSlotVo> PosVoList = new List<HeroSlotVo>();
        public int chief;

        /// <summary>
        /// 计算阵型中上阵英雄的总战力
        /// </summary>
        public int GetPower(GameClient _user)
        {
            int totalPower = 0;
            foreach (HeroSlotVo posVo in PosVoList)
            {
                // A null result, meaning no such team hero, adds nothing, so an empty or stale
                // formation gives 0.
                HeroInfo heroVo = _user.Player.DataManager.FindById(posVo.index);
                if (heroVo != null)
                {
                    totalPower += heroVo.power;
                }
            }
            return totalPower;
        }

        /// <summary>
        /// 获取服务器能够识别的阵型布局消息
        /// </summary>
        public HeroTeamVo GetSaveRequest()
        {
            // ToArray copies the list, so later edits to PosVoList do not change a request that
            // was already built.
            return new HeroTeamVo() { chief = chief, heros = PosVoList.ToArray() };
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// 比较两个阵型是否相同
        /// </summary>
        public bool IsSameFormation(Formation zhenInfo)
        {
            // A different chief or a different slot count decides the result before any slot is
            // compared.
            if (zhenInfo == null || zhenInfo.chief != this.chief || zhenInfo.PosVoList.Count != this.PosVoList.Count)
            {
                return false;
            }
            bool same = true;
            bool found;
            // Each slot of the other formation must match some slot here by IsSameSlot, in any
            // order. The first unmatched slot ends the search and returns false.
            for (int i = 0; i < zhenInfo.PosVoList.Count; ++i)
            {
                found = false;
                for (int j = 0; j < this.PosVoList.Count; ++j)
                {
                    if (zhenInfo.PosVoList[i].IsSameSlot(this.PosVoList[j]))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    same = false;
                    break;
                }
            }
            return same;
        }


        public string GetTipsText(GameClient _user)
        {
            int totalPower = 0;
            List<string> nameList = new List<string>();
            foreach (HeroSlotVo posVo in PosVoList)
            {
                HeroInfo heroVo = _user.Player.DataManager.FindById(posVo.index);
                if (heroVo != null)
                {
                    totalPower += heroVo.power;
                    nameList.Add(heroVo.nm);
                }
            }
            // Example: heroes with power 1200 and 800 give their two names joined by a comma and a
            // power of 2000.
            return string.Format("上阵英雄：{0}   战力：{1}", string.Join(", ", nameList.ToArray()), totalPower);
        }

        public string GetHeroNames(GameClient _user)
        {
            int totalPower = 0;
            List<string> nameList = new List<string>();
            foreach (HeroSlotVo posVo in PosVoList)
            {
                HeroInfo heroVo = _user.Player.DataManager.FindById(posVo.index);
                if (heroVo != null)
                {
                    totalPower += heroVo.power;
                    nameList.Add(heroVo.nm);
                }
            }
            return string.Join(", ", nameList.ToArray());
        }
    }
}
