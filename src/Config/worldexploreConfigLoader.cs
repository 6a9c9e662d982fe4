/*
 * Reads a binary config table into worldexploreConfig rows. The constructor sets the entry name
 * from a string run through ConfigEntryBinder. Parse reads three integers per row, in the order
 * id, needfood, needlv, until no bytes remain, and then returns the rows as an array.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class worldexploreConfigLoader : BinaryConfigReader
    {
        public worldexploreConfigLoader()
        {
            StringBuilder sb = new StringBuilder(0x40);
            NativeDecryptApi.DecryptToBuffer("edlrowerolpxlbt.", sb, sb.Capacity);
            this.EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<worldexploreConfig> list = new List<worldexploreConfig>();
            while (base.bytesAvailable)
            {
                worldexploreConfig item = new worldexploreConfig();
                item.id = this.ReadInt32();
                item.needfood = this.ReadInt32();
                item.needlv = this.ReadInt32();
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
