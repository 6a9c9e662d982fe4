/*
 * Fief-office (军府政令) appointments: the live setting from the last decreeInfo reply, the named
 * presets the user keeps, and the setting type both use: per office (decId) the heroes by
 * position, with lookups of a position's hero and of where a hero already serves.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 军府政令数据
    /// </summary>
    class GDecreeInfo
    {
        // 当前游戏中的军府设置
        public DecreeSettingInfo m_curDecreeInfo = new DecreeSettingInfo();
        // 保存的军府设置模板
        public Dictionary<string, DecreeSettingInfo> m_allDecreeSettingDict = new Dictionary<string, DecreeSettingInfo>();

        // 用服务器返回的军府信息替换设置内容
        public static void UpdateDecreeFromResponseVo(DecreeInfoResponseVo vo, DecreeSettingInfo setting)
        {
            Dictionary<int, DecreeHeroItemInfo> newDict = new Dictionary<int, DecreeHeroItemInfo>();
            if (vo.decHeros != null)
            {
                foreach (object obj in vo.decHeros)
                {
                    DecreeHeroItemVo itemVo = obj as DecreeHeroItemVo;
                    DecreeHeroItemInfo item = new DecreeHeroItemInfo();
                    item.decId = itemVo.decId;
                    if (itemVo.heros != null)
                    {
                        foreach (object heroObj in itemVo.heros)
                        {
                            // 复制一份，各设置不共用同一个位置对象
                            DecreeHeroVo heroVo = heroObj as DecreeHeroVo;
                            DecreeHeroVo hero = new DecreeHeroVo();
                            hero.pos = heroVo.pos;
                            hero.open = heroVo.open;
                            hero.heroIdx = heroVo.heroIdx;
                            item.herosDict[hero.pos] = hero;
                        }
                    }
                    newDict[item.decId] = item;
                }
            }
            setting.DecreeInfoDict = newDict;
        }
    }

    /// <summary>
    /// 一套军府设置
    /// </summary>
    class DecreeSettingInfo
    {
        public string SettingName = "";
        // 政令ID -> 各位置武将
        public Dictionary<int, DecreeHeroItemInfo> DecreeInfoDict = new Dictionary<int, DecreeHeroItemInfo>();

        // 复制另一套设置；bKeepHeroes为true时只取其政令和位置，已选的武将保留(位置对象也保留，页面上的列表仍指向它们)
        public void BuildDecreeInfoDictFrom(DecreeSettingInfo src, bool bKeepHeroes)
        {
            Dictionary<int, DecreeHeroItemInfo> newDict = new Dictionary<int, DecreeHeroItemInfo>();
            foreach (DecreeHeroItemInfo srcItem in src.DecreeInfoDict.Values)
            {
                DecreeHeroItemInfo item = new DecreeHeroItemInfo();
                item.decId = srcItem.decId;
                foreach (DecreeHeroVo srcHero in srcItem.herosDict.Values)
                {
                    DecreeHeroVo hero = bKeepHeroes ? FindHeroVo(srcItem.decId, srcHero.pos) : null;
                    if (hero == null)
                    {
                        hero = new DecreeHeroVo();
                        hero.pos = srcHero.pos;
                        hero.heroIdx = bKeepHeroes ? 0 : srcHero.heroIdx;
                    }
                    hero.open = srcHero.open;
                    item.herosDict[hero.pos] = hero;
                }
                newDict[item.decId] = item;
            }
            DecreeInfoDict = newDict;
        }

        // 指定位置上的武将，没有时为0
        public int GetHeroIdxByPos(int decId, int pos)
        {
            DecreeHeroVo hero = FindHeroVo(decId, pos);
            return hero != null ? hero.heroIdx : 0;
        }

        private DecreeHeroVo FindHeroVo(int decId, int pos)
        {
            DecreeHeroItemInfo item;
            DecreeHeroVo hero;
            if (DecreeInfoDict.TryGetValue(decId, out item) && item.herosDict.TryGetValue(pos, out hero))
            {
                return hero;
            }
            return null;
        }

        // 武将在同类政令中已担任的职位
        public List<DecreeHeroSettingItem> GetSelectedHeroItems(int heroIdx, string commandType, GameClient user)
        {
            List<DecreeHeroSettingItem> list = new List<DecreeHeroSettingItem>();
            foreach (DecreeHeroItemInfo item in DecreeInfoDict.Values)
            {
                KingAssist.Config.FiefCommandingOfficeConfig config = user.Config.getFiefCommandingOfficeConfig(item.decId);
                if (config == null || config.commandType != commandType)
                    continue;
                foreach (DecreeHeroVo hero in item.herosDict.Values)
                {
                    if (hero.heroIdx == heroIdx)
                    {
                        DecreeHeroSettingItem selItem = new DecreeHeroSettingItem();
                        selItem.decId = item.decId;
                        selItem.pos = hero.pos;
                        list.Add(selItem);
                    }
                }
            }
            return list;
        }

        public override string ToString()
        {
            return SettingName;
        }
    }

    class DecreeHeroItemInfo
    {
        public int decId;
        // 位置 -> 武将
        public Dictionary<int, DecreeHeroVo> herosDict = new Dictionary<int, DecreeHeroVo>();
    }

    class DecreeHeroSettingItem
    {
        public int decId;
        public int pos;
    }
}
