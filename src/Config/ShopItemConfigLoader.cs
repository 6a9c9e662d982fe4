/*
 * The shop tables without a loader of their own elsewhere: the general store, treasure, military
 * commander, black market, legion and king shops. Each shop keeps its own row class, since a table
 * is stored under its row class's name, and all share the ShopItemConfig columns, read in field
 * order by one loader body. The entry names are plain names of this program's data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class ShopItemConfigLoader<T> : BinaryConfigReader where T : ShopItemConfig, new()
    {
        public ShopItemConfigLoader(string entryName)
        {
            EntryName = entryName;
        }

        public override Array Parse()
        {
            List<T> list = new List<T>();
            while (bytesAvailable)
            {
                T info = new T();
                info.key = ReadInt32();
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

    class ZahuopuShopItemConfig : ShopItemConfig
    {
    }

    class ZahuopuShopItemConfigLoader : ShopItemConfigLoader<ZahuopuShopItemConfig>
    {
        public ZahuopuShopItemConfigLoader() : base("zahuopuShopItem.tbl")
        {
        }
    }

    class TreasureShopItemConfig : ShopItemConfig
    {
    }

    class TreasureShopItemConfigLoader : ShopItemConfigLoader<TreasureShopItemConfig>
    {
        public TreasureShopItemConfigLoader() : base("treasureShopItem.tbl")
        {
        }
    }

    class DuweifuShopItemConfig : ShopItemConfig
    {
    }

    class DuweifuShopItemConfigLoader : ShopItemConfigLoader<DuweifuShopItemConfig>
    {
        public DuweifuShopItemConfigLoader() : base("duweifuShopItem.tbl")
        {
        }
    }

    class BlackShopItemConfig : ShopItemConfig
    {
    }

    class BlackShopItemConfigLoader : ShopItemConfigLoader<BlackShopItemConfig>
    {
        public BlackShopItemConfigLoader() : base("blackShopItem.tbl")
        {
        }
    }

    class LegionShopItemConfig : ShopItemConfig
    {
    }

    class LegionShopItemConfigLoader : ShopItemConfigLoader<LegionShopItemConfig>
    {
        public LegionShopItemConfigLoader() : base("legionShopItem.tbl")
        {
        }
    }

    class KingShopItemConfig : ShopItemConfig
    {
    }

    class KingShopItemConfigLoader : ShopItemConfigLoader<KingShopItemConfig>
    {
        public KingShopItemConfigLoader() : base("kingShopItem.tbl")
        {
        }
    }
}
