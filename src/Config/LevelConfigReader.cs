/*
 * Turns one stream entry into an array of level records: the constructor sets which entry the base
 * reader uses, then Parse reads seven Int32 fields per record in a fixed order until no bytes
 * remain.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace KingAssist.Config
{
    internal class LevelConfigReader : StreamEntryReader
    {
        public LevelConfigReader()
        {
            StringBuilder kvp = new StringBuilder(64);
            // The entry name is written into kvp, with the buffer's capacity of 64 passed as the
            // size limit.
            NativeDecryptApi.DecryptToBuffer("Uesuoh.ofnIplbt", kvp, kvp.Capacity);
            EntryName = kvp.ToString();
        }

        public override Array Parse()
        {
            List<LevelConfigRecord> records = new List<LevelConfigRecord>();

            // Each pass reads one whole record, and each read moves the position forward, so the
            // field order must match the entry's layout.
            while (bytesAvailable)
            {
                LevelConfigRecord record = new LevelConfigRecord();
                record.level           = ReadInt32();
                record.playLevel       = ReadInt32();
                record.costSilver      = ReadInt32();
                record.costIron        = ReadInt32();
                record.upTime          = ReadInt32();
                record.produceSpeed    = ReadInt32();
                record.source          = ReadInt32();

                records.Add(record);
            }

            return records.ToArray();
        }
    }

    internal class LevelConfigRecord
    {
        public int level;
        public int playLevel;
        public int costSilver;
        public int costIron;
        public int upTime;
        public int produceSpeed;
        public int source;
    }
}
