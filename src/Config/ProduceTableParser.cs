/*
 * Turns a binary table into an array of records of seven integers each, read in a fixed order
 * until the reader reports no bytes left; the constructor first sets which entry is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.UI;

namespace KingAssist.Config
{
    class ProduceTableParser : BinaryDataReader
    {
        public ProduceTableParser()
            : base()
        {
            // The capacity of 64 is also the length limit passed to the decoder.
            StringBuilder sb = new StringBuilder(64);

            NativeDecryptApi.DecodeString("Uesuoh.ofnIplbt", sb, sb.Capacity);
            EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<ProduceRecord> list = new List<ProduceRecord>();

            // Each pass reads one whole record, and an empty table gives an empty array.
            while (bytesAvailable)
            {
                ProduceRecord data = new ProduceRecord();

                // The read order must match the binary layout, or every later value shifts.
                data.level = ReadInt();
                data.playLevel = ReadInt();
                data.costSilver = ReadInt();
                data.costIron = ReadInt();
                data.upTime = ReadInt();
                data.produceSpeed = ReadInt();
                data.source = ReadInt();
                list.Add(data);
            }

            return list.ToArray();
        }
    }

    class ProduceRecordDefinition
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
