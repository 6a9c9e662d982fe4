/*
 * Reads a packed table of team instance refresh steps. The loader's constructor resolves its table
 * entry name through ConfigEntryBinder into a 64-character buffer. Parse then reads records until
 * the reader has no bytes left; each record is a 32-bit refresh count followed by a cost string
 * whose length comes from a 16-bit value just before it. The comparer sorts records by refreshCnt
 * in ascending order and ranks null first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    class TeamInstanceRefreshConfig
    {
        public int refreshCnt;
        public string cost;
    }

    class TeamInstanceRefreshConfigCompare : IComparer<TeamInstanceRefreshConfig>
    {
        public int Compare(TeamInstanceRefreshConfig x, TeamInstanceRefreshConfig y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                // Example: counts of 3 and 1 return 1, so a sort puts the record with count 1
                // first.
                if (x.refreshCnt > y.refreshCnt)
                {
                    return 1;
                }
                else if (x.refreshCnt == y.refreshCnt)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }
    }

    class TeamInstanceRefreshConfigLoader : BinaryConfigReader
    {
        public TeamInstanceRefreshConfigLoader()
            : base()
        {
            StringBuilder name = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("nImaetecnatsserfeRlbt.h", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<TeamInstanceRefreshConfig> configs = new List<TeamInstanceRefreshConfig>();
            while (this.bytesAvailable)
            {
                TeamInstanceRefreshConfig config = new TeamInstanceRefreshConfig();
                config.refreshCnt = ReadInt32();
                // The 16-bit length is read before the string it prefixes, because arguments are
                // evaluated before the call.
                config.cost = ReadString(ReadInt16());
                configs.Add(config);
            }
            return configs.ToArray();
        }
    }
}
