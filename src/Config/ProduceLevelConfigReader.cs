/*
 * Reads a binary config entry into an array of per-level production records, and defines a plain
 * reward record for a stage. The reader's constructor fixes which entry it reads, and Parse then
 * reads eight integers per record until no bytes remain.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;

namespace KingAssist.Config
{
    class ProduceLevelConfigReader : BinaryConfigReader
    {
        public ProduceLevelConfigReader()
            : base()
        {
            StringBuilder entryName = new StringBuilder(64);
            // ConfigEntryBinder.weq4571250 writes the entry name into a 64-character buffer, with
            // the buffer's capacity passed as the limit, and the result becomes EntryName.
            NativeDecryptApi.DecryptToBuffer("pUpmact.ofnIlb", entryName, entryName.Capacity);
            this.EntryName = entryName.ToString();
        }

        #region IConfigDataFile Members

        public override Array Parse()
        {
            List<ProduceLevelConfig2> levels = new List<ProduceLevelConfig2>();

            // Each pass makes eight ReadInt32 calls in a fixed order (level, playLevel,
            // costSilver, costIron, upTime, produceSpeed, produceTime, source), and that order
            // must match the binary layout.
            while (bytesAvailable)
            {
                ProduceLevelConfig2 config = new ProduceLevelConfig2();

                config.level = ReadInt32();
                config.playLevel = ReadInt32();
                config.costSilver = ReadInt32();
                config.costIron = ReadInt32();
                config.upTime = ReadInt32();
                config.produceSpeed = ReadInt32();
                config.produceTime = ReadInt32();
                config.source = ReadInt32();

                levels.Add(config);
            }

            // Records come back in file order, one element per pass of the loop.
            return levels.ToArray();
        }

        #endregion
    }


    class EliteFBDetail2Config
    {
        public int fbid;
        public string name;
        public int level;
        public string hero;
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;

        /// <summary>
        /// ToString yields name, which is what list-style controls display for an object.
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }
    }
}
