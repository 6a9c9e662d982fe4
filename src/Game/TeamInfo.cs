/*
 * Holds a team formation: a chief and an array of FormationPosition entries. The constructor maps
 * the "heros" array to its FormationPosition element type in m_ArrayDict. Clone makes a deep copy.
 * MatchesResponse checks a server ArmyStatus against the team without regard to order.
 * GetHeroNames resolves each position to a hero name through the user's hero list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TeamInfo : VoBase
    {
        public const int MaxTeamSize = 5;

        public int chief;
        public Array heros;

        /// <summary>
        /// Seven fixed positions shared by every instance; all have a negative first coordinate and
        /// a third coordinate of 0.
        /// </summary>
        public static FormationPosition[] PresetHeroes = new FormationPosition[]
        {
            new FormationPosition(-2, 0, 0),
            new FormationPosition(-3, -1, 0),
            new FormationPosition(-3, 1, 0),
            new FormationPosition(-4, 0, 0),
            new FormationPosition(-5, -1, 0),
            new FormationPosition(-5, 1, 0),
            new FormationPosition(-6, 0, 0)
        };

        public TeamInfo()
        {
            m_ArrayDict.Add("heros", typeof(FormationPosition));
        }

        /// <summary>
        /// Each position is cloned, so changing the copy leaves this team unchanged. When heros is
        /// null or empty, the copy's heros stays null.
        /// </summary>
        public TeamInfo Clone()
        {
            TeamInfo team = new TeamInfo();
            team.chief = chief;
            if (heros != null && heros.Length > 0)
            {
                List<FormationPosition> list = new List<FormationPosition>();
                foreach (Object obj in heros)
                {
                    FormationPosition pos = obj as FormationPosition;
                    list.Add(pos.Clone());
                }
                team.heros = list.ToArray();
            }
            return team;
        }

        public bool MatchesResponse(ArmyStatus respVo)
        {
            // Length and chief are compared first, so the loop below only has to show that every
            // reply position exists in this team. heros must not be null at this point.
            if (respVo == null || respVo.heros == null || respVo.heros.Length != heros.Length || respVo.chief != chief)
                return false;

            bool matched = true;
            // Order-insensitive match: each reply position is looked up among this team's
            // positions with IsSamePosition, and the first miss returns false. A reply of [B, A]
            // matches a team of [A, B].
            foreach (Object respObj in respVo.heros)
            {
                FormationPosition respPos = respObj as FormationPosition;
                bool found = false;
                foreach (Object obj in heros)
                {
                    FormationPosition pos = obj as FormationPosition;
                    if (respPos.IsSamePosition(pos))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    matched = false;
                    break;
                }
            }
            return matched;
        }

        /// <summary>
        /// Looks up each position's index in the player's heroes and joins their nm values with ",
        /// ", giving for example "A, B". heros must be set.
        /// </summary>
        public string GetHeroNames(GameUser _user)
        {
            List<string> names = new List<string>();
            foreach (Object obj in heros)
            {
                FormationPosition pos = obj as FormationPosition;
                HeroVo hero = _user.Player.Heroes.GetHero(pos.index);
                names.Add(hero.nm);
            }
            return string.Join(", ", names.ToArray());
        }
    }
}
