/*
 * Describes one shop upgrade level and loads all the levels from a binary config table. The loader
 * names its table entry in the constructor. Parse reads seven Int32 values per record, in field
 * order, until no bytes remain, and returns the records as an array.
 */
using System;
using System.Collections.Generic;
using System.Text;

//
// 重建或升级
//-------------------------------------------------
//          配置类
//-------------------------------------------------
namespace KingAssist.Config {
    //-------------------------------------------------
    //          商店升级配置类
    //-------------------------------------------------
    /// <summary>
    /// 商店升级配置类
    /// </summary>
    internal class shopUpInfoConfig {
        public int level; // 目标等级
        public int playLevel; // 玩家等级
        public int costSilver; // 金币
        public int costIron; // 钻石
        public int upTime; // 建造/升级时间（秒）
        /// <summary>
        /// Read between upTime and source. This code attaches no unit or meaning to it.
        /// </summary>
        public int produceSpeed;
        public int source; // 功能前置条件
    }

    //-------------------------------------------------
    //          商店升级配置类加载器
    //-------------------------------------------------
    /// <summary>
    /// 商店升级配置类加载器
    /// </summary>
    internal class shopUpInfoConfigLoader : BinaryConfigReader {
        public shopUpInfoConfigLoader() {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("pUpohst.ofnIlb", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        public override Array Parse() {
            List<shopUpInfoConfig> list = new List<shopUpInfoConfig>();
            while (bytesAvailable) {
                shopUpInfoConfig data = new shopUpInfoConfig();
                // The loop stops only when bytesAvailable is false, so each record takes 7 × 4 =
                // 28 bytes. For example, a table of 3 records takes 84 bytes.
                data.level = ReadInt32();
                data.playLevel = ReadInt32();
                data.costSilver = ReadInt32();
                data.costIron = ReadInt32();
                data.upTime = ReadInt32();
                data.produceSpeed = ReadInt32();
                data.source = ReadInt32();
                list.Add(data);
            }
            return list.ToArray();
        }
    }
}
