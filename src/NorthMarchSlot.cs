/*
 * One troop slot of the war pages (north march, corps city war, personal city war): JoinOption 0
 * leaves the slot out, 1 sends five free heroes picked automatically, 2 sends the slot's chosen
 * formation FightZhenxing. NorthMarchSlotComparer puts chosen formations before automatic troops,
 * so the automatic pick cannot take a hero a chosen formation needs.
 */
using System.Collections.Generic;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 出征队伍设置
    /// </summary>
    class NorthMarchSlot
    {
        // 0：不上阵；1：自动匹配；2：自定义阵型
        public int JoinOption;
        // 自定义阵型
        public Formation FightZhenxing;

        public NorthMarchSlot(int joinOption)
        {
            JoinOption = joinOption;
        }
    }

    /// <summary>
    /// 自定义阵型先派，自动匹配后派
    /// </summary>
    class NorthMarchSlotComparer : IComparer<NorthMarchSlot>
    {
        #region IComparer<NorthMarchSlot> 成员

        public int Compare(NorthMarchSlot x, NorthMarchSlot y)
        {
            return y.JoinOption - x.JoinOption;
        }

        #endregion
    }
}
