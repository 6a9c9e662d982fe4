/*
 * The long march item shop table, a shop table with the common ShopItemConfig columns, and its
 * loader (moved here from Game/KingHero.cs).
 */
using System;
using System.Collections.Generic;
using System.Text;

//FILE:WFConfig/longMarchItemShopItemConfig.as
namespace KingAssist.Config
{
    //FILE:WFConfig/LongMarchItemShopItemConfig.as
    class LongMarchItemShopItemConfig : ShopItemConfig
    {
        /// <summary>
        /// Adds no members; all columns are inherited from ShopItemConfig and filled by the loader
        /// below.
        /// </summary>
        public LongMarchItemShopItemConfig()
        {
        }
    }

    //FILE:WFConfig/LongMarchItemShopItemConfigLoader.as
    class LongMarchItemShopItemConfigLoader : BinaryConfigReader
    {
        /// <summary>
        /// Builds the entry name the same way as the other loaders, through KeyReMap into a
        /// 64-character buffer.
        /// </summary>
        public LongMarchItemShopItemConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("aMgnoLetIhcrIpohSmnoCmetbt.gifl", sb, sb.Capacity);
            EntryName = sb.ToString();
        }

        /// <summary>
        /// Reads records in a fixed column order until the stream runs out; a change to the table
        /// layout needs the same change here.
        /// </summary>
        public override Array Parse()
        {
            List<LongMarchItemShopItemConfig> list = new List<LongMarchItemShopItemConfig>();
            while (bytesAvailable)
            {
                LongMarchItemShopItemConfig info = new LongMarchItemShopItemConfig();
                info.key = ReadInt32();
                // Each string is preceded by its length as a 16-bit integer, which is read first
                // and passed to ReadString.
                info.name = ReadString(ReadInt16());
                info.type = ReadString(ReadInt16());
                info.cost = ReadString(ReadInt16());
                info.num = ReadInt32();
                info.discount = ReadInt32();
                list.Add(info);
            }

            return list.ToArray();
        }
    }
}
