/*
 * Caches the inbox list from the latest OpenInBoxResponseVo and serves entries by position. Both
 * methods lock the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 邮件缓存
    /// </summary>
    class EmailInbox
    {
        public List<DispEmailVo> EmailList = new List<DispEmailVo>();
        public int times;

        public void UpdateToEmailIst(OpenInBoxResponseVo respVo)
        {
            lock (EmailList)
            {
                // Each response replaces the whole list. A null emails array leaves it empty, and
                // items that are not DispEmailVo are stored as null.
                EmailList.Clear();
                if (respVo.emails != null)
                {
                    foreach (Object item in respVo.emails)
                    {
                        EmailList.Add(item as DispEmailVo);
                    }
                }
            }
        }
        public DispEmailVo GetEmailVo(int index)
        {
            lock (EmailList)
            {
                // An out-of-range index returns null instead of throwing, so callers can count
                // upward until they get null.
                if (index >= 0 && index < EmailList.Count)
                    return EmailList[index];

                return null;
            }
        }
    }
}
