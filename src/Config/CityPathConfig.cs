/*
 * The world map tables the city map is built from, besides the cities themselves (Map.cs): the
 * position of each city, the paths between cities and the civilian hero found in a city, with
 * their loaders, and the loader of the city industry table, which no lookup reads. No copy of the
 * game's own loaders for these tables exists, so their entry names are plain names of this
 * program's data, and each loader reads the columns in the order of its row class's fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class CityPosConfigLoader : BinaryConfigReader
    {
        public CityPosConfigLoader()
        {
            EntryName = "cityPos.tbl";
        }

        public override Array Parse()
        {
            List<CityPosConfig> list = new List<CityPosConfig>();
            while (bytesAvailable)
            {
                CityPosConfig info = new CityPosConfig();
                info.id = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.res = ReadString(ReadInt16());
                info.x = ReadInt32();
                info.y = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// 城池之间的道路: from 与 to 是城池 id, len 是路程
    /// </summary>
    class CityPathConfig
    {
        public int from;
        public int to;
        public int len;
        public string path;
    }

    class CityPathConfigLoader : BinaryConfigReader
    {
        public CityPathConfigLoader()
        {
            EntryName = "cityPath.tbl";
        }

        public override Array Parse()
        {
            List<CityPathConfig> list = new List<CityPathConfig>();
            while (bytesAvailable)
            {
                CityPathConfig info = new CityPathConfig();
                info.from = ReadInt32();
                info.to = ReadInt32();
                info.len = ReadInt32();
                info.path = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// 城池中的民居武将
    /// </summary>
    class MinjuHeroConfig
    {
        public string city;
        public string name;
    }

    class MinjuHeroConfigLoader : BinaryConfigReader
    {
        public MinjuHeroConfigLoader()
        {
            EntryName = "minjuHero.tbl";
        }

        public override Array Parse()
        {
            List<MinjuHeroConfig> list = new List<MinjuHeroConfig>();
            while (bytesAvailable)
            {
                MinjuHeroConfig info = new MinjuHeroConfig();
                info.city = ReadString(ReadInt16());
                info.name = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// No lookup reads the city industry table, so this loader only claims its entry and keeps
    /// no rows (the base Parse returns null, which is never stored).
    /// </summary>
    class CityIndustryInfoConfigLoader : BinaryConfigReader
    {
        public CityIndustryInfoConfigLoader()
        {
            EntryName = "cityIndustryInfo.tbl";
        }
    }
}
