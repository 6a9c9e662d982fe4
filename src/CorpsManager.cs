/*
 * The player's corps state: the corps joined (null when none), the cities it occupies and the
 * corps message count, as the Corps replies deliver them.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 军团数据
    /// </summary>
    class CorpsManager
    {
        // 已加入的军团
        public CorpsInfoVo JoinedCorps;
        // 军团占领的城池
        public List<CityInfoVo> OccupiedCities = new List<CityInfoVo>();
        // 军团消息数量
        public int _messageCountAll;

        public void UpdateJoinedCorps(JoinedCorpsResponseVo vo)
        {
            JoinedCorps = vo.corps;
        }

        public void UpdateOccupyCities(CorpsOccupyCitiesResponseVo vo)
        {
            lock (OccupiedCities)
            {
                OccupiedCities.Clear();
                if (vo.city != null)
                {
                    foreach (object city in vo.city)
                    {
                        OccupiedCities.Add(city as CityInfoVo);
                    }
                }
            }
        }
    }
}
