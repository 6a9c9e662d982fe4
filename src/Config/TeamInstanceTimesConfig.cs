/*
 * The team instance entry-count table: one 32-bit count per row, and the loader that reads it
 * (moved here from Game/KingHero.cs).
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    /// <summary>
    /// One row of the team instance table, holding a single count read as one 32-bit integer.
    /// </summary>
    class TeamInstanceTimesConfig
    {
        /// <summary>
        /// 副本的进入次数配置
        /// </summary>
        public int times;
    }

    class TeamInstanceTimesConfigLoader : BinaryConfigReader
    {
        /// <summary>
        /// The entry name is produced by KeyReMap into a builder of capacity 64, so the result must
        /// fit in that space.
        /// </summary>
        public TeamInstanceTimesConfigLoader()
        {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("nImaetecnats.semiTlbt", sb, sb.Capacity);
            EntryName = sb.ToString();
        }

        /// <summary>
        /// Reads one 32-bit integer per record until no bytes remain, so the table length must be a
        /// whole number of records.
        /// </summary>
        public override Array Parse()
        {
            List<TeamInstanceTimesConfig> list = new List<TeamInstanceTimesConfig>();
            while (bytesAvailable)
            {
                TeamInstanceTimesConfig info = new TeamInstanceTimesConfig();
                info.times = ReadInt32();
                list.Add(info);
            }

            return list.ToArray();
        }
    }
}
