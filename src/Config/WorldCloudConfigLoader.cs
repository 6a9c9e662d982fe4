/*
 * Reads a binary table into WorldCloudConfig rows until no bytes remain. The constructor builds
 * the entry name with ConfigEntryBinder, using a buffer whose capacity of 64 is also passed as the
 * limit. Each row holds four 16-bit values, id, exploreId, x and y, which are widened to int.
 * These are followed by type and city strings, each preceded by a 16-bit length that is read
 * first.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class WorldCloudConfigLoader : BinaryConfigReader
    {
        public WorldCloudConfigLoader()
        {
            StringBuilder sb = new StringBuilder(0x40);
            NativeDecryptApi.DecryptToBuffer("cdlrowt.duollb", sb, sb.Capacity);
            this.EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<WorldCloudConfig> list = new List<WorldCloudConfig>();
            while (base.bytesAvailable)
            {
                WorldCloudConfig item = new WorldCloudConfig();
                item.id = this.ReadInt16();
                item.exploreId = this.ReadInt16();
                item.x = this.ReadInt16();
                item.y = this.ReadInt16();
                item.type = this.ReadString(this.ReadInt16());
                item.city = this.ReadString(this.ReadInt16());
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
