/*
 * The elite dungeon tables: the stage groups (StagePrizeConfig, GrabTypeConfig.cs), the stages of
 * the first elite mode with their random prize table id, the random prizes (EliteFbRewardConfig,
 * PrizeConfig.cs), the stages of the second mode (EliteFBDetail2Config,
 * ProduceLevelConfigReader.cs) and the hero positions of level-2 elite stages (EliteLv2PosConfig),
 * with their loaders. Each loader reads the columns in the order of its row class's fields; the
 * entry names are plain names of this program's data. The elite extra table is read by no lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace KingAssist.Config
{
    class EliteFBGroupConfigLoader : BinaryConfigReader
    {
        public EliteFBGroupConfigLoader()
        {
            EntryName = "eliteFBGroup.tbl";
        }

        public override Array Parse()
        {
            List<StagePrizeConfig> list = new List<StagePrizeConfig>();
            while (bytesAvailable)
            {
                StagePrizeConfig info = new StagePrizeConfig();
                info.id = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.level = ReadInt32();
                info.fb1 = ReadInt32();
                info.fb2 = ReadInt32();
                info.fb3 = ReadInt32();
                info.fb4 = ReadInt32();
                info.fb5 = ReadInt32();
                info.intro = ReadString(ReadInt16());
                info.prize11 = ReadString(ReadInt16());
                info.prize12 = ReadString(ReadInt16());
                info.prize13 = ReadString(ReadInt16());
                info.prize21 = ReadString(ReadInt16());
                info.prize22 = ReadString(ReadInt16());
                info.prize23 = ReadString(ReadInt16());
                info.prize31 = ReadString(ReadInt16());
                info.prize32 = ReadString(ReadInt16());
                info.prize33 = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// 精英副本关卡: randomPrizeID 指向随机奖励表
    /// </summary>
    class EliteFBOneConfig
    {
        public int fbid;
        public string name;
        public int randomPrizeID;

        public override string ToString()
        {
            return name;
        }
    }

    class EliteFBOneConfigLoader : BinaryConfigReader
    {
        public EliteFBOneConfigLoader()
        {
            EntryName = "eliteFBOne.tbl";
        }

        public override Array Parse()
        {
            List<EliteFBOneConfig> list = new List<EliteFBOneConfig>();
            while (bytesAvailable)
            {
                EliteFBOneConfig info = new EliteFBOneConfig();
                info.fbid = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.randomPrizeID = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class EliteFBRandomRewardConfigLoader : BinaryConfigReader
    {
        public EliteFBRandomRewardConfigLoader()
        {
            EntryName = "eliteFBRandomReward.tbl";
        }

        public override Array Parse()
        {
            List<EliteFbRewardConfig> list = new List<EliteFbRewardConfig>();
            while (bytesAvailable)
            {
                EliteFbRewardConfig info = new EliteFbRewardConfig();
                info.id = ReadInt32();
                info.prize = ReadString(ReadInt16());
                info.isView = ReadByte() != 0;
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class EliteFBDetail2ConfigLoader : BinaryConfigReader
    {
        public EliteFBDetail2ConfigLoader()
        {
            EntryName = "eliteFBDetail2.tbl";
        }

        public override Array Parse()
        {
            List<EliteFBDetail2Config> list = new List<EliteFBDetail2Config>();
            while (bytesAvailable)
            {
                EliteFBDetail2Config info = new EliteFBDetail2Config();
                info.fbid = ReadInt32();
                info.name = ReadString(ReadInt16());
                info.level = ReadInt32();
                info.hero = ReadString(ReadInt16());
                info.prize1 = ReadString(ReadInt16());
                info.prize2 = ReadString(ReadInt16());
                info.prize3 = ReadString(ReadInt16());
                info.prize4 = ReadString(ReadInt16());
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class EliteLv2PosConfigLoader : BinaryConfigReader
    {
        public EliteLv2PosConfigLoader()
        {
            EntryName = "eliteLv2Pos.tbl";
        }

        public override Array Parse()
        {
            List<EliteLv2PosConfig> list = new List<EliteLv2PosConfig>();
            while (bytesAvailable)
            {
                EliteLv2PosConfig info = new EliteLv2PosConfig();
                info.heroId = ReadString(ReadInt16());
                info.x = ReadInt32();
                info.y = ReadInt32();
                list.Add(info);
            }
            return list.ToArray();
        }
    }

    class EliteFBExtraConfigLoader : BinaryConfigReader
    {
        public EliteFBExtraConfigLoader()
        {
            EntryName = "eliteFBExtra.tbl";
        }
    }
}
