/*
 * The three random nickname tables PlayerNameGenerator draws from (prefix, first part, last
 * part), each row a name part and its weight, with their loaders. A loader reads the columns in
 * field order; the entry names are plain names of this program's data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    /// <summary>
    /// 昵称的一部分及其权重
    /// </summary>
    class PlayerRandomName
    {
        public string name;
        public int rate;
    }

    class PlayerRandomNamePrefix : PlayerRandomName
    {
    }

    class PlayerRandomNameFirst : PlayerRandomName
    {
    }

    class PlayerRandomNameLast : PlayerRandomName
    {
    }

    class PlayerRandomNameLoader<T> : BinaryConfigReader where T : PlayerRandomName, new()
    {
        public PlayerRandomNameLoader(string entryName)
        {
            EntryName = entryName;
        }

        public override Array Parse()
        {
            List<T> list = new List<T>();
            while (bytesAvailable)
            {
                T info = new T();
                info.name = ReadString(ReadInt16());
                info.rate = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class PlayerRandomNamePrefixLoader : PlayerRandomNameLoader<PlayerRandomNamePrefix>
    {
        public PlayerRandomNamePrefixLoader() : base("playerRandomNamePrefix.tbl")
        {
        }
    }

    class PlayerRandomNameFirstLoader : PlayerRandomNameLoader<PlayerRandomNameFirst>
    {
        public PlayerRandomNameFirstLoader() : base("playerRandomNameFirst.tbl")
        {
        }
    }

    class PlayerRandomNameLastLoader : PlayerRandomNameLoader<PlayerRandomNameLast>
    {
        public PlayerRandomNameLastLoader() : base("playerRandomNameLast.tbl")
        {
        }
    }
}
