/*
 * Manor building upgrade tables. getBuildingUpConfig picks the table of a building code and hands
 * the row of the wanted level to BuildingUpConfig.create, which keeps the silver cost and the
 * upgrade time the manor page adds up. The silver vault (YK), office (OFFICE), workshop (GJF) and
 * iron works (LTC) tables have the seven-integer layout of UpgradeConfig and share one loader
 * body; their entry names are plain names of this program's data. The building info and factory
 * extra-produce tables are read by no lookup, so their loaders only claim their entries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace KingAssist.Config
{
    /// <summary>
    /// 建筑升级所需银两和时间, 由任一建筑升级表的行生成
    /// </summary>
    class BuildingUpConfig
    {
        public int costSilver;
        public int upTime;

        /// <summary>
        /// The tables have different row types, so the two columns are read by name; every
        /// building table has them as public int fields.
        /// </summary>
        public static BuildingUpConfig create(object row)
        {
            Type type = row.GetType();
            BuildingUpConfig config = new BuildingUpConfig();
            config.costSilver = (int)type.GetField("costSilver").GetValue(row);
            config.upTime = (int)type.GetField("upTime").GetValue(row);
            return config;
        }
    }

    /// <summary>
    /// Reads the seven integers of UpgradeConfig per row, in field order, into rows of type T.
    /// </summary>
    class UpgradeConfigLoader<T> : BinaryConfigReader where T : UpgradeConfig, new()
    {
        public UpgradeConfigLoader(string entryName)
        {
            EntryName = entryName;
        }

        public override Array Parse()
        {
            List<T> list = new List<T>();
            while (bytesAvailable)
            {
                T info = new T();
                info.level = ReadInt32();
                info.playLevel = ReadInt32();
                info.costSilver = ReadInt32();
                info.costIron = ReadInt32();
                info.upTime = ReadInt32();
                info.caps = ReadInt32();
                info.source = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class cashboxUpInfoConfigLoader : UpgradeConfigLoader<UpgradeConfig>
    {
        public cashboxUpInfoConfigLoader() : base("cashboxUpInfo.tbl")
        {
        }
    }

    /// <summary>
    /// 官府升级表: playLevel 是升到该级所需的玩家等级
    /// </summary>
    class OfficialUpInfoConfig : UpgradeConfig
    {
    }

    class OfficialUpInfoConfigLoader : UpgradeConfigLoader<OfficialUpInfoConfig>
    {
        public OfficialUpInfoConfigLoader() : base("officialUpInfo.tbl")
        {
        }
    }

    class FactoryUpgradeInfo : UpgradeConfig
    {
    }

    class factoryUpInfoConfigLoader : UpgradeConfigLoader<FactoryUpgradeInfo>
    {
        public factoryUpInfoConfigLoader() : base("factoryUpInfo.tbl")
        {
        }
    }

    class IronfactoryUpInfoConfig : UpgradeConfig
    {
    }

    class IronfactoryUpInfoConfigLoader : UpgradeConfigLoader<IronfactoryUpInfoConfig>
    {
        public IronfactoryUpInfoConfigLoader() : base("ironfactoryUpInfo.tbl")
        {
        }
    }

    class buildingInfoConfigLoader : BinaryConfigReader
    {
        public buildingInfoConfigLoader()
        {
            EntryName = "buildingInfo.tbl";
        }
    }

    /// <summary>
    /// Only GetFactoryExtraProduceConfigList returns this row, and nothing calls it or reads a
    /// field of it.
    /// </summary>
    class FactoryExtraProduceConfig
    {
    }

    class FactoryExtraProduceConfigLoader : BinaryConfigReader
    {
        public FactoryExtraProduceConfigLoader()
        {
            EntryName = "factoryExtraProduce.tbl";
        }
    }
}
