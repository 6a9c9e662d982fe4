/*
 * The hero tables: the hero definitions (HeroConfig, in HeroConfig2.2.cs), the star-up cost per
 * star level (HeroGetUpCostConfig, in StarCostConfig.cs) and the growth table that gives, per army
 * type, grade and colour, the level and the book ("itemId=count") each of the four skill slots
 * needs. Each loader reads the columns in the order of its row class's fields; their entry names
 * are plain names of this program's data. The hero equipment table is read by no lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class HeroConfigLoader : BinaryConfigReader
    {
        public HeroConfigLoader()
        {
            EntryName = "hero.tbl";
        }

        public override Array Parse()
        {
            List<HeroConfig> list = new List<HeroConfig>();
            while (bytesAvailable)
            {
                HeroConfig info = new HeroConfig();
                info.nameId = ReadString(ReadInt16());
                info.sex = ReadString(ReadInt16());
                info.color = ReadString(ReadInt16());
                info.qualityIndex = ReadInt32();
                info.skillName = ReadString(ReadInt16());
                info.level = ReadInt32();
                info.isToRight = ReadByte() != 0;
                info.armyCategory = ReadString(ReadInt16());
                info.isRemoteType = ReadByte() != 0;
                info.isRiderType = ReadByte() != 0;
                info.isShieldType = ReadByte() != 0;
                info.isArmorType = ReadByte() != 0;
                info.isMachineType = ReadByte() != 0;
                info.moveValue = ReadInt32();
                info.heroSpectrum = ReadString(ReadInt16());
                info.star = ReadInt32();
                info.hasFlag = ReadByte() != 0;
                info.godWeaponId = ReadString(ReadInt16());
                info.isRare = ReadByte() != 0;
                info.Charm1 = ReadInt32();
                info.Charm2 = ReadInt32();
                info.Charm3 = ReadInt32();
                info.Charm4 = ReadInt32();
                info.Charm5 = ReadInt32();
                info.Strength1 = ReadInt32();
                info.Strength2 = ReadInt32();
                info.Strength3 = ReadInt32();
                info.Strength4 = ReadInt32();
                info.Strength5 = ReadInt32();
                info.intl1 = ReadInt32();
                info.intl2 = ReadInt32();
                info.intl3 = ReadInt32();
                info.intl4 = ReadInt32();
                info.intl5 = ReadInt32();
                info.heroType = ReadString(ReadInt16());
                info.location = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class HeroGetUpCostConfigLoader : BinaryConfigReader
    {
        public HeroGetUpCostConfigLoader()
        {
            EntryName = "heroGetUpCost.tbl";
        }

        public override Array Parse()
        {
            List<HeroGetUpCostConfig> list = new List<HeroGetUpCostConfig>();
            while (bytesAvailable)
            {
                HeroGetUpCostConfig info = new HeroGetUpCostConfig();
                info.starLevel = ReadInt32();
                info.getCost = ReadInt32();
                info.upCost = ReadInt32();
                info.silverCost = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// 武将成长: 兵种、阶、颜色(ColorEnum.GetColorIdx 的序号)对应四个战法的开放等级和所需道具
    /// </summary>
    class HeroGrowConfig
    {
        public string armyType;
        public int grade;
        public int color;
        public int level1;
        public int level2;
        public int level3;
        public int level4;
        public string ordance1;
        public string ordance2;
        public string ordance3;
        public string ordance4;
    }

    class HeroGrowConfigLoader : BinaryConfigReader
    {
        public HeroGrowConfigLoader()
        {
            EntryName = "heroGrow.tbl";
        }

        public override Array Parse()
        {
            List<HeroGrowConfig> list = new List<HeroGrowConfig>();
            while (bytesAvailable)
            {
                HeroGrowConfig info = new HeroGrowConfig();
                info.armyType = ReadString(ReadInt16());
                info.grade = ReadInt32();
                info.color = ReadInt32();
                info.level1 = ReadInt32();
                info.level2 = ReadInt32();
                info.level3 = ReadInt32();
                info.level4 = ReadInt32();
                info.ordance1 = ReadString(ReadInt16());
                info.ordance2 = ReadString(ReadInt16());
                info.ordance3 = ReadString(ReadInt16());
                info.ordance4 = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// No lookup reads the hero equipment table: the loader only claims its entry.
    /// </summary>
    class HeroEuqipmentConfigLoader : BinaryConfigReader
    {
        public HeroEuqipmentConfigLoader()
        {
            EntryName = "heroEquipment.tbl";
        }
    }
}
