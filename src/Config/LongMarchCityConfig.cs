/*
 * The long march city table, one row per city on the march with its rewards, trader and prices,
 * and its loader (moved here from Game/KingHero.cs).
 */
using System;
using System.Collections.Generic;
using System.Text;


//FILE:WFConfig/LongMarchCityConfig.as
namespace KingAssist.Config
{
    /// <summary>
    /// One row of the long march city table; the loader fills every field in declaration order.
    /// </summary>
    class LongMarchCityConfig
    {
        public int id;

        public string name;

        public string battleName;

        public string reward1;

        public string reward2;

        public string reward3;

        public string reward4;

        /// <summary>
        /// Stored on disk as a single byte, where any nonzero value means true.
        /// </summary>
        public bool hasGoldBox;

        public string dropId;

        public int silverBase;

        public int foodBase;

        public bool hasShop;

        public string traderIcon;

        public string traderName;

        public int totalPrice;

        public int price1;

        public int price2;

        public int price3;
    }

    //FILE:WFConfig/LongMarchCityConfigLoader.as
    class LongMarchCityConfigLoader : BinaryConfigReader
    {
        /// <summary>
        /// Entry name comes from KeyReMap like the other loaders.
        /// </summary>
        public LongMarchCityConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("aMgnoltiChcrlbt.y", sb, sb.Capacity);
            EntryName = sb.ToString();
        }

        /// <summary>
        /// Reads records until no bytes remain. Each record holds integers, length-prefixed strings
        /// and byte flags in field order, so one column out of order shifts every later value.
        /// </summary>
        public override Array Parse()
        {
            List<LongMarchCityConfig> list = new List<LongMarchCityConfig>();
            while (bytesAvailable)
            {
                LongMarchCityConfig info = new LongMarchCityConfig();
                info.id = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.battleName = ReadString(ReadInt16());
                info.reward1 = ReadString(ReadInt16());
                info.reward2 = ReadString(ReadInt16());
                info.reward3 = ReadString(ReadInt16());
                info.reward4 = ReadString(ReadInt16());
                // A flag takes one byte, not four, so it must be read with ReadByte to keep the
                // following columns aligned.
                info.hasGoldBox = ReadByte() != 0;
                info.dropId = ReadString(ReadInt16());
                info.silverBase = ReadInt32();
                info.foodBase = ReadInt32();
                info.hasShop = ReadByte() != 0;
                info.traderIcon = ReadString(ReadInt16());
                info.traderName = ReadString(ReadInt16());
                info.totalPrice = ReadInt32();
                info.price1 = ReadInt32();
                info.price2 = ReadInt32();
                // The last three integers are the three prices; the record ends here, and the next
                // loop pass starts the next city.
                info.price3 = ReadInt32();
                list.Add(info);
            }

            return list.ToArray();
        }

    }

}
