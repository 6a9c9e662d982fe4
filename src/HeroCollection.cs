/*
 * Caches the player's heroes in one list, and every method here locks that list while it reads or
 * writes. Incoming heroes are matched by idx. A known hero is passed together with the cached one
 * to AccountMerger.iop16262683, and the cached instance stays in the list. An unknown hero is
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
    class HeroCollection
    {
        public List<HeroVo> Heroes;
        public HeroCollection()
        {
            Heroes = new List<HeroVo>();
        }
        /// <summary>
        /// 批量添加武将列表
        /// </summary>
        /// <param name="respVo"></param>
        public void UpdateFromResponse(HeroListVo respVo)
        {
            // A response without heros leaves the cache untouched. Entries that are not HeroVo are
            // skipped one by one.
            if (respVo.heros == null)
                return;

            lock (Heroes)
            {
                HeroVo heroVo;
                bool bExisted;
                for (int i = 0; i < respVo.heros.Length; i++)
                {
                    heroVo = respVo.heros.GetValue(i) as HeroVo;
                    if (heroVo == null)
                        continue;

                    bExisted = false;
                    foreach (HeroVo item in Heroes)
                    {
                        if (item.idx == heroVo.idx)
                        {
                            AccountMerger.iop16262683(heroVo, item);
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
        public void UpdateHero(HeroVo heroVo)
        {
            if (heroVo == null)
                return;

            lock (Heroes)
            {
                bool bExisted = false;
                foreach (HeroVo item in Heroes)
                {
                    if (item.idx == heroVo.idx)
                    {
                        AccountMerger.iop16262683(heroVo, item);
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
        public HeroVo FindById(int index)
        {
            HeroVo hVo = null;
            lock (Heroes)
            {
                foreach (HeroVo item in Heroes)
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
        public HeroVo FindByName(string name)
        {
            HeroVo hVo = null;
            lock (Heroes)
            {
                foreach (HeroVo item in Heroes)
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
