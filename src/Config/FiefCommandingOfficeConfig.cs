/*
 * The fief office table (军府): each office's id, the player level that opens it, its name, its
 * command type (a hero serves in one office of a type at a time), the hero requirement as a
 * HeroFilterFuc label, and the effect and requirement texts the decree page shows, with its
 * loader. The loader reads the columns in field order; the entry name is a plain name of this
 * program's data. IsRightHero, which needs the hub, is in FiefCommandingOfficeHeroFilter.cs.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    partial class FiefCommandingOfficeConfig
    {
        public int id;
        public int openLv;
        public string commandName;
        public string commandType;
        public string requirement;
        public string effect;
        public string requirementDiscription;

        public override string ToString()
        {
            return commandName;
        }
    }

    class FiefCommandingOfficeConfigLoader : BinaryConfigReader
    {
        public FiefCommandingOfficeConfigLoader()
        {
            EntryName = "fiefCommandingOffice.tbl";
        }

        public override Array Parse()
        {
            List<FiefCommandingOfficeConfig> list = new List<FiefCommandingOfficeConfig>();
            while (bytesAvailable)
            {
                FiefCommandingOfficeConfig info = new FiefCommandingOfficeConfig();
                info.id = ReadInt32();
                info.openLv = ReadInt32();
                info.commandName = ReadString(ReadInt16());
                info.commandType = ReadString(ReadInt16());
                info.requirement = ReadString(ReadInt16());
                info.effect = ReadString(ReadInt16());
                info.requirementDiscription = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }
}
