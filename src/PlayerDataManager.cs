/*
 * Caches the player's heroes in one list, and every method here locks that list while it reads or
 * writes. Incoming heroes are matched by idx. A known hero is passed together with the cached one
 * to GameUtils.CopyMatchingMembers, and the cached instance stays in the list. An unknown hero is
 * appended. After each batch or single update, the list is re-sorted with
 * HeroDisplayDataVoPowerCompare.
 */
using System;
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 武将列表
    /// </summary>
    class PlayerDataManager
    {
        public List<HeroInfo> Heroes;
        public PlayerDataManager()
        {
            Heroes = new List<HeroInfo>();
        }
        /// <summary>
        /// 批量添加武将列表
        /// </summary>
        /// <param name="respVo"></param>
        public void UpdateHeroes(MissionHerosVo respVo)
        {
            // A response without heros leaves the cache untouched. Entries that are not HeroInfo are
            // skipped one by one.
            if (respVo.heros == null)
                return;

            lock (Heroes)
            {
                HeroInfo heroVo;
                bool bExisted;
                for (int i = 0; i < respVo.heros.Length; i++)
                {
                    heroVo = respVo.heros.GetValue(i) as HeroInfo;
                    if (heroVo == null)
                        continue;

                    bExisted = false;
                    foreach (HeroInfo item in Heroes)
                    {
                        if (item.idx == heroVo.idx)
                        {
                            GameUtils.CopyMatchingMembers(heroVo, item);
                            bExisted = true;
                            break;
                        }
                    }
                    if (!bExisted)
                        Heroes.Add(heroVo);
                }

                // Sorts once per batch rather than after each hero.
                Heroes.Sort(new HeroDisplayDataVoPowerCompare());
            }
        }
        /// <summary>
        /// 升级等刷新
        /// </summary>
        /// <param name="heroVo"></param>
        public void UpdateHeroes(HeroInfo heroVo)
        {
            if (heroVo == null)
                return;

            lock (Heroes)
            {
                bool bExisted = false;
                foreach (HeroInfo item in Heroes)
                {
                    if (item.idx == heroVo.idx)
                    {
                        GameUtils.CopyMatchingMembers(heroVo, item);
                        bExisted = true;
                        break;
                    }
                }
                if (!bExisted)
                    Heroes.Add(heroVo);

                Heroes.Sort(new HeroDisplayDataVoPowerCompare());
            }
        }
        /// <summary>
        /// Returns the first cached instance with this idx, or null. The lock covers only the
        /// search, so the caller uses the object unlocked.
        /// </summary>
        public HeroInfo FindById(int index)
        {
            HeroInfo hVo = null;
            lock (Heroes)
            {
                foreach (HeroInfo item in Heroes)
                {
                    if (item.idx == index)
                    {
                        hVo = item;
                        break;
                    }
                }
            }

            return hVo;
        }
        /// <summary>
        /// Uses exact == string comparison. If names repeat, the hero that comes first in sort
        /// order is returned.
        /// </summary>
        public HeroInfo FindByName(string name)
        {
            HeroInfo hVo = null;
            lock (Heroes)
            {
                foreach (HeroInfo item in Heroes)
                {
                    if (item.nm == name)
                    {
                        hVo = item;
                        break;
                    }
                }
            }

            return hVo;
        }
    }
}
