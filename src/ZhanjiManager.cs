/*
 * Tracks the dungeon list and the current dungeon team as server responses arrive. The list and
 * team updates replace their contents wholesale. The two player-change handlers edit the team
 * member by member: one replaces or appends a player by index, the other removes a player who
 * left. ContainPlayer and IsAllPlayerReady then answer questions from that team state.
 */
using System;
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
	internal class TeamDuplicateTeamInfo
	{
		/// <summary>
		/// Clears the players and zeroes both ids, leaving the object reusable for the next team.
		/// </summary>
		public void ResetTeamInfo()
		{
			this.playerList.Clear();
			this.duplicateId = 0;
			this.teamId = 0;
		}

		public int duplicateId;

		public List<DuplicatePlayerVo> playerList = new List<DuplicatePlayerVo>();

		public int teamId;
	}

	internal class DuplicateInfoManager
	{
		public void UpdateDuplicateList(DuplicateListResponse dupListVo)
		{
			// Copied before the null check, so a response without items still records its refresh
			// count and leaves the list empty.
			this.refreshTimes = dupListVo.refreshTimes;
			this.DuplicateList.Clear();
			if (dupListVo.items == null)
			{
				return;
			}
			foreach (object item in dupListVo.items)
			{
				// Elements are cast with as, so any element that is not a DuplicateItemVo becomes
				// a null entry.
				this.DuplicateList.Add(item as DuplicateItemVo);
			}
		}

		public void UpdateDuplicateTeamInfo(DuplicateTeamResponse respVo)
		{
			this.DuplicateTeamInfo.playerList.Clear();
			this.DuplicateTeamInfo.teamId = respVo.teamId;
			this.DuplicateTeamInfo.duplicateId = respVo.duplicateId;
			if (respVo.players != null)
			{
				foreach (object item in respVo.players)
				{
					this.DuplicateTeamInfo.playerList.Add(item as DuplicatePlayerVo);
				}
			}
		}

		/// <summary>
		/// Upserts by index. For example, with players at indexes 3 and 7, an update for 7 replaces
		/// the second entry, while one for 9 is appended. A response without a player changes
		/// nothing.
		/// </summary>
		public void UpdateTeamPlayerInfo(SCDuplicateHeroChangeVo respVo)
		{
			if (respVo.player != null)
			{
				bool flag = false;
				for (int i = 0; i < this.DuplicateTeamInfo.playerList.Count; i++)
				{
					if (this.DuplicateTeamInfo.playerList[i].index == respVo.player.index)
					{
						this.DuplicateTeamInfo.playerList[i] = respVo.player;
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					this.DuplicateTeamInfo.playerList.Add(respVo.player);
				}
			}
		}

		/// <summary>
		/// Removes only the first player whose index matches, and only when join is false. A join
		/// message changes nothing here.
		/// </summary>
		public void UpdateTeamPlayerInfo(SCDuplicatePlayerChangeVo respVo)
		{
			for (int i = 0; i < this.DuplicateTeamInfo.playerList.Count; i++)
			{
				if (this.DuplicateTeamInfo.playerList[i].index == respVo.index && !respVo.join)
				{
					this.DuplicateTeamInfo.playerList.RemoveAt(i);
					break;
				}
			}
		}

		public bool ContainPlayer(string nickName)
		{
			bool result = false;
			foreach (DuplicatePlayerVo current in this.DuplicateTeamInfo.playerList)
			{
				// Plain string equality, so the match is exact and case-sensitive.
				if (current.name == nickName)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		public bool IsAllPlayerReady()
		{
			// A team needs at least two players. For example, one ready player alone gives false.
			if (this.DuplicateTeamInfo.playerList.Count < 2)
			{
				return false;
			}
			bool result = true;
			foreach (DuplicatePlayerVo current in this.DuplicateTeamInfo.playerList)
			{
				if (!current.ready)
				{
					result = false;
					break;
				}
			}
			return result;
		}

		public List<DuplicateItemVo> DuplicateList = new List<DuplicateItemVo>();

		public TeamDuplicateTeamInfo DuplicateTeamInfo = new TeamDuplicateTeamInfo();

		public int nDoneTimes;

		/// <summary>
		/// Stays 999 until the first UpdateDuplicateList call copies the server's value.
		/// </summary>
		public int refreshTimes = 999;
	}
}
