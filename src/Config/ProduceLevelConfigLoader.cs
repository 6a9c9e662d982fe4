/*
 * Decodes the production level table. The constructor resolves the entry name, and Parse reads
 * records of seven 32-bit integers in a fixed order until no bytes remain. Each record therefore
 * takes 28 bytes, so a table of n records is 28n bytes long.
 */
using System;
using System.Collections.Generic;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    class ProduceLevelConfig
    {
        public int level;
        public int playLevel;
        public int costSilver;
        public int costIron;
        public int upTime;
        public int produceSpeed;
        public int source;
    }


    /// <summary>
    /// Its record layout and parsing match the farmland upgrade loader field for field; only the
    /// entry name differs.
    /// </summary>
    class ProduceLevelConfigLoader : BinaryConfigReader
    {

        public ProduceLevelConfigLoader()
            : base()
        {
            System.Text.StringBuilder name = new System.Text.StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("Uesuoh.ofnIplbt", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<ProduceLevelConfig> models = new List<ProduceLevelConfig>();
            while (this.bytesAvailable)
            {
                ProduceLevelConfig content = new ProduceLevelConfig();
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
