/*
 * TroopTarget is one attack-or-defend rule in which targetClass tells how keyName is read: either
 * as a single city name or as a force whose cities are looked up in the player's city map. The
 * lookup happens each time GetCityNames is called, so the resulting list follows the map's current
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.Game;

namespace KingAssist
{
	// 自动事件。注意：队列或个数有可能会发生变化
	class TroopTarget
	{		
		// 发生的事件
		public WarAction action;
		// 攻击或防守目标
		public TargetClass targetClass;
		// 攻击或防守目标
		public String keyName;

		GameClient m_User;

		// 是否支持修改
		public bool Enabled = true;

		public TroopTarget(GameClient _user)
		{
			m_User = _user;
		}

		public String GetItemName()
		{
			String strItemName = "";
			// Any class not listed in the switch yields an empty label.
			switch (targetClass)
			{
				case TargetClass.City:
					strItemName = "指定城市";
					break;
				case TargetClass.Corp:
					strItemName = string.Format("势力<{0}>所属的城", keyName);
					break;
				case TargetClass.Arround:
					strItemName = string.Format("与势力<{0}>接壤的城", keyName);
					break;
				case TargetClass.MarchWithMe:
					strItemName = string.Format("势力<{0}>与我接壤的城", keyName);
					break;
			}
			return strItemName;
		}

		public String GetNamesText()
		{
			List<String> citynames = GetCityNames();
			return String.Join(", ", citynames.ToArray());
		}

		public List<String> GetCityNames()
		{
			List<String> citynames = new List<string>();
			switch (targetClass)
			{
				case TargetClass.City:					
					citynames.Add(keyName);
					break;
				case TargetClass.Corp:
					{
						List<String> corpCity = m_User.Player.Map.GetCityNamesOwnedBy(keyName, true);
						citynames.AddRange(corpCity);
					}
					break;
				case TargetClass.Arround:
					{
						List<String> arroundCity = m_User.Player.Map.GetNeighborCityNames(keyName, true);
						citynames.AddRange(arroundCity);
					}
					break;
				case TargetClass.MarchWithMe:
					// Without a current corps there is no own force to border, so MarchWithMe
					// yields an empty list.
					if (m_User.Player.Corps.JoinedCorps != null)
					{
						List<String> arroundCity = m_User.Player.Map.GetCityListArroudWithCorp(keyName, m_User.Player.Corps.JoinedCorps.corpsName, true);
						citynames.AddRange(arroundCity);
					}
					break;
			}
			return citynames;
		}

		public bool IsSame(TroopTarget item)
		{
			// Enabled and the owning client are not compared, so two rules that differ only in
			// Enabled count as the same.
			return item != null && action == item.action && keyName == item.keyName && targetClass == item.targetClass;
		}
	}
}
