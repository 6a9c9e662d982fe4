/*
 * Decodes the item table into ItemConfig records, which the bag handler uses to give bag items
 * their display names. The constructor resolves the entry name, and Parse reads records in a fixed
 * order until the bytes run out. Each string starts with a 16-bit length, most numbers are 32-bit,
 * and the price column is 16-bit. ItemTypeEnumNum lists the string codes used for item types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    class ItemConfig
    {
        public int index;
        /// <summary>
        /// showName is the value BagMessage copies into a bag item's realName.
        /// </summary>
        public string showName;
        public string nameId;
        public string info;
        /// <summary>
        /// The ItemTypeEnumNum codes are strings, which matches this field, so type checks compare
        /// text.
        /// </summary>
        public string type;
        public string quality;
        public string uselevel;
        /// <summary>
        /// Held as an int but read from a 16-bit value, so it ranges from -32768 to 32767.
        /// </summary>
        public int price;
        public int icon;
        public string value1;
        public int value2;
        /// <summary>
        /// Each price_ field is kept as raw text, and Parse does not convert it to a number.
        /// </summary>
        public string price_silver;
        public string price_exploit;
        public string price_gold;
        public string price_jingji_coin;
        public string price_xiyu_coin;
        public string price_xiyudaobi_coin;
        public string price_king_coin;
        public string price_goldTicket;
        public string price_silverTicket;
        public string price_iron;
        public string price_melt;
        public string time_limit;
        public int tab;
        public int priority;

        /// <summary>
        /// Lets list controls show the item by its display name.
        /// </summary>
        public override string ToString()
        {
            return showName;
        }
    }

    class ItemConfigLoader : BinaryConfigReader
    {
        public ItemConfigLoader()
            : base()
        {
            StringBuilder name = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("metilbt.", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<ItemConfig> items = new List<ItemConfig>();
            // Misreading the width of a single field, such as reading price as 32-bit, shifts
            // every later field and record.
            while (this.bytesAvailable)
            {
                ItemConfig item = new ItemConfig();
                item.index = ReadInt32();
                item.showName = ReadString(ReadInt16());
                item.nameId = ReadString(ReadInt16());
                item.info = ReadString(ReadInt16());
                item.type = ReadString(ReadInt16());
                item.quality = ReadString(ReadInt16());
                item.uselevel = ReadString(ReadInt16());
                // Only this column is 16-bit; the other numeric columns are 32-bit.
                item.price = ReadInt16();
                item.icon = ReadInt32();
                item.value1 = ReadString(ReadInt16());
                // value2 is a number, while value1 is a length-prefixed string.
                item.value2 = ReadInt32();
                item.price_silver = ReadString(ReadInt16());
                item.price_exploit = ReadString(ReadInt16());
                item.price_gold = ReadString(ReadInt16());
                item.price_jingji_coin = ReadString(ReadInt16());
                item.price_xiyu_coin = ReadString(ReadInt16());
                item.price_xiyudaobi_coin = ReadString(ReadInt16());
                item.price_king_coin = ReadString(ReadInt16());
                item.price_goldTicket = ReadString(ReadInt16());
                item.price_silverTicket = ReadString(ReadInt16());
                item.price_iron = ReadString(ReadInt16());
                item.price_melt = ReadString(ReadInt16());
                item.time_limit = ReadString(ReadInt16());
                // tab and priority end each record, so the next read starts the following record's
                // index.
                item.tab = ReadInt32();
                item.priority = ReadInt32();
                items.Add(item);
            }
            return items.ToArray();
        }
    }
}

namespace KingAssist.Config
{
    /// <summary>
    /// 道具对应的类型枚举
    /// </summary>
    public class ItemTypeEnumNum
    {
        /// <summary>
        /// 道具（不包括下面几种特殊类型）
        /// </summary>
        public const string Tool = "101";

        /// <summary>
        /// 军械（固定产出的）
        /// </summary>
        public const string Armament = "102";

        /// <summary>
        /// 消耗品（如果有其它类型使用了此类型id，一定要配置）
        /// </summary>
        public const string Consumable = "201";

        /// <summary>
        /// 宝物礼包
        /// </summary>
        public const string TreasureChest = "211";

        /// <summary>
        /// 军械礼包
        /// </summary>
        public const string ArmamentChest = "212";

        /// <summary>
        /// 宝物碎片
        /// </summary>
        public const string BAO_WU_SUI_PIAN = "110";

        /// <summary>
        /// 英雄魂魄
        /// </summary>
        public const string YING_XIONG_HUN = "120";

        /// <summary>
        /// 宝物（人手穿戴的）
        /// </summary>
        public const string Treasure = "310";

        /// <summary>
        /// 资源
        /// </summary>
        public const string RESOURCE = "202";

        /// <summary>
        /// 主角经验
        /// </summary>
        public const string EXP = "103";

        /// <summary>
        ///势力资金  
        /// </summary>
        public const string FactionFunds = "204";

        /// <summary>
        ///城市改名卡  
        /// </summary>
        public const string NAME_CHANGE_CARD = "500";
        
    }
}
