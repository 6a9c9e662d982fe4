/*
 * The game data: the stand-in archive packed from stubs/GameData loads through ConfigManager as
 * GameClient loads it, every table family answers its lookups, and a broken table fails the load.
 */
using System;
using System.IO;
using KingAssist.Config;
using KingAssist.FrameWork;
using KingAssist.Stubs;
using Xunit;

namespace KingAssist.Tests
{
    public class ConfigTests
    {
        static byte[] PackedData()
        {
            return GameDataPacker.Pack(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameData"));
        }

        static ConfigManager Load(byte[] data, out bool ok)
        {
            ConfigManager config = new ConfigManager();
            config.User = new ActionHost();
            BinaryConfigReader.s_Version = 107480;
            config.InitDict();
            ok = config.LoadFromBytes(data);
            return config;
        }

        [Fact]
        public void PackedDataLoadsAndEveryTableFamilyAnswers()
        {
            bool ok;
            ConfigManager config = Load(PackedData(), out ok);
            Assert.True(ok);

            Assert.Equal(420, config.getCityPos(129).x);
            Assert.Equal("许昌", config.GetOpenCityConfigListByName("陈留")[0].preCity);
            Assert.Equal(6, config.getCityPath().Count);
            Assert.Equal(2, config.GetWorldCloudByCity("宛城").exploreId);
            Assert.Equal("典韦", config.GetMinjuHeroByCity("陈留").name);
            Assert.Equal("吕绮玲将魂", config.getHeroUpStarItem("吕绮玲").nameId);
            Assert.DoesNotContain(config.GetItemListByType("101"), item => item.showName == "废弃");
            Assert.Equal("11", config.getNextGuideByStepId("10_1").stepId);
            Assert.True(HeroIsRemote(config.getHero("贾诩")));
            Assert.Equal("兵法全卷=2", config.GetHeroGrowConfig("弓兵", 0, "PUR").ordance4);
            Assert.Equal(40, config.getHeroUpStarCost(2).upCost);
            Assert.Equal(1001, config.GetIndustryInfosByType("酒宴")[0].id);
            Assert.Equal(180, config.getBuildingUpConfig("GJF", 3).upTime);
            Assert.Equal(3, config.GetOfficeUpgradeLimitLevel(25));
            Assert.Equal(5, config.GetTeamInstanceTimes());
            Assert.Equal("骑兵", config.GetDuplicateConfigById(2).armyReq);
            Assert.Equal(5, config.GetFiefCommandingOfficeConfigListyByLevel(10).Count);
            Assert.Equal("紫色", config.getYunbiaoTaskConfig(3).quality);
            Assert.Equal(0, config.getVIPFuncOpenConfig("军团捐献").level);
            Assert.Equal("弓兵", config.getNorthMarchWeatherConfigs(2).description);
            Assert.Equal(3, config.GetEliteFBDetailsByGroup(config.GetEliteFBGroupsByLevel(30)[0]).Count);
            Assert.Single(config.GetPrizes(2, true));
            Assert.Equal(2, config.GetEliteFB2ByGroup(config.GetEliteFB2GroupsByLevel(30)[0]).Count);
            Assert.Equal("皮甲", config.GetShopItem("ARMAMENT", 2).name);
            Assert.Equal("曹仁将魂", config.GetShopItem("CSKING", 1).name);
            Assert.True(config.getLongMarchCityConfig(2).hasShop);
            Assert.Equal(300, config.getLongMarchShopConfig(3).price);
            Assert.NotEqual("", new PlayerNameGenerator(config).GenerateName());
        }

        static bool HeroIsRemote(HeroConfig hero)
        {
            return hero.isRemoteType && !hero.isRiderType;
        }

        [Fact]
        public void BrokenTableFailsTheLoad()
        {
            // The first entry's first byte is the high byte of its first string's length: made
            // negative, that table cannot be read.
            byte[] data = PackedData();
            data[30 + BitConverter.ToUInt16(data, 26) + BitConverter.ToUInt16(data, 28)] = 0xFF;

            bool ok;
            Load(data, out ok);
            Assert.False(ok);
        }
    }
}
