/*
 * A row of the weekly trials table the trials lookups read: the level a trial needs (also its
 * difficulty key), its name and whether it opens on each weekday (week1..week7, read by name).
 * InitDict registers no loader for this table, so it is never loaded and the lookups answer empty.
 */
using System.Collections.Generic;

namespace KingAssist.Config
{
    class TrialsConfig
    {
        /// <summary>
        /// 难度: needLevel 到显示名称; no table is loaded, so no difficulty is known.
        /// </summary>
        public static Dictionary<int, string> DIFFICULT_LEVEL_MAP = new Dictionary<int, string>();

        public int needLevel;
        public string name;
        public bool week1;
        public bool week2;
        public bool week3;
        public bool week4;
        public bool week5;
        public bool week6;
        public bool week7;
    }
}
