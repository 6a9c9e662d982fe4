/*
 * Describes the upgrade-cap row for each level and loads the rows from a binary config table. The
 * layout matches the shop upgrade table, except that the sixth Int32 is caps. The loader names its
 * entry in the constructor, and Parse reads seven Int32 values per record until no bytes remain.
 */
using System;
using System.Collections.Generic;
using System.Text;

//
// 升级上限配置类
//

namespace KingAssist.Config
{
    //-------------------------------------------------
    //          升级上限配置类
    //-------------------------------------------------
    /// <summary>
    /// 升级上限配置类
    /// </summary>
    internal class ShopUpgradeCapConfig
    {
        public int level; // 目标等级
        public int playLevel; // 玩家等级
        public int costSilver; // 金币
        public int costIron; // 钻石
        public int upTime; // 建造/升级时间（秒）
        public int caps;
        public int source; // 功能前置条件
    }

    //-------------------------------------------------
    //          升级上限配置类加载器
    //-------------------------------------------------
    /// <summary>
    /// 升级上限配置类加载器
    /// </summary>
    internal class ShopUpgradeCapConfigLoader : BinaryConfigReader
    {
        public ShopUpgradeCapConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("pUnrabt.ofnIlb", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        public override Array Parse()
        {
            List<ShopUpgradeCapConfig> list = new List<ShopUpgradeCapConfig>();
            while (bytesAvailable)
            {
                ShopUpgradeCapConfig data = new ShopUpgradeCapConfig();
                data.level = ReadInt32();
                data.playLevel = ReadInt32();
                data.costSilver = ReadInt32();
                data.costIron = ReadInt32();
                data.upTime = ReadInt32();
                // caps takes the sixth slot. All seven fields are Int32 and nothing checks them,
                // so reading them in another order would swap values without any error.
                data.caps = ReadInt32();
                data.source = ReadInt32();
                list.Add(data);
            }
            return list.ToArray();
        }
    }
}
