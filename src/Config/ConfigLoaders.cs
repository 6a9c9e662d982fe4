/*
 * Defines four table loaders built on BinaryConfigReader. Each constructor sets EntryName by
 * passing a fixed literal to NativeDecryptApi.DecryptToBuffer. Each Parse override turns that
 * entry's bytes into a typed array. Parse reads records back to back while bytesAvailable is true,
 * in a fixed field order. Every string is read as a 16-bit length, which is then passed to
 * ReadString. There are no separators, so the read order must match the binary layout exactly: one
 * wrong read shifts every later field and record.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class MainGuideConfigLoader : BinaryConfigReader
    {
        public MainGuideConfigLoader()
        {
            // The builder's Capacity is passed as the buffer size for the native call to write the
            // entry name into; the name is read back from the builder afterwards.
            StringBuilder entryName = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("uGniaMtaDedilbt.a", entryName, entryName.Capacity);
            EntryName = entryName.ToString();
        }

        public override Array Parse()
        {
            List<GuideStepConfig> dataList = new List<GuideStepConfig>();
            // Each pass reads one whole record, so the entry is expected to hold a whole number of
            // records; an entry with no bytes gives an empty array.
            while (bytesAvailable)
            {
                GuideStepConfig data = new GuideStepConfig();
                // Per guide step, in this order: four strings, an int32 posIndex, one flag byte,
                // four prize strings, then arrowType and effect.
                data.stepId = ReadString(ReadInt16());
                data.params__ = ReadString(ReadInt16());
                data.guideTips = ReadString(ReadInt16());
                data.dialog = ReadString(ReadInt16());
                data.posIndex = ReadInt32();
                // Any non-zero byte counts as true.
                data.isNeedSave = ReadByte() == 0 ? false : true;
                data.prize1 = ReadString(ReadInt16());
                data.prize2 = ReadString(ReadInt16());
                data.prize3 = ReadString(ReadInt16());
                data.prize4 = ReadString(ReadInt16());
                data.arrowType = ReadString(ReadInt16());
                data.effect = ReadString(ReadInt16());
                dataList.Add(data);
            }
            return dataList.ToArray();
        }
    }

    class LongMarchShopConfig
    {
        /// <summary>
        /// Named ID values for comparing against a shop row's ID.
        /// </summary>
        public const int RELIVE_ID = 1;
        public const int HP_ID = 2;
        public const int MOR_ID = 3;
        public int ID;
        public string name;
        public int price;
        public string illustrate;
    }

    class LongMarchShopConfigLoader : BinaryConfigReader
    {
        public LongMarchShopConfigLoader()
        {
            StringBuilder entryName = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("aMgnolohShcrlbt.p", entryName, entryName.Capacity);
            EntryName = entryName.ToString();
        }

        public override Array Parse()
        {
            List< LongMarchShopConfig> dataList = new List<LongMarchShopConfig>();
            while (bytesAvailable)
            {
                LongMarchShopConfig data = new LongMarchShopConfig();
                // Row layout: int32 ID, length-prefixed name, int32 price, length-prefixed
                // illustrate text.
                data.ID = ReadInt32();
                data.name = ReadString(ReadInt16());
                data.price = ReadInt32();
                data.illustrate = ReadString(ReadInt16());
                dataList.Add(data);
            }
            return dataList.ToArray();
        }
    }

    class EliteFBGroup2Config : FightBaseConfig
    {
    }

    class EliteFBGroup2ConfigLoader : BinaryConfigReader
    {
        public EliteFBGroup2ConfigLoader()
        {
            StringBuilder entryName = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("FetilepuorGBlbt.2", entryName, entryName.Capacity);
            EntryName = entryName.ToString();
        }

        public override Array Parse()
        {
            List<EliteFBGroup2Config> dataList = new List<EliteFBGroup2Config>();
            while (bytesAvailable)
            {
                EliteFBGroup2Config data = new EliteFBGroup2Config();
                // Row layout: int32 id, name, int32 level, five int32 fb values, then intro; these
                // fields come from the FightBaseConfig base.
                data.id = ReadInt32();
                data.name = ReadString(ReadInt16());
                data.level = ReadInt32();
                data.fb1 = ReadInt32();
                data.fb2 = ReadInt32();
                data.fb3 = ReadInt32();
                data.fb4 = ReadInt32();
                data.fb5 = ReadInt32();
                data.intro = ReadString(ReadInt16());
                dataList.Add(data);
            }
            return dataList.ToArray();
        }
    }

    class KillBanditDropConfig
    {
        public string prize;
    }

    class KillBanditDropConfigLoader : BinaryConfigReader
    {
        public KillBanditDropConfigLoader()
        {
            StringBuilder entryName = new StringBuilder(64);
            NativeDecryptApi.DecryptToBuffer("aBllikrDtidnlbt.po", entryName, entryName.Capacity);
            EntryName = entryName.ToString();
        }

        public override Array Parse()
        {
            List<KillBanditDropConfig> dataList = new List<KillBanditDropConfig>();
            while (bytesAvailable)
            {
                KillBanditDropConfig data = new KillBanditDropConfig();
                // Each row holds a single length-prefixed string.
                data.prize = ReadString(ReadInt16());
                dataList.Add(data);
            }
            return dataList.ToArray();
        }
    }
}
