/*
 * Escort (镖行四海) state: the loot attempts left today and the carts seen on the world map, with
 * one cart's data (owner, country, loots left, its task config) built from the start push.
 */
using System.Collections.Generic;
using KingAssist.Game;
using KingAssist.VO;

namespace KingAssist
{
    /// <summary>
    /// 运镖数据
    /// </summary>
    class GEscortInfo
    {
        // 今日剩余劫镖次数
        public int remainLootTime;
        // 正在运镖的镖车
        public List<WorldHorseCarData> EscortHorseList = new List<WorldHorseCarData>();

        public void AddHorseData(WorldHorseCarData data)
        {
            lock (EscortHorseList)
            {
                RemoveHorseDataById(data.id);
                EscortHorseList.Add(data);
            }
        }

        public WorldHorseCarData GetHorseCarDataById(int id)
        {
            lock (EscortHorseList)
            {
                return EscortHorseList.Find(car => car.id == id);
            }
        }

        public void RemoveHorseDataById(int id)
        {
            lock (EscortHorseList)
            {
                EscortHorseList.RemoveAll(car => car.id == id);
            }
        }
    }
}

namespace KingAssist.VO
{
    /// <summary>
    /// 世界地图上的镖车
    /// </summary>
    class WorldHorseCarData
    {
        public int id;
        public string playerName;
        public int countryId;
        // 还可被劫的次数
        public int canLootCount;
        public KingAssist.Config.YunbiaoTaskConfig config;
        // 劫镖失败，不再劫这辆镖车
        public bool bIgnore;

        public void resetData(SCEscortStartVo vo, GameClient user)
        {
            id = vo.id;
            playerName = vo.name;
            countryId = vo.countryId;
            canLootCount = vo.canLootCount;
            config = user.Config.getYunbiaoTaskConfig(vo.taskId);
            bIgnore = false;
        }
    }
}
