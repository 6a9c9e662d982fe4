/*
 * Reads training-level configuration from a stream entry. The constructor fills EntryName from
 * NativeDecryptApi.DecryptToBuffer, and Parse reads records until no bytes remain. Each record is
 * seven ReadInt32 values stored into a TrainLevelConfig in field order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class TrainLevelConfigReader : StreamEntryReader
    {
        public TrainLevelConfigReader()
        {
            StringBuilder sbName = new StringBuilder(64);
            // The buffer's capacity of 64 is passed as the output limit.
            NativeDecryptApi.DecryptToBuffer(@"pUnrabt.ofnIlb", sbName, sbName.Capacity);
            EntryName = sbName.ToString();
        }

        public override Array Parse()
        {
            List<TrainLevelConfig> gcList = new List<TrainLevelConfig>();
            while (bytesAvailable)
            {
                TrainLevelConfig gcInfo = new TrainLevelConfig();
                // The read order must match the stored record layout; swapping two reads shifts
                // every later field, and the loop yields one TrainLevelConfig per seven values
                // read.
                gcInfo.level = ReadInt32();
                gcInfo.playLevel = ReadInt32();
                gcInfo.costSilver = ReadInt32();
                gcInfo.costIron = ReadInt32();
                gcInfo.upTime = ReadInt32();
                gcInfo.caps = ReadInt32();
                gcInfo.source = ReadInt32();

                gcList.Add(gcInfo);
            }

            return gcList.ToArray();
        }
    }

    class TrainLevelConfig
    {
        public int level;
        public int playLevel;
        public int costSilver;
        public int costIron;
        public int upTime;
        public int caps;
        public int source;
    }
}
