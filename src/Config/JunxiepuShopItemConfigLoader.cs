/*
 * Fills JunxiepuShopItemConfig rows from a binary table, using the fields inherited from
 * ShopItemConfig. Each row is a 32-bit key, then name, type and cost strings each led by a 16-bit
 * length, then 32-bit num and discount values. Cost is kept as text. Reading stops when no bytes
 * remain, and the entry name comes from ConfigEntryBinder in the constructor.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class JunxiepuShopItemConfigLoader : BinaryConfigReader
    {
        public JunxiepuShopItemConfigLoader()
        {
            StringBuilder sb = new StringBuilder(0x40);
            NativeDecryptApi.DecryptToBuffer("eixnujpohSupoCmetIt.gifnlb", sb, sb.Capacity);
            this.EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<JunxiepuShopItemConfig> list = new List<JunxiepuShopItemConfig>();
            while (base.bytesAvailable)
            {
                JunxiepuShopItemConfig item = new JunxiepuShopItemConfig();
                item.key = this.ReadInt32();
                item.name = this.ReadString(this.ReadInt16());
                item.type = this.ReadString(this.ReadInt16());
                item.cost = this.ReadString(this.ReadInt16());
                item.num = this.ReadInt32();
                item.discount = this.ReadInt32();
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
