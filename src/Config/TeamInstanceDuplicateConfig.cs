/*
 * The team instance table (each dungeon's army requirement, second reward and level), the player
 * task table (row class PlayerTaskConfig in TaskConfig.cs) and the patrol table, with their
 * loaders. Each loader reads the columns in the order of its row class's fields; the entry names
 * are plain names of this program's data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    /// <summary>
    /// 奉旨讨伐副本: armyReq 是武将筛选条件(HeroFilterFuc), reward2 列出奖励资源, lvReq 是副本等级
    /// </summary>
    class TeamInstanceDuplicateConfig
    {
        public int duplicateId;
        public string armyReq;
        public string reward2;
        public int lvReq;
    }

    class TeamInstanceDuplicateConfigLoader : BinaryConfigReader
    {
        public TeamInstanceDuplicateConfigLoader()
        {
            EntryName = "teamInstanceDuplicate.tbl";
        }

        public override Array Parse()
        {
            List<TeamInstanceDuplicateConfig> list = new List<TeamInstanceDuplicateConfig>();
            while (bytesAvailable)
            {
                TeamInstanceDuplicateConfig info = new TeamInstanceDuplicateConfig();
                info.duplicateId = ReadInt32();
                info.armyReq = ReadString(ReadInt16());
                info.reward2 = ReadString(ReadInt16());
                info.lvReq = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class PlayerTaskConfigLoader : BinaryConfigReader
    {
        public PlayerTaskConfigLoader()
        {
            EntryName = "playerTask.tbl";
        }

        public override Array Parse()
        {
            List<PlayerTaskConfig> list = new List<PlayerTaskConfig>();
            while (bytesAvailable)
            {
                PlayerTaskConfig info = new PlayerTaskConfig();
                info.id = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.type = ReadString(ReadInt16());
                info.category = ReadString(ReadInt16());
                info.mainType = ReadString(ReadInt16());
                info.preTaskId = ReadInt32();
                info.param1 = ReadString(ReadInt16());
                info.param2 = ReadString(ReadInt16());
                info.param3 = ReadString(ReadInt16());
                info.sortId = ReadInt32();
                info.tips = ReadString(ReadInt16());
                info.label = ReadString(ReadInt16());
                info.guideTips = ReadString(ReadInt16());
                info.icon = ReadString(ReadInt16());
                info.prize1 = ReadString(ReadInt16());
                info.prize2 = ReadString(ReadInt16());
                info.prize3 = ReadString(ReadInt16());
                info.prize4 = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class PatrolInfoConfig
    {
        public int id;
    }

    class PatrolInfoConfigLoader : BinaryConfigReader
    {
        public PatrolInfoConfigLoader()
        {
            EntryName = "patrolInfo.tbl";
        }

        public override Array Parse()
        {
            List<PatrolInfoConfig> list = new List<PatrolInfoConfig>();
            while (bytesAvailable)
            {
                PatrolInfoConfig info = new PatrolInfoConfig();
                info.id = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }
}
