/*
 * Decodes the bandit stage table into NewKillBanditConfig records. The constructor resolves the
 * entry name, and Parse loops while bytes remain. Each record is read as a 32-bit id, three
 * length-prefixed strings, a 32-bit cost and seven more length-prefixed strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using KingAssist.FrameWork;

namespace KingAssist.Config
{
    class NewKillBanditConfig
    {
        public int id;
        public string copyName;
        public string cityName;
        public string mode;
        public int cost;
        public string fullStarReward;
        public string reward1;
        public string reward2;
        public string reward3;
        public string reward4;
        public string restrictedArmy;
        public string npc;
    }

    class NewKillBanditConfigLoader : BinaryConfigReader
    {
        public NewKillBanditConfigLoader()
            : base()
        {
            StringBuilder name = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("liKweNidnaBllbt.t", name, name.Capacity);
            EntryName = name.ToString();
        }

        public override Array Parse()
        {
            List<NewKillBanditConfig> configs = new List<NewKillBanditConfig>();
            // The table stores no record count, so its end is found only when the bytes are used
            // up.
            while (this.bytesAvailable)
            {
                NewKillBanditConfig config = new NewKillBanditConfig();
                config.id = ReadInt32();
                config.copyName = ReadString(ReadInt16());
                config.cityName = ReadString(ReadInt16());
                config.mode = ReadString(ReadInt16());
                // cost is the only number after id; every reward, restriction and npc field stays
                // as raw text for callers to interpret.
                config.cost = ReadInt32();
                config.fullStarReward = ReadString(ReadInt16());
                config.reward1 = ReadString(ReadInt16());
                config.reward2 = ReadString(ReadInt16());
                config.reward3 = ReadString(ReadInt16());
                config.reward4 = ReadString(ReadInt16());
                config.restrictedArmy = ReadString(ReadInt16());
                config.npc = ReadString(ReadInt16());
                configs.Add(config);
            }
            return configs.ToArray();
        }
    }
}
