/*
 * Defines the tournament shop item record, which adds nothing to ShopItemConfig, and a loader that
 * fills an array of these records from a binary config table. The loader sets its table entry name
 * in the constructor. Parse then reads fixed-layout records until the reader runs out of bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

//
// 锦标赛商店 - 排位商店
//
namespace KingAssist.Config {
    //-------------------------------------------------
    //          锦标赛商店配置类
    //-------------------------------------------------
    /// <summary>
    /// 锦标赛商店配置类
    /// </summary>
    internal class TournamentShopItemConfig : ShopItemConfig {
        public TournamentShopItemConfig() {
            
        }
    }

    //-------------------------------------------------
    //          锦标赛商店配置类加载器
    //-------------------------------------------------
    /// <summary>
    /// 锦标赛商店配置类加载器
    /// </summary>
    internal class TournamentShopItemConfigLoader : BinaryConfigReader {
        public TournamentShopItemConfigLoader() {
            StringBuilder sb = new StringBuilder(64);
            // EntryName takes the text that reverseString writes into the 64-capacity buffer, with
            // that capacity passed as the limit.
            NativeDecryptApi.DecryptToBuffer("anruothStnemmetIpogifnoClbt.", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        public override Array Parse() {
            List<TournamentShopItemConfig> list = new List<TournamentShopItemConfig>();
            while (bytesAvailable) {
                TournamentShopItemConfig data = new TournamentShopItemConfig();
                // A record is an Int32 key, then three strings each preceded by an Int16 length,
                // then Int32 num and discount. This order must match the table, or every later
                // field is misread.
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
