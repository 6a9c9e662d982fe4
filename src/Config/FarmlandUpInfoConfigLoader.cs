/*
 * Decodes the farmland upgrade table into FarmlandUpInfoConfig records. The constructor resolves
 * the entry name, and Parse reads seven 32-bit integers per record, in declaration order, while
 * bytes remain. Example: a 56-byte table yields two records.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    /// <summary>
    /// The field order mirrors the read order in Parse, and changing one without the other
    /// misaligns every record.
    /// </summary>
    class FarmlandUpInfoConfig
    {
        public int level;
        public int playLevel;
        public int costSilver;
        public int costIron;
        public int upTime;
        public int produceSpeed;
        public int source;
    }


    class farmlandUpInfoConfigLoader : BinaryConfigReader
    {

        public farmlandUpInfoConfigLoader()
            : base()
        {
            System.Text.StringBuilder name = new System.Text.StringBuilder(64);
            // The buffer's capacity is passed as the size limit for the resolved name.
            NativeDecryptApi.DecryptToBuffer("almrafnIpUdnlbt.of", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<FarmlandUpInfoConfig> models = new List<FarmlandUpInfoConfig>();
            while (this.bytesAvailable)
            {
                FarmlandUpInfoConfig content = new FarmlandUpInfoConfig();
                content.level = ReadInt32();
                content.playLevel = ReadInt32();
                content.costSilver = ReadInt32();
                content.costIron = ReadInt32();
                content.upTime = ReadInt32();
                content.produceSpeed = ReadInt32();
                content.source = ReadInt32();
                models.Add(content);
            }
            return models.ToArray();
        }
    }
}
