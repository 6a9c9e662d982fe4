/*
 * Reads a binary table of NWScoreRewardsConfig rows, repeating until no bytes remain. The order on
 * disk differs from the class: a 32-bit score, four prize strings, then 32-bit silver and food.
 * Each string's 16-bit length is read just before its text, so the reads must stay in exactly this
 * order or every later field shifts.
 */
namespace KingAssist.Config
{
    using KingAssist.FrameWork;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class NWScoreRewardsConfigLoader : BinaryConfigReader
    {
        public NWScoreRewardsConfigLoader()
        {
            StringBuilder sb = new StringBuilder(0x40);
            NativeDecryptApi.DecryptToBuffer("Rerocssdrawelbt.", sb, sb.Capacity);
            this.EntryName = sb.ToString();
        }

        public override Array Parse()
        {
            List<NWScoreRewardsConfig> list = new List<NWScoreRewardsConfig>();
            while (base.bytesAvailable)
            {
                NWScoreRewardsConfig item = new NWScoreRewardsConfig();
                item.score = this.ReadInt32();
                item.prize1 = this.ReadString(this.ReadInt16());
                item.prize2 = this.ReadString(this.ReadInt16());
                item.prize3 = this.ReadString(this.ReadInt16());
                item.prize4 = this.ReadString(this.ReadInt16());
                item.silver = this.ReadInt32();
                item.food = this.ReadInt32();
                list.Add(item);
            }
            return list.ToArray();
        }
    }
}
