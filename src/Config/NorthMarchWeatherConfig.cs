/*
 * The north march weather table (the army limit the corps page shows for the march's current
 * buff) and the VIP table giving the VIP level each function needs, with their loaders, plus the
 * loaders of the north march and bandit tables no lookup reads, which only claim their entries.
 * Loaders read the columns in the order of the row class's fields; the entry names are plain
 * names of this program's data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    /// <summary>
    /// 北伐天气: weatherId 对应北伐进度的 buff, description 是兵种限制说明
    /// </summary>
    class NorthMarchWeatherConfig
    {
        public int weatherId;
        public string description;
    }

    class NorthMarchWeatherConfigLoader : BinaryConfigReader
    {
        public NorthMarchWeatherConfigLoader()
        {
            EntryName = "northMarchWeather.tbl";
        }

        public override Array Parse()
        {
            List<NorthMarchWeatherConfig> list = new List<NorthMarchWeatherConfig>();
            while (bytesAvailable)
            {
                NorthMarchWeatherConfig info = new NorthMarchWeatherConfig();
                info.weatherId = ReadInt32();
                info.description = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// VIP功能开放等级: type 是功能名(如 军团捐献), level 是所需 VIP 等级
    /// </summary>
    class VipFuncitonOpenLevelConfig
    {
        public string type;
        public int level;
    }

    class VipFuncitonOpenLevelConfigLoader : BinaryConfigReader
    {
        public VipFuncitonOpenLevelConfigLoader()
        {
            EntryName = "vipFunctionOpenLevel.tbl";
        }

        public override Array Parse()
        {
            List<VipFuncitonOpenLevelConfig> list = new List<VipFuncitonOpenLevelConfig>();
            while (bytesAvailable)
            {
                VipFuncitonOpenLevelConfig info = new VipFuncitonOpenLevelConfig();
                info.type = ReadString(ReadInt16());
                info.level = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class NorthMarchConfigLoader : BinaryConfigReader
    {
        public NorthMarchConfigLoader()
        {
            EntryName = "northMarch.tbl";
        }
    }

    class KillBanditDropAddConfigLoader : BinaryConfigReader
    {
        public KillBanditDropAddConfigLoader()
        {
            EntryName = "killBanditDropAdd.tbl";
        }
    }

    class KillBanditInstanceConfigLoader : BinaryConfigReader
    {
        public KillBanditInstanceConfigLoader()
        {
            EntryName = "killBanditInstance.tbl";
        }
    }
}
