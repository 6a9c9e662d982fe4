/*
 * Defines the adventure map shop item record, which adds nothing to ShopItemConfig, and a loader
 * that reads an array of these records from a binary config table named in its constructor. Parse
 * uses the same record layout as the tournament shop loader.
 */
using System;
using System.Collections.Generic;
using System.Text;

//
// 暴风关卡 - 远征商店配置类
//

namespace KingAssist.Config
{
    //-------------------------------------------------
    //          暴风关卡 - 远征商店配置类
    //-------------------------------------------------
    /// <summary>
    /// AdventureMap商店配置类
    /// </summary>
    internal class AdventureMapShopItemConfig : ShopItemConfig
    {
        public AdventureMapShopItemConfig()
        {
            
        }
    }

    //-------------------------------------------------
    //          暴风关卡 - 远征商店配置类加载器
    //-------------------------------------------------
    /// <summary>
    /// 暴风关卡 - 远征配置类加载器
    /// </summary>
    internal class AdventureMapShopItemConfigLoader : BinaryConfigReader
    {
        public AdventureMapShopItemConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("tnevdapaMerutIpohSlbt.me", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        public override Array Parse()
        {
            List<AdventureMapShopItemConfig> list = new List<AdventureMapShopItemConfig>();
            // When the table has no bytes, the loop body never runs and Parse returns an empty
            // array.
            while (bytesAvailable)
            {
                AdventureMapShopItemConfig data = new AdventureMapShopItemConfig();
                // A record is an Int32 key, then name, type and cost as Int16-length strings, then
                // Int32 num and discount. The order must match the table exactly.
                data.key = ReadInt32();
                data.name = ReadString(ReadInt16());
                data.type = ReadString(ReadInt16());
                data.cost = ReadString(ReadInt16());
                data.num = ReadInt32();
                data.discount = ReadInt32();
                list.Add(data);
            }
            return list.ToArray();
        }
    }
}
