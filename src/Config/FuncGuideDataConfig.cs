/*
 * Holds one step of the in-game function guide and loads all the steps from a binary config table.
 * Steps are linked by string ids through nextStepId. The loader reads each record's fields in
 * declaration order until the reader has no bytes left, and returns the steps as an array.
 */
using System;
using System.Collections.Generic;
using System.Text;

//
// 功能引导配置类
//   

namespace KingAssist.Config {
    //-------------------------------------------------
    //          功能引导配置类
    //-------------------------------------------------
    /// <summary>
    /// 功能引导配置类
    /// </summary>
    internal class FuncGuideDataConfig {
        public string stepId;	//				步骤ID
        public string condition;	//				触发条件（level,....）
        public string nextStepId;	//				下一个引导步骤ID
        /// <summary>
        /// The fourth string of each record, read between nextStepId and guideTips.
        /// </summary>
        public string params__;
        public string guideTips;	//				引导的提示内容
        public string dialog;
        public int posIndex;	//				该消息可能出现的窗口坐标及显示文字索引编号
        public bool isNeedSave;	//				该步骤引导是否保存
        public string prize1;
        public string prize2;
        public string prize3;
        public string prize4;
        public string arrowType;
        public string effect;

        public FuncGuideDataConfig() {
        }
    }

    //-------------------------------------------------
    //          功能引导配置类加载器
    //-------------------------------------------------
    internal class FuncGuideDataConfigLoader : BinaryConfigReader {
        public FuncGuideDataConfigLoader() {
            StringBuilder sb = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("uGcnuFtaDedilbt.a", sb, sb.Capacity);
            EntryName = sb.ToString();
        }
        public override Array Parse() {
            List<FuncGuideDataConfig> list = new List<FuncGuideDataConfig>();
            while (bytesAvailable) {
                FuncGuideDataConfig data = new FuncGuideDataConfig();
                // Each string field is an Int16 length followed by ReadString of that length, so
                // an empty field is stored as a zero length.
                data.stepId = ReadString(ReadInt16());
                data.condition = ReadString(ReadInt16());
                data.nextStepId = ReadString(ReadInt16());
                data.params__ = ReadString(ReadInt16());
                data.guideTips = ReadString(ReadInt16());
                data.dialog = ReadString(ReadInt16());
                data.posIndex = ReadInt32();
                // A single byte, where any nonzero value counts as true. This is the record's only
                // one-byte field, so reading it at another width would shift every field after it.
                data.isNeedSave = ReadByte() != 0;
                data.prize1 = ReadString(ReadInt16());
                data.prize2 = ReadString(ReadInt16());
                data.prize3 = ReadString(ReadInt16());
                data.prize4 = ReadString(ReadInt16());
                data.arrowType = ReadString(ReadInt16());
                data.effect = ReadString(ReadInt16());
                list.Add(data);
            }
            return list.ToArray();
        }
    }
}
