/*
 * Keeps the client copy of duplicate state: the list of available duplicates and the team the
 * player belongs to. Full server responses replace the list or the team, and the two
 * UpdateTeamPlayerInfo overloads patch single players as change messages arrive. ContainPlayer and
 * IsAllPlayerReady read the team afterwards.
 */
using System;
using System.Collections.Generic;

using KingAssist.Config;
using KingAssist.Game;

namespace KingAssist
{
    class DuplicateManager
    {
        /// <summary>
        /// Starts at 999 until the first list response overwrites it.
        /// </summary>
        public int refreshTimes = 999;
        public int nDoneTimes;
        public List<DuplicateItemVo> DuplicateList = new List<DuplicateItemVo>();

        public void UpdateDuplicateList(Game.DuplicateListResponse dupListVo)
        {
            // Copied even when items is null; the list is cleared first, so a reply with no items
            // leaves it empty.
            refreshTimes = dupListVo.refreshTimes;
            DuplicateList.Clear();

            if (dupListVo.items == null)
            {
                return;
            }

            foreach (object obj in dupListVo.items)
            {
                DuplicateList.Add(obj as DuplicateItemVo);
            }
        }

        public TeamDuplicateTeamInfo DuplicateTeamInfo = new TeamDuplicateTeamInfo();

        public void UpdateDuplicateTeamInfo(Game.DuplicateTeamResponse respVo)
        {
            // The old players are cleared before the ids are copied, so a reply with null players
            // leaves an empty team.
            DuplicateTeamInfo.playerList.Clear();

            DuplicateTeamInfo.teamId = respVo.teamId;
            DuplicateTeamInfo.duplicateId = respVo.duplicateId;

            if (respVo.players != null)
            {
                foreach (object obj in respVo.players)
                {
                    DuplicateTeamInfo.playerList.Add(obj as DuplicatePlayerVo);
                }
            }
        }

        public void UpdateTeamPlayerInfo(SCDuplicateHeroChangeVo respVo)
        {
            if (respVo.player != null)
            {
                bool bFound = false;
                for (int i = 0; i < DuplicateTeamInfo.playerList.Count; ++i)
                {
                    // Players are matched by index: a known index is replaced in place, and an
                    // unknown one is appended.
                    if (DuplicateTeamInfo.playerList[i].index == respVo.player.index)
                    {
                        DuplicateTeamInfo.playerList[i] = respVo.player;
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    DuplicateTeamInfo.playerList.Add(respVo.player);
                }
            }
        }

        public void UpdateTeamPlayerInfo(SCDuplicatePlayerChangeVo respVo)
        {
            for (int i = 0; i < DuplicateTeamInfo.playerList.Count; ++i)
            {
                if (DuplicateTeamInfo.playerList[i].index == respVo.index)
                {
                    // A join message changes nothing here; only a leave with a matching index
                    // removes that player, and the method returns after the first match.
                    if (!respVo.join)
                    {
                        DuplicateTeamInfo.playerList.RemoveAt(i);
                        return;
                    }
                }
            }
        }

        public bool ContainPlayer(string nickName)
        {
            bool exist = false;
            foreach (var vc in DuplicateTeamInfo.playerList)
            {
                // Exact, case-sensitive comparison against each player's name.
                if (vc.name == nickName)
                {
                    exist = true;
                    break;
                }
            }
            return exist;
        }

        public bool IsAllPlayerReady()
        {
            // A team of fewer than two is never ready, even when its only player is.
            if (DuplicateTeamInfo.playerList.Count < 2)
            {
                return false;
            }

            bool ready = true;
            foreach (var vc in DuplicateTeamInfo.playerList)
            {
                if (!vc.ready)
                {
                    ready = false;
                    break;
                }
            }

            return ready;
        }
    }
}
