/*
 * Reads a binary table of iron depot upgrade rows until no bytes remain. Each row is seven
 * integers in the order level, playLevel, costSilver, costIron, upTime, caps, source, which
 * differs from the field order in the class. Reordering these reads would put every value into the
 * wrong field. The entry name is set in the constructor through ConfigEntryBinder.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class IronDepotUpInfoConfigLoader : BinaryConfigReader
    {
        public IronDepotUpInfoConfigLoader()
        {
            StringBuilder sb = new StringBuilder(0x40);
            NativeDecryptApi.DecryptToBuffer("eDnoriIpUtopbt.ofnl", sb, sb.Capacity);
            this.EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<IronDepotUpInfoConfig> list = new List<IronDepotUpInfoConfig>();
            while (base.bytesAvailable)
            {
                IronDepotUpInfoConfig item = new IronDepotUpInfoConfig();
                item.level = this.ReadInt32();
                item.playLevel = this.ReadInt32();
                item.costSilver = this.ReadInt32();
                item.costIron = this.ReadInt32();
                item.upTime = this.ReadInt32();
                item.caps = this.ReadInt32();
                item.source = this.ReadInt32();
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
