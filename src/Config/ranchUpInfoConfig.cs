/*
 * Loads a binary config table into ranchUpInfoConfig records. The loader sets its EntryName from a
 * fixed string passed through ConfigEntryBinder.transLate. Parse then reads seven 32-bit integers
 * per record for as long as bytes remain.
 */
using System;
using System.Collections.Generic;
using CommonAPI;
using System.Text;
using KingAssist.FrameWork;
using KingAssist.Game;

namespace KingAssist.Config
{
    /// <summary>
    /// The fields are listed in the same order in which Parse reads them from each record.
    /// </summary>
    class ranchUpInfoConfig
    {
        public int level;
        public int playLevel;
        public int costSilver;
        public int costIron;
        public int upTime;
        public int produceSpeed;
        public int source;
    }
    class ranchUpInfoConfigLoader : BinaryConfigReader
    {
        public ranchUpInfoConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            // The name is written into a StringBuilder whose capacity of 64 is passed to transLate
            // as the buffer size.
            NativeDecryptApi.DecryptToBuffer("Uhcnar.ofnIplbt", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        override public Array Parse()
        {
            List<ranchUpInfoConfig> list = new List<ranchUpInfoConfig>();

            // Each pass reads exactly seven Int32 values (28 bytes), so a table whose length is
            // not a multiple of 28 leaves a partial last record for ReadInt32 to handle.
            while (bytesAvailable)
            {
                ranchUpInfoConfig item = new ranchUpInfoConfig();

                item.level = ReadInt32();
                item.playLevel = ReadInt32();
                item.costSilver = ReadInt32();
                item.costIron = ReadInt32();
                item.upTime = ReadInt32();
                item.produceSpeed = ReadInt32();
                item.source = ReadInt32();

                list.Add(item);
            }

            return list.ToArray();
        }

    }
}
